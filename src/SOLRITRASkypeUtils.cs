using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Ligação com o Skype dos campos de telefone.
	/// </summary>
	public static class SOLRITRASkypeUtils
	{
		/// <summary>
		/// Verdadeiro quando o protocolo skype: está registrado nesta máquina.
		/// </summary>
		public static bool IsSkypeInstalled()
		{
			try
			{
				using (RegistryKey key = Registry.ClassesRoot.OpenSubKey("skype"))
					return key != null;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Põe a marca do Skype no canto direito da caixa de texto (uma só vez).
		/// </summary>
		public static void CreateSkypeLogo(Control textBox)
		{
			if (textBox.Controls.ContainsKey("skypeLogo"))
				return;
			Label logo = new Label();
			logo.Name = "skypeLogo";
			logo.Text = "S";
			logo.Font = new Font(textBox.Font, FontStyle.Bold);
			logo.ForeColor = Color.White;
			logo.BackColor = Color.DeepSkyBlue;
			logo.TextAlign = ContentAlignment.MiddleCenter;
			logo.Width = 14;
			logo.Dock = DockStyle.Right;
			textBox.Controls.Add(logo);
		}
	}
}
