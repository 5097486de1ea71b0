using System;
using System.Data;

namespace CyroTro
{
	/// <summary>
	/// Servidor da agenda: os compromissos de um usuário.
	/// </summary>
	public interface IRMSAppointmentServer
	{
		/// <summary>
		/// Os compromissos do usuário que começam de start até o fim do dia end: INICIO, FIM,
		/// ASSUNTO, DESCRICAO, COR (ARGB) e ACAO.
		/// </summary>
		DataTable GetAppointments(string codUsuario, DateTime start, DateTime end);
	}
}
