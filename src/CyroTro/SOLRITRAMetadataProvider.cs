using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;

namespace CyroTro
{
	/// <summary>
	/// Como uma coluna é exibida numa grade.
	/// </summary>
	public enum Metatype
	{
		Standard,
		CheckBox,
		Image,
		PickList,
		Mask,
		Lookup,
		ItemCode
	}

	/// <summary>
	/// Metadados de exibição, por propriedade (coluna), para as grades.
	/// </summary>
	public abstract class SOLRITRAMetadataProvider
	{
		/// <summary>
		/// Valor formatado para exibição; o próprio valor quando não há formatação.
		/// </summary>
		public abstract object Format(string prop, Type desiredType, object value);
		public abstract Metatype GetMetatype(string prop);
		/// <summary>
		/// Dica da célula; null mantém a dica padrão.
		/// </summary>
		public abstract string GetHint(string prop, object cellValue);
		/// <summary>
		/// Título da coluna; null mantém o título atual.
		/// </summary>
		public abstract string GetCaption(string prop);
		public abstract bool GetVisible(string prop);
		/// <summary>
		/// Posição de exibição; -1 quando os metadados não a definem.
		/// </summary>
		public abstract int GetGridDisplayIndex(string prop);
		/// <summary>
		/// Largura de exibição; -1 quando os metadados não a definem.
		/// </summary>
		public abstract int GetDisplayWidth(string prop);
		public abstract string GetCellFormat(string prop);
		public abstract string GetCellMask(string prop);
		/// <summary>
		/// Tabela com as colunas "Key" e "Description" da lista de valores.
		/// </summary>
		public abstract DataTable GetPickListTable(string prop);
		public abstract object GetTrueValue(string prop);
		public abstract object GetFalseValue(string prop);
		public abstract IEnumerable<KeyValuePair<object, Image>> GetImages(string prop);
	}

	/// <summary>
	/// Metadados lidos do dicionário (DataProps) das colunas de uma DataTable.
	/// </summary>
	public class SOLRITRADataSetMetadataProvider : SOLRITRAMetadataProvider
	{
		private DataTable _table;

		public SOLRITRADataSetMetadataProvider(DataTable table)
		{
			_table = table;
		}

		private DataColumn Column(string prop)
		{
			return _table.Columns.Contains(prop) ? _table.Columns[prop] : null;
		}

		public override object Format(string prop, Type desiredType, object value)
		{
			return value;
		}

		/// <summary>
		/// Lógico ou ControlType.CheckBox: caixa de seleção; byte[]: imagem; lista de itens: lista;
		/// lookup; código; máscara; senão padrão.
		/// </summary>
		public override Metatype GetMetatype(string prop)
		{
			DataColumn col = Column(prop);
			if (col == null)
				return Metatype.Standard;
			ControlType controlType = (ControlType)DataProps.GetProps(col, ColProps.ControlType);
			if (col.DataType == typeof(bool) || controlType == ControlType.CheckBox)
				return Metatype.CheckBox;
			if (col.DataType == typeof(byte[]))
				return Metatype.Image;
			if ((controlType == ControlType.List || controlType == ControlType.ComboBox) && !string.IsNullOrEmpty(Convert.ToString(DataProps.GetProps(col, ColProps.ListItems))))
				return Metatype.PickList;
			if (!string.IsNullOrEmpty(Convert.ToString(DataProps.GetProps(col, ColProps.Lookup))))
				return Metatype.Lookup;
			if (controlType == ControlType.Code)
				return Metatype.ItemCode;
			if (!string.IsNullOrEmpty(GetCellMask(prop)))
				return Metatype.Mask;
			return Metatype.Standard;
		}

		public override string GetHint(string prop, object cellValue)
		{
			string hint = Convert.ToString(DataProps.GetProps(Column(prop), ColProps.Description));
			return string.IsNullOrEmpty(hint) ? null : hint;
		}

		public override string GetCaption(string prop)
		{
			DataColumn col = Column(prop);
			if (col == null)
				return null;
			string caption = Convert.ToString(DataProps.GetProps(col, ColProps.Caption));
			if (string.IsNullOrEmpty(caption))
				caption = DataProps.GetControlCaption(col);
			return string.IsNullOrEmpty(caption) ? null : caption;
		}

		public override bool GetVisible(string prop)
		{
			return (bool)DataProps.GetProps(Column(prop), ColProps.Visible);
		}

		public override int GetGridDisplayIndex(string prop)
		{
			return -1;
		}

		public override int GetDisplayWidth(string prop)
		{
			return -1;
		}

		public override string GetCellFormat(string prop)
		{
			return DataProps.GetFormat(Column(prop));
		}

		public override string GetCellMask(string prop)
		{
			return Convert.ToString(DataProps.GetProps(Column(prop), ColProps.Mask));
		}

		public override DataTable GetPickListTable(string prop)
		{
			DataColumn col = Column(prop);
			DataTable list = new DataTable();
			list.Columns.Add("Key", col != null ? col.DataType : typeof(string));
			list.Columns.Add("Description", typeof(string));
			string[] items = Convert.ToString(DataProps.GetProps(col, ColProps.ListItems)).Split(';');
			string[] values = Convert.ToString(DataProps.GetProps(col, ColProps.ListValues)).Split(';');
			for (int i = 0; i < items.Length; i++)
			{
				string value = values.Length == items.Length ? values[i] : items[i];
				list.Rows.Add(Convert.ChangeType(value, list.Columns[0].DataType), items[i]);
			}
			return list;
		}

		public override object GetTrueValue(string prop)
		{
			return CheckValue(prop, 0, 1);
		}

		public override object GetFalseValue(string prop)
		{
			return CheckValue(prop, 1, 0);
		}

		/// <summary>
		/// Marcado e desmarcado: a lista de valores (marcado;desmarcado) quando houver; senão
		/// true/false, ou 1/0 no tipo da coluna.
		/// </summary>
		private object CheckValue(string prop, int index, int number)
		{
			DataColumn col = Column(prop);
			if (col == null || col.DataType == typeof(bool))
				return number == 1;
			string[] values = Convert.ToString(DataProps.GetProps(col, ColProps.ListValues)).Split(';');
			object value = values.Length == 2 ? (object)values[index] : number;
			return Convert.ChangeType(value, col.DataType);
		}

		public override IEnumerable<KeyValuePair<object, Image>> GetImages(string prop)
		{
			return new KeyValuePair<object, Image>[0];
		}
	}
}
