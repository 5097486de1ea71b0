/*
 * Wraps MessageBox.Show so that message, warning, error and confirmation boxes all use
 * SOLRITRAApplication.ProductName as their caption. Only the buttons and the icon differ between
 * the methods.
 */
using System;
using System.Windows.Forms;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Caixas de mensagem padrão da aplicação.
	/// </summary>
	public static class SOLRITRAMessage
	{
		public static void ShowMessage(string message)
		{
			MessageBox.Show(message, SOLRITRAApplication.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// The args go through string.Format, so literal braces in format must be doubled.
		/// </summary>
		public static void ShowMessage(string format, params object[] args)
		{
			ShowMessage(string.Format(format, args));
		}

		public static void ShowWarning(string message)
		{
			MessageBox.Show(message, SOLRITRAApplication.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		public static void ShowError(string message)
		{
			MessageBox.Show(message, SOLRITRAApplication.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Returns true only when the user picks Yes.
		/// </summary>
		public static bool ConfirmYES(string message)
		{
			return MessageBox.Show(message, SOLRITRAApplication.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
		}
	}
}
