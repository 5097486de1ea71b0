/*
 * Shows a list of dynamic-table records filtered to the session's company or company 0, and
 * replaces the grid's edit command with a modal dialog editor. After the base shows the form,
 * DoExecute turns off insert and delete and hooks EditFromView as the custom edit handler. When
 * the dialog returns OK, the handler rereads the data and moves the cursor to the row whose key
 * matches the edited table.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CyroTro.Client;
using CyroTro.WinForms;
using Infragistics.Win.UltraWinGrid;

namespace CyroTro.WinForms
{
	[ActionInfo(typeof(CyroTro.WinForms.Properties.Resources),"SLibCaptionActionTabelasDinamicas","G",0)]
	public class SOLRITRAUserFieldsConsistAction : CyroTro.WinForms.SOLRITRAActionGridView
	{
		/// <summary>
		/// Created in InitializeComponent and disposed in Dispose.
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Adding itself to the container ties this action's disposal to the container's.
        /// </summary>
        public SOLRITRAUserFieldsConsistAction(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        public SOLRITRAUserFieldsConsistAction()
		{
			InitializeComponent();
		}


		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();

            //
            // SOLRITRAUserFieldsConsistAction
            //
            this.DataServerName = "SOLRITRAUserFieldsConsistServer";
            this.FormName = "";
            this.UseFilter = true;
            this.SetFilter("(CODCOLIGADA = :CODCOLIGADA OR CODCOLIGADA = 0)", new object[]{ SOLRITRASession.Context.CodColigada });
         }

		#endregion

		protected override void DoExecute()
		{
			// The base creates and shows the list (so FormView is set and its closing releases the
			// licence).
			base.DoExecute();
			// The cast holds because the parent's CreateFormView always builds a
			// SOLRITRAFormGridView.
			SOLRITRAFormGridView form = (SOLRITRAFormGridView)FormView;

			form.toolBar.AllowInsert = false;
			form.toolBar.AllowDelete = false;
			form.toolBar.AllowEdit = true;

			// EditFromView casts its sender to SOLRITRABindingSource.
			form.bindingSource.CustomEdit = new EventHandler(EditFromView);
		}

		private void EditFromView(object sender, EventArgs e)
		{
			SOLRITRABindingSource bindingSource = (SOLRITRABindingSource)sender;

			string tableName = Convert.ToString(bindingSource.Row["NOMETABELA"]);
			string codTable = Convert.ToString(bindingSource.Row["CODIGO"]);
			string aplicacao = Convert.ToString(bindingSource.Row["APLICACAO"]);
			short coligada = Convert.ToInt16(bindingSource.Row["CODCOLIGADA"]);

			using (SOLRITRAFormDynamicTable formDynamic = new SOLRITRAFormDynamicTable(tableName, coligada, aplicacao, codTable))
			{
				// FINALIDADE is optional, and only a value that is neither null nor DBNull is
				// given to the dialog.
				if (bindingSource.Row["FINALIDADE"] != null && bindingSource.Row["FINALIDADE"] != DBNull.Value)
					formDynamic.NewTableFinalidade = Convert.ToInt16(bindingSource.Row["FINALIDADE"]);

				if (formDynamic.ShowDialog() == DialogResult.OK)
				{
					// The data is reread before searching so the edited record appears with its
					// saved values.
					bindingSource.Read();
					// The values must be in the same order as those from GetPKValues, since they
					// are compared position by position.
					object[] keyDoEditado = new object[]{formDynamic.Coligada, formDynamic.Aplicacao, formDynamic.TableName};
					for (int i = 0; i < bindingSource.Count; i++)
					{
						object[] keyDoRegistroAtual = bindingSource.GetPKValues(bindingSource.Table.Rows[i]);
						bool ok = true;
						// Values are compared as strings with case counting, so a key of 1, G, TAB
						// does not match a row holding 1, G, tab, and the first mismatch rejects
						// the row.
						for (int j = keyDoEditado.Length - 1; j >=0 ; j--)
						{
							if (string.Compare(Convert.ToString(keyDoEditado[j]), Convert.ToString(keyDoRegistroAtual[j]), false) != 0)
							{
								ok = false;
								break;
							}

						}
						// If no row matches, the position is left as it is after the reread.
						if (ok)
						{
							bindingSource.Position = i;
							break;
						}

					}
				}
			}
		}
	}
}
