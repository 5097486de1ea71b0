using System;
using System.Text;
using System.Windows.Forms;

namespace CyroTro
{
	/// <summary>
	/// Exceção da aplicação; guarda também o tratador que exibe exceções ao usuário.
	/// </summary>
	public class SOLRITRAException : Exception
	{
		public delegate DialogResult ShowExceptionHandler(Exception e);

		/// <summary>
		/// Tratador instalado por SOLRITRAApplication.Initialize (o diálogo de erro).
		/// </summary>
		public static ShowExceptionHandler Show;

		public SOLRITRAException(string message)
			: base(message)
		{
		}

		public SOLRITRAException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		public static void Throw(string message)
		{
			throw new SOLRITRAException(message);
		}

		public static void Throw(string message, Exception innerException)
		{
			throw new SOLRITRAException(message, innerException);
		}

		/// <summary>
		/// Mensagem da exceção seguida do tipo e da pilha de chamadas.
		/// </summary>
		public static string GetExceptionText(Exception e)
		{
			StringBuilder text = new StringBuilder();
			for (Exception current = e; current != null; current = current.InnerException)
			{
				if (text.Length > 0)
					text.AppendLine().AppendLine("---");
				text.AppendLine(current.GetType().FullName + ": " + current.Message);
				if (current.StackTrace != null)
					text.AppendLine(current.StackTrace);
			}
			return text.ToString();
		}

		/// <summary>
		/// Mensagens das exceções internas, uma por linha.
		/// </summary>
		public static string GetInnerMessages(Exception e)
		{
			StringBuilder text = new StringBuilder();
			for (Exception current = e.InnerException; current != null; current = current.InnerException)
				text.AppendLine(current.Message);
			return text.ToString();
		}
	}
}
