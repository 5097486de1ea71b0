/*
 * Carries a mask, a prompt character and a validating type on a grid text cell, and hands them to
 * the masked editing control each time the cell enters edit mode. Clone copies them so that cells
 * cloned from a template keep them.
 */
using System;
using System.Windows.Forms;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Célula de texto com máscara: edita com um SOLRITRADataGridViewMaskedTextBoxEditingControl
	/// que recebe a máscara, o caractere de preenchimento e o tipo de validação da célula.
	/// </summary>
	public class SOLRITRADataGridViewMaskedTextBoxCell : DataGridViewTextBoxCell
	{
		private string _mask = "";
		private char _promptChar = '_';
		private Type _validatingType;

		public string Mask
		{
			get { return _mask; }
			set { _mask = value ?? ""; }
		}

		public char PromptChar
		{
			get { return _promptChar; }
			set { _promptChar = value; }
		}

		public Type ValidatingType
		{
			get { return _validatingType; }
			set { _validatingType = value; }
		}

		public override Type EditType
		{
			get { return typeof(SOLRITRADataGridViewMaskedTextBoxEditingControl); }
		}

		public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
		{
			base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
			SOLRITRADataGridViewMaskedTextBoxEditingControl editor = DataGridView.EditingControl as SOLRITRADataGridViewMaskedTextBoxEditingControl;
			if (editor != null)
			{
				editor.Mask = _mask;
				// A null character leaves the editor's own prompt character in place.
				if (_promptChar != '\0')
					editor.PromptChar = _promptChar;
				editor.ValidatingType = _validatingType;
				// The text is set after the mask so it is applied against the mask just assigned.
				editor.Text = Convert.ToString(initialFormattedValue);
			}
		}

		public override object Clone()
		{
			// The base clone does not know these fields, so the three are copied here.
			SOLRITRADataGridViewMaskedTextBoxCell cell = (SOLRITRADataGridViewMaskedTextBoxCell)base.Clone();
			cell.Mask = _mask;
			cell.PromptChar = _promptChar;
			cell.ValidatingType = _validatingType;
			return cell;
		}
	}
}
