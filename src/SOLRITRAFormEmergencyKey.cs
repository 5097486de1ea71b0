/*
 * Takes an eight-digit emergency key in a dialog and has a server-side security service check it
 * against the session's system date. Apply checks the length first and only then calls the
 * service. Only a valid key sets DialogResult to OK and closes; any other close ends as Cancel.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CyroTro.Client;
using CyroTro.Utils;
using CyroTro.WinForms.Properties;

namespace CyroTro.WinForms
{
	public partial class SOLRITRAFormEmergencyKey : SOLRITRAForm
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Construtor default
		/// </summary>
		public SOLRITRAFormEmergencyKey()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Retorna a chave digitada
		/// </summary>
		/// <returns>texto representando a chave digitada</returns>
		public string GetKey()
		{
			return cEmergencyKey.Text;
		}

		#region Eventos
		private void SOLRITRAFormInitialKey_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (DialogResult != DialogResult.OK)
				DialogResult = DialogResult.Cancel;
		}

		private void btnAplicar_Click(object sender, EventArgs e)
		{
			// A partial entry such as "1234" shows the error and keeps the dialog open without
			// calling the server.
			if (GetKey().Length != 8)
			{
				SOLRITRAMessage.ShowError(Resources.SLibValidStartKeyIncorreta);
			}
			else
			{
				IRMSSecurityUtilsServer server = SOLRITRABroker.CreateServer<IRMSSecurityUtilsServer>("SOLRITRASecurityUtilsServer");
				// The key is judged against the session date, so an expired key also fails here.
				bool ok = server.CheckEmergencyKey(GetKey(), SOLRITRASession.Context.DataSistema);
				if (ok)
				{
					SOLRITRAMessage.ShowMessage("Chave de Emergência VÁLIDA.\n\nO sistema será habilitado por 1 (um) dia.");
					// OK must be set before Close so the FormClosing handler keeps it rather than
					// forcing Cancel.
					DialogResult = DialogResult.OK;
					Close();
				}
				else
				{
					SOLRITRAMessage.ShowError("Chave de Emergência inválida ou fora do prazo.");
				}
			}
		}
		#endregion

		private void pnlButtons_Paint(object sender, PaintEventArgs e)
		{
		}
	}
}
