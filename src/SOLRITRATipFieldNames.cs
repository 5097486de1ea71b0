/*
 * Adds a checkable "Nomes dos campos" item to a form's context menu. Toggling it walks every
 * control of the form recursively and sets or clears a tooltip that lists the bound field names of
 * each control.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Acrescenta ao menu de contexto do formulário o item "Nomes dos campos", que mostra o campo
	/// (coluna) ligado a cada controle do formulário.
	/// </summary>
	public class SOLRITRATipFieldNames
	{
		private Form _form;
		private ToolTip _toolTip;

		public SOLRITRATipFieldNames(Form form, ContextMenuStrip contextMenu, ToolTip toolTip)
		{
			_form = form;
			_toolTip = toolTip;
			// Without a context menu no item is added, so the tips can never be switched on.
			if (contextMenu == null)
				return;
			ToolStripMenuItem item = new ToolStripMenuItem("Nomes dos campos");
			item.CheckOnClick = true;
			item.CheckedChanged += new EventHandler(item_CheckedChanged);
			contextMenu.Items.Add(new ToolStripSeparator());
			contextMenu.Items.Add(item);
		}

		private void item_CheckedChanged(object sender, EventArgs e)
		{
			bool show = ((ToolStripMenuItem)sender).Checked;
			if (_toolTip == null)
				_toolTip = new ToolTip();
			SetTips(_form, show);
		}

		private void SetTips(Control parent, bool show)
		{
			foreach (Control control in parent.Controls)
			{
				StringBuilder fields = new StringBuilder();
				foreach (Binding binding in control.DataBindings)
				{
					if (fields.Length > 0)
						fields.Append("; ");
					fields.Append(binding.BindingMemberInfo.BindingField);
				}
				// Controls with no bindings are skipped, so any tooltip they already have is left
				// alone. Passing null clears the tip.
				if (fields.Length > 0)
					_toolTip.SetToolTip(control, show ? fields.ToString() : null);
				SetTips(control, show);
			}
		}
	}
}
