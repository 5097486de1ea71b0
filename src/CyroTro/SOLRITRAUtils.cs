using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace CyroTro
{
	/// <summary>
	/// Funções gerais usadas pelos controles.
	/// </summary>
	public static class SOLRITRAUtils
	{
		/// <summary>
		/// Verdadeiro quando o tipo (ou o tipo de um Nullable) é um dos candidatos.
		/// </summary>
		public static bool IsType(Type type, params Type[] candidates)
		{
			if (type == null)
				return false;
			Type inner = Nullable.GetUnderlyingType(type);
			if (inner != null)
				type = inner;
			foreach (Type candidate in candidates)
				if (type == candidate)
					return true;
			return false;
		}

		/// <summary>
		/// Filtro de teclas numéricas. Aceita dígitos, um sinal na primeira posição e, quando
		/// fraction não é zero, um separador decimal ('.' e ',' viram o separador da cultura);
		/// fraction maior que zero limita as casas decimais, -1 as deixa livres.
		/// </summary>
		public static bool ValidateKeyPress(string currentText, ref char keyChar, int position, int fraction)
		{
			if (char.IsControl(keyChar) || char.IsDigit(keyChar))
			{
				if (char.IsDigit(keyChar) && fraction > 0)
				{
					string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
					int p = currentText.IndexOf(separator);
					if (p >= 0 && position > p && currentText.Length - p - separator.Length >= fraction)
						return false;
				}
				return true;
			}
			if (keyChar == '-')
				return position == 0 && !currentText.Contains("-");
			if (fraction != 0 && (keyChar == '.' || keyChar == ','))
			{
				string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
				if (currentText.Contains(separator) || separator.Length != 1)
					return false;
				keyChar = separator[0];
				return true;
			}
			return false;
		}

		/// <summary>
		/// O nome da action: o da classe, ou o próprio texto quando é um nome.
		/// </summary>
		public static string GetNameAction(object action)
		{
			if (action == null)
				return "";
			return action is string ? (string)action : action.GetType().Name;
		}

		/// <summary>
		/// Verdadeiro quando o processo é o designer do Visual Studio.
		/// </summary>
		public static bool DesignMode()
		{
			string name = Process.GetCurrentProcess().ProcessName.ToUpper();
			return name == "DEVENV" || name == "VCSEXPRESS";
		}

		/// <summary>
		/// Verdadeiro numa sessão de terminal remoto.
		/// </summary>
		public static bool IsRemoteSession
		{
			get { return SystemInformation.TerminalServerSession; }
		}

		/// <summary>
		/// O objeto (serializável) em bytes, para ser guardado no banco.
		/// </summary>
		public static byte[] ObjectToBytes(object value)
		{
			if (value == null)
				return null;
			using (MemoryStream stream = new MemoryStream())
			{
				new BinaryFormatter().Serialize(stream, value);
				return stream.ToArray();
			}
		}

		/// <summary>
		/// O objeto guardado por ObjectToBytes; os bytes trazem o próprio tipo (os chamadores passam
		/// o tipo do valor guardado, byte[], que não serve para escolhê-lo).
		/// </summary>
		public static object BytesToObject(byte[] bytes, Type type)
		{
			if (bytes == null || bytes.Length == 0)
				return null;
			using (MemoryStream stream = new MemoryStream(bytes))
				return new BinaryFormatter().Deserialize(stream);
		}
	}
}
