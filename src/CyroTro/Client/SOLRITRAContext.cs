/*
 * Holds the session context and tracks, for each module, which properties still lack a value.
 * _unloaded maps a module to a ';'-separated list of property names. SetUnloadedProperties writes
 * that list, and the setters of the module properties call Loaded, which removes the property's
 * name from every list. ToString and FromString turn the context into name=value lines and back,
 * using invariant culture and a fixed date format. The context server is created on first use and
 * is not serialized with the context.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace CyroTro.Client
{
	/// <summary>
	/// Contexto da sessão: usuário, alias, coligada, sistema e data de trabalho, e as demais
	/// propriedades que os módulos pedem (filial, projeto...). Cada módulo tem a lista das
	/// propriedades que ainda não foram carregadas; dar valor a uma propriedade a tira dessas
	/// listas.
	/// </summary>
	[Serializable]
	public class SOLRITRAContext
	{
		private string _alias = "";
		private string _codUsuario = "";
		/// <summary>
		/// CodSistema starts as "G" and DataSistema as the date the instance is created; FromString
		/// overwrites these only when the text has their lines.
		/// </summary>
		private string _codSistema = "G";
		private int _codColigada = 0;
		private DateTime _dataSistema = DateTime.Today;
		private SOLRITRAEnvironment _environment = SOLRITRAEnvironment.WinForms;
		private int _codFilial = 0;
		private int _codLocPrt = 0;
		private int _codUnidadeBib = 0;
		private int _codTipoCurso = 0;
		private int _idPrj = 0;
		private int _exercicioFiscal = 0;
		private string _eduTipoUsr = "";
		private string _rhTipoUsr = "";
		private string _chapaFuncionario = "";
		private string _codigoExterno = "";
		/// <summary>
		/// Maps a module name to its ';'-joined list of unloaded property names. A module with
		/// nothing left has no entry, and a null module is stored under "".
		/// </summary>
		private Dictionary<string, string> _unloaded = new Dictionary<string, string>();
		/// <summary>
		/// Because this field is not serialized, a deserialized context has null here, and
		/// ContextServer creates a new server the first time it is read.
		/// </summary>
		[NonSerialized]
		private IRMSContextServer _contextServer;

		public string Alias
		{
			get { return _alias; }
			set { _alias = value; }
		}

		public string CodUsuario
		{
			get { return _codUsuario; }
			set { _codUsuario = value; }
		}

		public string CodSistema
		{
			get { return _codSistema; }
			set { _codSistema = value; }
		}

		public int CodColigada
		{
			get { return _codColigada; }
			// Alias, CodUsuario, CodSistema, DataSistema and Environment do not call Loaded.
			// Setters like this one clear their name from the unloaded lists even when the new
			// value equals the old one.
			set { _codColigada = value; Loaded("CodColigada"); }
		}

		public DateTime DataSistema
		{
			get { return _dataSistema; }
			set { _dataSistema = value; }
		}

		public SOLRITRAEnvironment Environment
		{
			get { return _environment; }
			set { _environment = value; }
		}

		public int CodFilial
		{
			get { return _codFilial; }
			set { _codFilial = value; Loaded("CodFilial"); }
		}

		public int CodLocPrt
		{
			get { return _codLocPrt; }
			set { _codLocPrt = value; Loaded("CodLocPrt"); }
		}

		public int CodUnidadeBib
		{
			get { return _codUnidadeBib; }
			set { _codUnidadeBib = value; Loaded("CodUnidadeBib"); }
		}

		public int CodTipoCurso
		{
			get { return _codTipoCurso; }
			set { _codTipoCurso = value; Loaded("CodTipoCurso"); }
		}

		public int IdPrj
		{
			get { return _idPrj; }
			set { _idPrj = value; Loaded("IdPrj"); }
		}

		public int ExercicioFiscal
		{
			get { return _exercicioFiscal; }
			set { _exercicioFiscal = value; Loaded("ExercicioFiscal"); }
		}

		public string EduTipoUsr
		{
			get { return _eduTipoUsr; }
			set { _eduTipoUsr = value; Loaded("EduTipoUsr"); }
		}

		public string RhTipoUsr
		{
			get { return _rhTipoUsr; }
			set { _rhTipoUsr = value; Loaded("RhTipoUsr"); }
		}

		public string ChapaFuncionario
		{
			get { return _chapaFuncionario; }
			set { _chapaFuncionario = value; Loaded("ChapaFuncionario"); }
		}

		public string CodigoExterno
		{
			get { return _codigoExterno; }
			set { _codigoExterno = value; Loaded("CodigoExterno"); }
		}

		/// <summary>
		/// O servidor de contexto ("SOLRITRAContextServer").
		/// </summary>
		public IRMSContextServer ContextServer
		{
			get
			{
				// The server is created once per instance through SOLRITRABroker and then reused;
				// GetLastContext also goes through this property.
				if (_contextServer == null)
					_contextServer = SOLRITRABroker.CreateServer<IRMSContextServer>("SOLRITRAContextServer");
				return _contextServer;
			}
		}

		/// <summary>
		/// As propriedades ainda não carregadas do módulo, separadas por ";"; "" quando não falta
		/// nenhuma.
		/// </summary>
		public string GetUnloadedProperties(string module)
		{
			string properties;
			// A null module is read as "", the same key SetUnloadedProperties uses.
			return _unloaded.TryGetValue(module ?? "", out properties) ? properties : "";
		}

		public void SetUnloadedProperties(string properties, string module)
		{
			// A null or empty list removes the module's entry instead of storing "", so
			// GetUnloadedProperties returns "" in both cases.
			if (string.IsNullOrEmpty(properties))
				_unloaded.Remove(module ?? "");
			else
				_unloaded[module ?? ""] = properties;
		}

		private void Loaded(string property)
		{
			// The keys are copied first because SetUnloadedProperties changes or removes entries
			// of _unloaded while the loop runs.
			foreach (string module in new List<string>(_unloaded.Keys))
			{
				List<string> properties = new List<string>(_unloaded[module].Split(';'));
				// Names are matched exactly and case-sensitively. For example, the list
				// "CodFilial;IdPrj" with property "IdPrj" becomes "CodFilial"; once CodFilial is
				// also set, the join is "" and the module's entry is removed.
				if (properties.Remove(property))
					SetUnloadedProperties(string.Join(";", properties.ToArray()), module);
			}
		}

		public SOLRITRAContext GetLastContext()
		{
			return ContextServer.GetLastContext(this);
		}

		/// <summary>
		/// Uma linha "Nome=Valor" por propriedade, e "Unloaded:módulo=lista" por módulo; FromString
		/// lê o mesmo texto.
		/// </summary>
		public override string ToString()
		{
			// Property lines come first, in the fixed order of Values, followed by one Unloaded
			// line per module, each line ending in '\n'.
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, string> value in Values())
				text.Append(value.Key).Append('=').Append(value.Value).Append('\n');
			foreach (KeyValuePair<string, string> module in _unloaded)
				text.Append("Unloaded:").Append(module.Key).Append('=').Append(module.Value).Append('\n');
			return text.ToString();
		}

		private List<KeyValuePair<string, string>> Values()
		{
			List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();
			values.Add(new KeyValuePair<string, string>("Alias", _alias));
			values.Add(new KeyValuePair<string, string>("CodUsuario", _codUsuario));
			values.Add(new KeyValuePair<string, string>("CodSistema", _codSistema));
			// Numbers use invariant culture so that int.Parse in FromString, with the same
			// culture, reads them back.
			values.Add(new KeyValuePair<string, string>("CodColigada", _codColigada.ToString(CultureInfo.InvariantCulture)));
			// Only the date is kept, so a DataSistema with a time of day comes back from
			// FromString at midnight.
			values.Add(new KeyValuePair<string, string>("DataSistema", _dataSistema.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
			values.Add(new KeyValuePair<string, string>("Environment", _environment.ToString()));
			values.Add(new KeyValuePair<string, string>("CodFilial", _codFilial.ToString(CultureInfo.InvariantCulture)));
			values.Add(new KeyValuePair<string, string>("CodLocPrt", _codLocPrt.ToString(CultureInfo.InvariantCulture)));
			values.Add(new KeyValuePair<string, string>("CodUnidadeBib", _codUnidadeBib.ToString(CultureInfo.InvariantCulture)));
			values.Add(new KeyValuePair<string, string>("CodTipoCurso", _codTipoCurso.ToString(CultureInfo.InvariantCulture)));
			values.Add(new KeyValuePair<string, string>("IdPrj", _idPrj.ToString(CultureInfo.InvariantCulture)));
			values.Add(new KeyValuePair<string, string>("ExercicioFiscal", _exercicioFiscal.ToString(CultureInfo.InvariantCulture)));
			values.Add(new KeyValuePair<string, string>("EduTipoUsr", _eduTipoUsr));
			values.Add(new KeyValuePair<string, string>("RhTipoUsr", _rhTipoUsr));
			values.Add(new KeyValuePair<string, string>("ChapaFuncionario", _chapaFuncionario));
			values.Add(new KeyValuePair<string, string>("CodigoExterno", _codigoExterno));
			return values;
		}

		/// <summary>
		/// Copia para este contexto os valores e as listas de não carregadas de um texto de
		/// ToString; as listas passam a ser só as do texto.
		/// </summary>
		public void FromString(string text)
		{
			Dictionary<string, string> unloaded = new Dictionary<string, string>();
			foreach (string line in (text ?? "").Split('\n'))
			{
				// Lines without '=' are skipped, such as the empty one after the last '\n'. The
				// name is everything before the first '=', so a value may itself contain '='.
				int equals = line.IndexOf('=');
				if (equals < 0)
					continue;
				string name = line.Substring(0, equals);
				string value = line.Substring(equals + 1);
				// For example, "Unloaded:X=IdPrj" stores the list "IdPrj" for module "X".
				if (name.StartsWith("Unloaded:"))
				{
					unloaded[name.Substring("Unloaded:".Length)] = value;
					continue;
				}
				// Unknown names are ignored and absent names keep their current value. A number or
				// date that does not parse throws, which leaves the fields read so far changed and
				// _unloaded untouched.
				switch (name)
				{
					case "Alias": _alias = value; break;
					case "CodUsuario": _codUsuario = value; break;
					case "CodSistema": _codSistema = value; break;
					case "CodColigada": _codColigada = int.Parse(value, CultureInfo.InvariantCulture); break;
					case "DataSistema": _dataSistema = DateTime.ParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture); break;
					// This reads back the name that ToString writes, and the match is
					// case-sensitive.
					case "Environment": _environment = (SOLRITRAEnvironment)Enum.Parse(typeof(SOLRITRAEnvironment), value); break;
					case "CodFilial": _codFilial = int.Parse(value, CultureInfo.InvariantCulture); break;
					case "CodLocPrt": _codLocPrt = int.Parse(value, CultureInfo.InvariantCulture); break;
					case "CodUnidadeBib": _codUnidadeBib = int.Parse(value, CultureInfo.InvariantCulture); break;
					case "CodTipoCurso": _codTipoCurso = int.Parse(value, CultureInfo.InvariantCulture); break;
					case "IdPrj": _idPrj = int.Parse(value, CultureInfo.InvariantCulture); break;
					case "ExercicioFiscal": _exercicioFiscal = int.Parse(value, CultureInfo.InvariantCulture); break;
					case "EduTipoUsr": _eduTipoUsr = value; break;
					case "RhTipoUsr": _rhTipoUsr = value; break;
					case "ChapaFuncionario": _chapaFuncionario = value; break;
					case "CodigoExterno": _codigoExterno = value; break;
				}
			}
			// The lists are replaced whole, not merged, and Loaded is never called here, so
			// properties read from the text stay listed whenever their module's line lists them.
			_unloaded = unloaded;
		}
	}
}
