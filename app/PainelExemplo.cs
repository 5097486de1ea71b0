using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CyroTro;
using CyroTro.Client;
using CyroTro.WinForms;
using CyroTro.WinForms.SOLRITRAParts;

namespace CyroTro.App
{
	/// <summary>
	/// Exemplo do README: abre o Painel de Indicadores do usuário (app PainelIndicadoresAction).
	/// </summary>
	public class PainelIndicadoresAction : SOLRITRAActionWinForms
	{
		protected override void DoExecute()
		{
			new SOLRITRAPartsFormView().Execute();
		}
	}

	/// <summary>
	/// Exemplo do README: um RMPart que mostra quantos registros tem a tabela de um servidor de
	/// dados; o nome do servidor é a configuração da parte.
	/// </summary>
	[Description("Contagem de registros")]
	public class ContagemRegistrosPart : SOLRITRAPartControl
	{
		private const string ParamServidor = "Servidor";
		private Label lbContagem;

		public ContagemRegistrosPart()
		{
			lbContagem = new Label();
			lbContagem.Dock = DockStyle.Fill;
			lbContagem.Font = new Font("Tahoma", 20F);
			lbContagem.TextAlign = ContentAlignment.MiddleCenter;
			contentPanel.Controls.Add(lbContagem);
			Height = 120;
			ShowRefresh = true;
			ShowAppearance = true;
		}

		protected override void DoInitialize()
		{
			string servidor = (string)GetParam(ParamServidor, "SOLRITRAUserFieldsDefComplServer");
			IRMSDataServer server = SOLRITRABroker.CreateDataServer(servidor);
			if (server == null)
				throw new SOLRITRAApplicationException(string.Format("Não há o servidor de dados {0}.", servidor));
			DataTable table = server.ReadView(SOLRITRASession.Context, null, null).Tables[0];
			object caption = DataProps.GetProps(table, TabProps.Caption);
			SetCaption(caption != null ? caption.ToString() : table.TableName);
			lbContagem.Text = string.Format("{0} registro(s)", table.Rows.Count);
		}

		/// <summary>
		/// Pede o servidor de dados; cancelar a configuração de uma parte nova a descarta.
		/// </summary>
		protected override void DoConfig(bool firstTime)
		{
			using (Form form = new Form())
			{
				TextBox servidor = new TextBox();
				servidor.Text = (string)GetParam(ParamServidor, "SOLRITRAUserFieldsDefComplServer");
				servidor.SetBounds(12, 12, 300, 20);
				Button ok = new Button();
				ok.Text = "OK";
				ok.SetBounds(156, 44, 75, 23);
				ok.Click += delegate { form.DialogResult = DialogResult.OK; };
				Button cancelar = new Button();
				cancelar.Text = "Cancelar";
				cancelar.SetBounds(237, 44, 75, 23);
				cancelar.Click += delegate { form.DialogResult = DialogResult.Cancel; };
				form.Text = "Servidor de dados da contagem";
				form.ClientSize = new Size(324, 79);
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				form.StartPosition = FormStartPosition.CenterParent;
				form.AcceptButton = ok;
				form.CancelButton = cancelar;
				form.Controls.AddRange(new Control[] { servidor, ok, cancelar });
				if (form.ShowDialog() == DialogResult.OK)
				{
					SetParam(ParamServidor, servidor.Text.Trim());
					if (!firstTime)
						Initialize();
				}
				else if (firstTime)
					Close();
			}
		}
	}
}
