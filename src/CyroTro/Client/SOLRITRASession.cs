namespace CyroTro.Client
{
	/// <summary>
	/// Sessão do usuário autenticado.
	/// </summary>
	public static class SOLRITRASession
	{
		private static SOLRITRAContext _context = new SOLRITRAContext();

		public static SOLRITRAContext Context
		{
			get { return _context; }
			set { _context = value; }
		}
	}
}
