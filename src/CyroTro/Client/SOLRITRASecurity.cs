namespace CyroTro.Client
{
	/// <summary>
	/// Direitos do usuário sobre um item de segurança. O projeto não tem servidor de permissões
	/// por item: todos os direitos são dados.
	/// </summary>
	public class SOLRITRASecurity
	{
		private int _securityId;

		public SOLRITRASecurity(int codColigada, string codUsuario, int securityId, string codSistema, int reserved)
		{
			_securityId = securityId;
		}

		public bool AllowView
		{
			get { return true; }
		}

		public bool AllowInsertFilter
		{
			get { return true; }
		}

		public bool AllowEditFilter
		{
			get { return true; }
		}

		public bool AllowDeleteFilter
		{
			get { return true; }
		}

		public bool CheckPermission(int executeId)
		{
			return true;
		}
	}
}
