// Stand-in for the application server: base of the process servers that the job server runs. The
// logs of an execution are the job's, read from the job server.
using CyroTro.Jobs;

namespace CyroTro.Server
{
	public abstract class SOLRITRAProcessServer : IRMSProcess
	{
		public abstract SOLRITRAParamsProc ReadParams(object ownerData);

		public virtual SOLRITRAProcessSupport GetProcessSupport()
		{
			return SOLRITRAProcessSupport.None;
		}

		public string[] GetLogList(SOLRITRAParamsProc parameters)
		{
			return SOLRITRAJobServer.GetLogNames(parameters.Context.Alias, parameters.JobID);
		}

		public string GetLog(SOLRITRAParamsProc parameters, string logName)
		{
			return SOLRITRAJobServer.GetLog(parameters.Context.Alias, parameters.JobID, logName);
		}

		/// <summary>
		/// Executa o processo dos parâmetros (na thread do job).
		/// </summary>
		public abstract void Execute(SOLRITRAParamsProc parameters, SOLRITRAJobExecution job);
	}
}
