using System;
using System.Security.Principal;

namespace CyroTro
{
	/// <summary>
	/// Usuário autenticado pelo servidor de login, com o alias em que entrou.
	/// </summary>
	[Serializable]
	public class CorporePrincipal : GenericPrincipal
	{
		private string _alias;

		public CorporePrincipal(string userName, string alias)
			: base(new GenericIdentity(userName, "Corpore"), new string[0])
		{
			_alias = alias;
		}

		public string Alias
		{
			get { return _alias; }
		}
	}
}
