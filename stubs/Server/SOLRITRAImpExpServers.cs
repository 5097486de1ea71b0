// Stand-in for the application server: import and export of objects. A provider server exports one
// object to an item and imports an item into the alias's database (the example's products:
// ExemploProdutoImpExpProvider); the export process collects the items of the selected rows, the
// import process imports the items of the files read by the wizard.
using System;
using CyroTro.Client;
using CyroTro.ImpExp;
using CyroTro.Jobs;
using Mono.Data.Sqlite;

namespace CyroTro.Server
{
	public abstract class SOLRITRAImpExpProviderServer : IRMSImpExpProvider
	{
		public virtual string GetUserControlName()
		{
			return "SOLRITRAImpExpProviderControl";
		}

		public virtual void CheckImportSecurity(int codColigada, string codSistema, string codUsuario)
		{
		}

		/// <summary>
		/// O objeto da chave como item de exportação.
		/// </summary>
		public abstract SOLRITRAImpExpDataItem Export(SOLRITRAContext context, object[] key);

		/// <summary>
		/// Grava o item no banco; devolve a descrição do que importou (uma linha por destino).
		/// </summary>
		public abstract string[] Import(SOLRITRAContext context, SOLRITRAImpExpDataItem item);
	}

	public class SOLRITRAImpExpExportProcServer : SOLRITRAProcessServer, IRMSImpExpExportProcServer
	{
		public override SOLRITRAParamsProc ReadParams(object ownerData)
		{
			return new SOLRITRAImpExpExportProcParam();
		}

		/// <summary>
		/// O CNPJ da coligada (coluna CGC de GCOLIGADA); vazio quando não foi informado.
		/// </summary>
		public string GetCNPJ(int codColigada)
		{
			using (SqliteConnection connection = SOLRITRAServerData.Open(SOLRITRASession.Context.Alias))
			{
				SOLRITRAServerData.Execute(connection, "CREATE TABLE IF NOT EXISTS GCOLIGADA (CODCOLIGADA INTEGER PRIMARY KEY, NOME TEXT)");
				bool hasColumn = false;
				using (SqliteCommand command = new SqliteCommand("PRAGMA table_info(GCOLIGADA)", connection))
				using (SqliteDataReader reader = command.ExecuteReader())
					while (reader.Read())
						hasColumn |= string.Equals(reader.GetString(1), "CGC", StringComparison.OrdinalIgnoreCase);
				if (!hasColumn)
					return "";
				return Convert.ToString(SOLRITRAServerData.Scalar(connection, "SELECT CGC FROM GCOLIGADA WHERE CODCOLIGADA = @coligada", "@coligada", codColigada));
			}
		}

		/// <summary>
		/// O número de registro da instalação: o servidor de licenças não dá um, fica vazio.
		/// </summary>
		public string GetNRegistro(int codColigada, string codSistema)
		{
			return "";
		}

		public override void Execute(SOLRITRAParamsProc parameters, SOLRITRAJobExecution job)
		{
			SOLRITRAImpExpExportProcParam export = (SOLRITRAImpExpExportProcParam)parameters;
			SOLRITRAImpExpProviderServer provider = SOLRITRABroker.CreateServer<IRMSImpExpProvider>(export.ProviderName) as SOLRITRAImpExpProviderServer;
			if (provider == null)
				throw new SOLRITRAException(string.Format("O provider {0} não existe.", export.ProviderName));
			if (parameters.PrimaryKeyList.Count == 0)
				throw new SOLRITRAException("Nenhum registro foi selecionado para a exportação.");
			// Cada execução (de novo, ou pela recorrência) exporta os objetos desde o começo.
			export.ExportData = new SOLRITRAImpExpData();
			int done = 0;
			foreach (object[] key in parameters.PrimaryKeyList)
			{
				job.SetProgress(done * 100 / parameters.PrimaryKeyList.Count, "Exportando " + string.Join(".", Array.ConvertAll(key, Convert.ToString)));
				export.ExportData.ImpExpItems.Add(provider.Export(parameters.Context, key));
				job.WriteLog("Objetos exportados", string.Join(".", Array.ConvertAll(key, Convert.ToString)));
				done++;
			}
			job.SetProgress(100, "Concluído");
			job.Message = string.Format("{0} objeto(s) exportado(s). Salve o arquivo no resultado.", done);
		}
	}

	public class SOLRITRAImpExpImportProcServer : SOLRITRAProcessServer
	{
		public override SOLRITRAParamsProc ReadParams(object ownerData)
		{
			return new SOLRITRAImpExpImportProcParam();
		}

		public override void Execute(SOLRITRAParamsProc parameters, SOLRITRAJobExecution job)
		{
			SOLRITRAImpExpImportProcParam import = (SOLRITRAImpExpImportProcParam)parameters;
			if (import.ImpExpData == null || import.ImpExpData.ImpExpItems.Count == 0)
				throw new SOLRITRAException("Nenhum objeto foi escolhido para a importação.");
			int done = 0;
			foreach (SOLRITRAImpExpDataItem item in import.ImpExpData.ImpExpItems)
				done += Import(parameters.Context, item, job);
			job.SetProgress(100, "Concluído");
			job.Message = string.Format("{0} objeto(s) importado(s).", done);
		}

		private static int Import(SOLRITRAContext context, SOLRITRAImpExpDataItem item, SOLRITRAJobExecution job)
		{
			job.CheckCanceled();
			SOLRITRAImpExpProviderServer provider = SOLRITRABroker.CreateServer<IRMSImpExpProvider>(item.Provider) as SOLRITRAImpExpProviderServer;
			if (provider == null)
				throw new SOLRITRAException(string.Format("O provider {0} não existe.", item.Provider));
			int done = 0;
			foreach (string line in provider.Import(context, item))
			{
				job.WriteLog("Objetos importados", line);
				done++;
			}
			foreach (SOLRITRAImpExpDataItem dependence in item.DependenceItens)
				done += Import(context, dependence, job);
			return done;
		}
	}
}
