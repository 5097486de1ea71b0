namespace CyroTro
{
	/// <summary>
	/// Propriedades do dicionário de dados guardadas numa coluna (DataColumn.ExtendedProperties).
	/// </summary>
	public enum ColProps
	{
		Caption,
		ControlType,
		DataFormat,
		DefaultOnInsert,
		DefaultReadOnly,
		DescName,
		Description,
		DisplayFormat,
		EnabledWhereEditing,
		EnabledWhereInserting,
		Field,
		FindVisible,
		FormEdit,
		FormInsert,
		FormVisible,
		Format,
		IsAutoInc,
		IsMemo,
		Label,
		Length,
		ListItems,
		ListValues,
		Lookup,
		ManualDataField,
		Mask,
		NotNull,
		NotNullTypeChanged,
		NullText,
		ReadOnly,
		ReadOnlyWhereEditing,
		Required,
		ShowInControls,
		SkypeLink,
		TYPE_TIME,
		View,
		ViewEditMask,
		ViewPosition,
		VirtualReadOnly,
		Visible,
		VisibleWhereEditing,
		codigo
	}

	/// <summary>
	/// Propriedades do dicionário de dados guardadas numa tabela (DataTable.ExtendedProperties).
	/// </summary>
	public enum TabProps
	{
		Caption,
		CodAplicacao,
		DetailMode,
		DisplayName,
		DraggableGroup,
		Label,
		MasterGridPreferences,
		RowCaption,
		TAB_LABEL,
		codigo
	}

	/// <summary>
	/// Propriedades guardadas no DataSet (DataSet.ExtendedProperties).
	/// </summary>
	public enum DsProps
	{
		AVISO
	}

	/// <summary>
	/// Tipo de controle de edição indicado pelo dicionário para uma coluna.
	/// </summary>
	public enum ControlType
	{
		Standard,
		List,
		CheckBox,
		ComboBox,
		Code,
		RMSTIMEPROV
	}

	/// <summary>
	/// Estilo de um campo de hora: hora do dia, hora do dia até 24:00 ou quantidade de horas.
	/// </summary>
	public enum TypeTime
	{
		TimeOfDay,
		TimeOfDay24h,
		Amount
	}

	/// <summary>
	/// Como uma tabela de detalhe aparece na edição do mestre.
	/// </summary>
	public enum DetailMode
	{
		Visible,
		ReadOnly,
		UserField
	}
}
