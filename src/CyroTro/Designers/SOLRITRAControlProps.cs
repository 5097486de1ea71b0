/*
 * Registers a designer verb that finds the form hosting the designed control and passes it, with
 * the designer's service, to FormUpdateProperties. SetDefaultProps separately copies values taken
 * from the control's bound column onto the control, applying only the steps whose flags are set in
 * props.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using CyroTro.WinForms;

namespace CyroTro.Designers
{
	/// <summary>
	/// Liga ao designer dos controles o verbo "Atualizar propriedades", que reaplica os padrões do
	/// dicionário de dados (FormUpdateProperties) aos controles escolhidos do formulário.
	/// </summary>
	public class SOLRITRAControlProps
	{
		private SOLRITRAExtendedControlDesigner _designer;

		public SOLRITRAControlProps(SOLRITRAExtendedControlDesigner designer)
		{
			_designer = designer;
			designer.Verbs.Add(new DesignerVerb("Atualizar propriedades", new EventHandler(UpdateProperties)));
		}

		private void UpdateProperties(object sender, EventArgs e)
		{
			Form form = _designer.Control.FindForm();
			// If the control has no hosting form, the verb does nothing.
			if (form != null)
				new FormUpdateProperties().UpdateProperties(form, _designer.GetService());
		}

		/// <summary>
		/// Reaplica no controle, conforme os indicadores, os padrões tirados da coluna ligada.
		/// </summary>
		public static void SetDefaultProps(Control control, DefaultProps props)
		{
			IRMSControl rmsControl = control as IRMSControl;
			// Controls that don't implement IRMSControl, or that have no bound column, are left
			// untouched.
			if (rmsControl == null || rmsControl.MainColumn == null)
				return;
			System.Data.DataColumn column = rmsControl.MainColumn;
			// For example, a column named "CODIGO" renames the control to "cCODIGO".
			if ((props & DefaultProps.Name) != 0)
				control.Name = "c" + column.ColumnName;
			if ((props & DefaultProps.Caption) != 0)
			{
				// If the metadata gives a null caption, the column name is used instead.
				string caption = DataProps.GetControlCaption(column);
				rmsControl.Label.Caption = caption ?? column.ColumnName;
			}
			if ((props & DefaultProps.Required) != 0)
				rmsControl.Label.Required = (bool)DataProps.GetProps(column, ColProps.NotNull);
			// A default size of zero or less is skipped, so the current size stays.
			if ((props & DefaultProps.Width) != 0 && rmsControl.DefaultWidth > 0)
				control.Width = rmsControl.DefaultWidth;
			if ((props & DefaultProps.Height) != 0 && rmsControl.DefaultHeight > 0)
				control.Height = rmsControl.DefaultHeight;
			if ((props & DefaultProps.MaxLength) != 0 && control is TextBoxBase)
			{
				int length = (int)DataProps.GetProps(column, ColProps.Length);
				// A length of zero or less leaves MaxLength unchanged.
				if (length > 0)
					((TextBoxBase)control).MaxLength = length;
			}
			if ((props & DefaultProps.Specific) != 0)
				rmsControl.UpdateFromMetaData();
		}
	}
}
