/*
 * Holds the settings of a field's filter editor, reads and stores the id of a table's default
 * filter in the user's preferences, and builds two small dialogs in code. One dialog asks for the
 * values of a filter's :NOME parameters, and the other asks for a filter name. Both report the
 * user's choice through DialogResult, and the params dialog writes into the expression list's
 * Params only when OK is pressed.
 */
using System;
using System.Windows.Forms;
using CyroTro.Client;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Tipo do editor de valor de um campo no filtro.
	/// </summary>
	public enum SOLRITRAFilterDefsType
	{
		Standard,
		Lookup,
		List,
		Code
	}

	/// <summary>
	/// Definição de filtro de um campo: editor, máscara, lista de valores ou lookup.
	/// </summary>
	public class SOLRITRAFilterDefs
	{
		public SOLRITRAFilterDefsType InputType = SOLRITRAFilterDefsType.Standard;
		public string InputMask = "";
		public string ListItems = "";
		public string ListValues = "";
		public string Format = "";
		public string LookupAction = "";
		public string LookupKeyField = "";
		public string LookupDisplayField = "";
		public string LookupKey = "";
	}

	/// <summary>
	/// O filtro padrão de uma tabela, guardado nas preferências do usuário.
	/// </summary>
	public static class SOLRITRAFilterUtils
	{
		private const string _SecaoFiltroPadrao = "FILTROPADRAO";

		public static SOLRITRAFilterItem GetDefaultFilter(string codAplicacao, int codColigada, string tableName, int id, Func<int, SOLRITRAFilterItem> getFilter)
		{
			// The key joins coligada, table and id, such as "1-TABELA-3". An id of 0 stands for no
			// default, so getFilter is not called and null is returned.
			int filterId = new SOLRITRAUserPrefsClient(codAplicacao).GetKey(_SecaoFiltroPadrao, Key(codColigada, tableName, id), 0);
			return filterId == 0 ? null : getFilter(filterId);
		}

		public static void SaveDefaultFilter(string codAplicacao, int codColigada, string tableName, int id, SOLRITRAFilterItem filter)
		{
			SOLRITRAUserPrefsClient prefs = new SOLRITRAUserPrefsClient(codAplicacao);
			// A null filter stores 0, which GetDefaultFilter reads as having no default.
			prefs.SetKey(_SecaoFiltroPadrao, Key(codColigada, tableName, id), filter == null ? 0 : filter.ID);
			prefs.SaveLines();
		}

		private static string Key(int codColigada, string tableName, int id)
		{
			return string.Format("{0}-{1}-{2}", codColigada, tableName, id);
		}
	}

	/// <summary>
	/// Pede ao usuário os valores dos parâmetros (:NOME) de um filtro.
	/// </summary>
	public class SOLRITRAFormFilterParams : Form
	{
		/// <summary>
		/// false quando o usuário cancela.
		/// </summary>
		public static bool ReadExpressionParams(SOLRITRAFilter filter, SOLRITRAExpressionList expression)
		{
			using (SOLRITRAFormFilterParams form = new SOLRITRAFormFilterParams())
			{
				form.Text = "Parâmetros do filtro";
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				form.StartPosition = FormStartPosition.CenterParent;
				form.MinimizeBox = false;
				form.MaximizeBox = false;
				TableLayoutPanel layout = new TableLayoutPanel();
				layout.Dock = DockStyle.Fill;
				layout.ColumnCount = 2;
				layout.AutoSize = true;
				// One row for each entry in Params, in that list's order, prefilled with the
				// current value; the same index i links each box to its param when values are
				// copied back.
				TextBox[] boxes = new TextBox[expression.Params.Count];
				for (int i = 0; i < boxes.Length; i++)
				{
					Label label = new Label();
					label.Text = expression.Params[i].ParamName;
					label.AutoSize = true;
					boxes[i] = new TextBox();
					boxes[i].Width = 200;
					boxes[i].Text = Convert.ToString(expression.Params[i].Value);
					layout.Controls.Add(label, 0, i);
					layout.Controls.Add(boxes[i], 1, i);
				}
				FlowLayoutPanel buttons = new FlowLayoutPanel();
				buttons.Dock = DockStyle.Bottom;
				buttons.FlowDirection = FlowDirection.RightToLeft;
				buttons.Height = 34;
				Button cancel = new Button();
				cancel.Text = "Cancelar";
				cancel.DialogResult = DialogResult.Cancel;
				Button ok = new Button();
				ok.Text = "OK";
				ok.DialogResult = DialogResult.OK;
				buttons.Controls.Add(cancel);
				buttons.Controls.Add(ok);
				form.Controls.Add(layout);
				form.Controls.Add(buttons);
				form.AcceptButton = ok;
				form.CancelButton = cancel;
				// The height grows by 30 pixels for each parameter: two params give 40 + 60 + 34 =
				// 134.
				form.ClientSize = new System.Drawing.Size(340, 40 + 30 * boxes.Length + 34);
				if (form.ShowDialog() != DialogResult.OK)
					return false;
				for (int i = 0; i < boxes.Length; i++)
					expression.Params[i].Value = boxes[i].Text;
				return true;
			}
		}
	}

	/// <summary>
	/// Pede um novo nome de filtro.
	/// </summary>
	public class SOLRITRAFormFilterRename : Form
	{
		private TextBox textName = new TextBox();

		public SOLRITRAFormFilterRename(string currentName)
		{
			Text = "Nome do filtro";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ClientSize = new System.Drawing.Size(320, 80);
			textName.SetBounds(12, 12, 296, 20);
			textName.Text = currentName;
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(152, 44, 75, 24);
			Button cancel = new Button();
			cancel.Text = "Cancelar";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(233, 44, 75, 24);
			Controls.Add(textName);
			Controls.Add(ok);
			Controls.Add(cancel);
			// Enter triggers OK and Esc triggers Cancel; the caller reads Value after ShowDialog
			// returns OK.
			AcceptButton = ok;
			CancelButton = cancel;
		}

		public string Value
		{
			get { return textName.Text; }
		}
	}
}
