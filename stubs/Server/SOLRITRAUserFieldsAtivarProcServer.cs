// Stand-in for the application server: a process server over the user-field definitions
// (GCAMPOSCOMPL): it activates again (ATIVO = 1) the definitions whose keys it receives, one log
// line per definition.
using System;
using CyroTro.Jobs;
using Mono.Data.Sqlite;

namespace CyroTro.Server
{
	public class SOLRITRAUserFieldsAtivarProcServer : SOLRITRAProcessServer
	{
		public override SOLRITRAParamsProc ReadParams(object ownerData)
		{
			return new SOLRITRAParamsProc();
		}

		public override void Execute(SOLRITRAParamsProc parameters, SOLRITRAJobExecution job)
		{
			if (parameters.PrimaryKeyList.Count == 0)
				throw new SOLRITRAException("Nenhum campo complementar foi selecionado.");
			int done = 0;
			using (SqliteConnection connection = SOLRITRAServerData.Open(parameters.Context.Alias))
			{
				foreach (object[] key in parameters.PrimaryKeyList)
				{
					job.SetProgress(done * 100 / parameters.PrimaryKeyList.Count, string.Format("Ativando {0}.{1}", key[2], key[3]));
					int rows = SOLRITRAServerData.Execute(connection, "UPDATE GCAMPOSCOMPL SET ATIVO = 1 WHERE CODCOLIGADA = @p0 AND APLICACAO = @p1 AND TABDADOS = @p2 AND NOMECOLUNA = @p3",
						"@p0", key[0], "@p1", key[1], "@p2", key[2], "@p3", key[3]);
					job.WriteLog("Campos ativados", string.Format("{0}.{1}: {2}", key[2], key[3], rows > 0 ? "ativado" : "não encontrado"));
					done++;
				}
			}
			job.SetProgress(100, "Concluído");
			job.Message = string.Format("{0} campo(s) complementar(es) ativado(s).", done);
		}
	}
}
