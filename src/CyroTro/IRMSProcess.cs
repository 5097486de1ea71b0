using CyroTro.Jobs;

namespace CyroTro
{
	/// <summary>
	/// Servidor de um processo: dá os parâmetros do processo e os logs de uma execução.
	/// </summary>
	public interface IRMSProcess : IRMSServer
	{
		/// <summary>
		/// Os parâmetros de uma nova execução; ownerData vem da action (dados do dono).
		/// </summary>
		SOLRITRAParamsProc ReadParams(object ownerData);

		SOLRITRAProcessSupport GetProcessSupport();

		/// <summary>
		/// Os nomes dos logs gravados pela execução dos parâmetros dados.
		/// </summary>
		string[] GetLogList(SOLRITRAParamsProc parameters);

		string GetLog(SOLRITRAParamsProc parameters, string logName);
	}
}
