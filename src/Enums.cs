namespace CyroTro.WinForms
{
	/// <summary>
	/// Enum com as opções de exibição
	/// </summary>
	public enum CheckListType
	{
		/// <summary>
		/// Decimal
		/// </summary>
		Decimal,
		/// <summary>
		/// Binary
		/// </summary>
		Binary,
		/// <summary>
		/// Asterisk
		/// </summary>
		Asterisk,
		/// <summary>
		/// Ordinal
		/// </summary>
		Ordinal
	}

	///<summary>
	///NOME: CaptionAlign
	///FINALIDADE: enum com a posição da caption do PropertyLabel
	///</summary>
	public enum CaptionAlign
	{
		/// <summary>
		/// Top
		/// </summary>
		Top,
		/// <summary>
		/// Left
		/// </summary>
		Left,
		/// <summary>
		/// Right
		/// </summary>
		Right,
	}

	///<summary>
	///NOME: Property
	///FINALIDADE: enum com as propriedades possivéis de serem alteradas
	///</summary>
	public enum Property
	{
		/// <summary>
		/// Text
		/// </summary>
		Text,
		/// <summary>
		/// ImageIndex
		/// </summary>
		ImageIndex,
		/// <summary>
		/// ImageKey
		/// </summary>
		ImageKey,
	}

	///<summary>
	///NOME: DataOperation
	///FINALIDADE: Representa em enum o tipo de operação atual da Tela
	///</summary>
	public enum DataOperation
	{
		///<summary>
		///Parametro para quando o controle ta inserindo
		///</summary>
		Inserting,
		///<summary>
		///Parametro para quando o controle esta lendo
		///</summary>
		Reading,
		///<summary>
		///Parametro para quando o controle esta salvando
		///</summary>
		Saving
	}
    
    /// <summary>
    /// Kinds of value a record-view item shows. Declaration order sets the integers (String = 0
    /// through ComboBox = 9), so new members go at the end if the numbers are stored anywhere.
    /// </summary>
    public enum SOLRITRARecordViewItemType
    {
        String,
        Integer,
        Float,
        Date,
        Time,
        DateTime,
        Memo,
        Lookup,
        CheckBox,
        ComboBox
    }
}
