namespace CyroTro.Client
{
	/// <summary>
	/// Direitos do usuário sobre um item de segurança, lidos do servidor de segurança. Um item
	/// de id 0 não tem segurança.
	/// </summary>
	public class SOLRITRASecurity
	{
		/// <summary>Ids de execução dos direitos padrão de um item.</summary>
		public const int ExecView = 0;
		public const int ExecInsert = 1;
		public const int ExecEdit = 2;
		public const int ExecDelete = 3;

		private int _codColigada;
		private string _codUsuario;
		private int _securityId;
		private string _codSistema;

		public SOLRITRASecurity(int codColigada, string codUsuario, int securityId, string codSistema, int reserved)
		{
			_codColigada = codColigada;
			_codUsuario = codUsuario;
			_securityId = securityId;
			_codSistema = codSistema;
		}

		public bool AllowView
		{
			get { return CheckPermission(ExecView); }
		}

		public bool AllowInsertFilter
		{
			get { return CheckPermission(ExecInsert); }
		}

		public bool AllowEditFilter
		{
			get { return CheckPermission(ExecEdit); }
		}

		public bool AllowDeleteFilter
		{
			get { return CheckPermission(ExecDelete); }
		}

		public bool CheckPermission(int executeId)
		{
			if (_securityId == 0)
				return true;
			IRMSSecurityUtilsServer server = SOLRITRABroker.CreateServer<IRMSSecurityUtilsServer>("SOLRITRASecurityUtilsServer");
			return server != null && server.CheckPermission(_codColigada, _codUsuario, _codSistema, _securityId, executeId);
		}
	}
}
