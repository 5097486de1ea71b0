using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace CyroTro.Utils
{
	/// <summary>
	/// Cronômetros de desempenho que o código inicia e para pelo nome. Um cronômetro iniciado
	/// enquanto outro corre (na mesma thread) fica como filho dele; o mesmo nome sob o mesmo pai
	/// soma as chamadas e o tempo.
	/// </summary>
	public static class SOLRITRAChronographManager
	{
		private static readonly object _lock = new object();
		private static ChronographData _root = new ChronographData("", 0, null);
		private static List<ChronographData> _all = new List<ChronographData>();

		[ThreadStatic]
		private static ChronographData _current;

		public static ChronographData Start(string id)
		{
			lock (_lock)
			{
				ChronographData parent = _current ?? _root;
				ChronographData data = parent.FindChild(id);
				if (data == null)
				{
					data = new ChronographData(id, _all.Count + 1, parent);
					parent.AddChild(data);
					_all.Add(data);
				}
				data.Start();
				_current = data;
				return data;
			}
		}

		/// <summary>
		/// Para o cronômetro mais interno com esse nome que está correndo nesta thread, e os que
		/// foram iniciados dentro dele.
		/// </summary>
		public static void Stop(string id)
		{
			lock (_lock)
			{
				for (ChronographData data = _current; data != null && data != _root; data = data.Parent)
					if (data.ID == id)
					{
						for (ChronographData inner = _current; inner != data.Parent; inner = inner.Parent)
							inner.Stop();
						_current = data.Parent == _root ? null : data.Parent;
						return;
					}
			}
		}

		public static void StopAll()
		{
			lock (_lock)
			{
				foreach (ChronographData data in _all)
					data.Stop();
				_current = null;
			}
		}

		public static ChronographData GetRootChronograph()
		{
			return _root;
		}

		/// <summary>
		/// Todos os cronômetros, na ordem em que foram criados, sem a raiz.
		/// </summary>
		public static List<ChronographData> GetFlatList()
		{
			lock (_lock)
				return new List<ChronographData>(_all);
		}

		/// <summary>
		/// Grava os resultados em CSV (separador ";", números na cultura atual), um cronômetro por
		/// linha, com o nome do pai.
		/// </summary>
		public static void SaveResults(string fileName)
		{
			StringBuilder csv = new StringBuilder();
			csv.AppendLine("Nome;Pai;Índice;Nível;Chamadas;Tempo (ms);Tempo (s);Tempo (min)");
			foreach (ChronographData data in GetFlatList())
				csv.AppendLine(string.Join(";", new string[] {
					Quote(data.ID), Quote(data.Parent.ID), data.Index.ToString(), data.Level.ToString(),
					data.TotalCalls().ToString(), data.ElapsedMilliseconds().ToString(),
					data.ElapsedSeconds().ToString(CultureInfo.CurrentCulture), data.ElapsedMinutes().ToString("###0.0000") }));
			File.WriteAllText(fileName, csv.ToString(), Encoding.UTF8);
		}

		private static string Quote(string text)
		{
			if (text.IndexOfAny(new char[] { ';', '"', '\r', '\n' }) < 0)
				return text;
			return "\"" + text.Replace("\"", "\"\"") + "\"";
		}
	}
}
