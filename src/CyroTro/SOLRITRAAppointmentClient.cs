using System;
using System.Data;
using CyroTro.Client;

namespace CyroTro
{
	/// <summary>
	/// Cliente da agenda: os compromissos do usuário da sessão.
	/// </summary>
	public static class SOLRITRAAppointmentClient
	{
		public static DataTable GetAppointments(DateTime start, DateTime end)
		{
			IRMSAppointmentServer server = SOLRITRABroker.CreateServer<IRMSAppointmentServer>("SOLRITRAAppointmentServer");
			return server.GetAppointments(SOLRITRASession.Context.CodUsuario, start, end);
		}
	}
}
