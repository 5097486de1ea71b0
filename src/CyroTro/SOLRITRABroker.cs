using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reflection;
using CyroTro.WinForms;

namespace CyroTro
{
	/// <summary>
	/// Cria ações, objetos locais e servidores pelo nome. O servidor de aplicação roda no mesmo
	/// processo: as classes dos servidores vêm do assembly indicado na configuração
	/// (appSettings "ServerAssembly").
	/// </summary>
	public static class SOLRITRABroker
	{
		private static Dictionary<string, Type> _types = new Dictionary<string, Type>();
		private static bool _folderLoaded = false;

		/// <summary>
		/// Procura a classe pelo nome simples ou completo entre os assemblies carregados e os da
		/// pasta da aplicação; devolve null quando não existe.
		/// </summary>
		public static Type GetObjectType(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			lock (_types)
			{
				Type type;
				if (_types.TryGetValue(name, out type))
					return type;
				type = FindType(name, AppDomain.CurrentDomain.GetAssemblies());
				if (type == null && !_folderLoaded)
				{
					_folderLoaded = true;
					type = FindType(name, LoadFolderAssemblies());
				}
				if (type != null)
					_types[name] = type;
				return type;
			}
		}

		public static object CreateLocalObject(string name)
		{
			Type type = GetObjectType(name);
			if (type == null)
				throw new SOLRITRAApplicationException(string.Format("Não foi localizada a classe {0}.", name));
			return Activator.CreateInstance(type);
		}

		public static SOLRITRAAction CreateAction(string actionName)
		{
			Type type = GetObjectType(actionName);
			if (type == null || !typeof(SOLRITRAAction).IsAssignableFrom(type))
				throw new SOLRITRAApplicationException(string.Format("Não foi localizada a action {0}.", actionName));
			return (SOLRITRAAction)Activator.CreateInstance(type);
		}

		/// <summary>
		/// Cria o servidor de nome serverName que implementa a interface pedida; null quando o
		/// servidor de aplicação não o tem.
		/// </summary>
		public static object CreateRemoteObject(Type interfaceType, string serverName)
		{
			Assembly server = ServerAssembly;
			if (server == null)
				return null;
			foreach (Type type in server.GetTypes())
				if ((type.Name == serverName || type.FullName == serverName) && !type.IsAbstract && interfaceType.IsAssignableFrom(type))
					return Activator.CreateInstance(type);
			return null;
		}

		public static T CreateServer<T>(string serverName)
		{
			return (T)CreateRemoteObject(typeof(T), serverName);
		}

		/// <summary>
		/// O servidor de nome serverName, pela interface de servidor (IRMSServer).
		/// </summary>
		public static object CreateServer(string serverName)
		{
			return CreateRemoteObject(typeof(IRMSServer), serverName);
		}

		/// <summary>
		/// O servidor do processo de nome processServerName.
		/// </summary>
		public static IRMSProcess CreateProcessServer(string processServerName)
		{
			return CreateServer<IRMSProcess>(processServerName);
		}

		/// <summary>
		/// O servidor de dados de nome serverName.
		/// </summary>
		public static IRMSDataServer CreateDataServer(string serverName)
		{
			return CreateServer<IRMSDataServer>(serverName);
		}

		/// <summary>
		/// Há uma classe com esse nome.
		/// </summary>
		public static bool IsObjectValid(string name)
		{
			return GetObjectType(name) != null;
		}

		public static IRMSFilterServer CreateFilterServer(string serverName)
		{
			return CreateServer<IRMSFilterServer>(serverName);
		}

		public static IRMSLoginServer CreateServerLogin()
		{
			return CreateServerLogin("SOLRITRALoginServer");
		}

		public static IRMSLoginServer CreateServerLogin(string serverName)
		{
			return CreateServer<IRMSLoginServer>(serverName);
		}

		private static Assembly _serverAssembly;

		private static Assembly ServerAssembly
		{
			get
			{
				if (_serverAssembly == null)
				{
					string name = ConfigurationManager.AppSettings["ServerAssembly"];
					if (string.IsNullOrEmpty(name))
						return null;
					foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
						if (assembly.GetName().Name == name)
							_serverAssembly = assembly;
					if (_serverAssembly == null)
						_serverAssembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name + ".dll"));
				}
				return _serverAssembly;
			}
		}

		private static Type FindType(string name, IEnumerable<Assembly> assemblies)
		{
			foreach (Assembly assembly in assemblies)
			{
				if (assembly.GlobalAssemblyCache || assembly.IsDynamic)
					continue;
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				foreach (Type type in types)
					if (type != null && !type.IsAbstract && (type.Name == name || type.FullName == name))
						return type;
			}
			return null;
		}

		private static List<Assembly> LoadFolderAssemblies()
		{
			List<Assembly> assemblies = new List<Assembly>();
			string folder = AppDomain.CurrentDomain.BaseDirectory;
			foreach (string file in Directory.GetFiles(folder, "*.dll"))
			{
				try
				{
					AssemblyName name = AssemblyName.GetAssemblyName(file);
					assemblies.Add(Assembly.Load(name));
				}
				catch (Exception)
				{
					// Arquivos que não são assemblies .NET são ignorados.
				}
			}
			return assemblies;
		}
	}
}
