/*
 * Loads the whole file into an in-memory list of lines when created. Every read and write then
 * works on that list until SaveLines writes it back as UTF-8, creating the folder first if needed.
 * Sections and keys are found by case-insensitive comparison of trimmed text, and a key belongs to
 * a section only if it appears before the next bracketed line. Typed getters parse the stored text
 * and return the default when parsing fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace CyroTro.Client
{
	/// <summary>
	/// Arquivo de texto no formato INI ([SEÇÃO] e linhas CHAVE=VALOR), lido ao criar e gravado
	/// por SaveLines. Quebras de linha e barras invertidas dos valores são gravadas como \n, \r e
	/// \\, para que um valor ocupe uma linha.
	/// </summary>
	public class SOLRITRAStringIni
	{
		private string _fileName;
		private List<string> _lines = new List<string>();

		public SOLRITRAStringIni(string fileName)
		{
			_fileName = fileName;
			if (File.Exists(fileName))
				_lines.AddRange(File.ReadAllLines(fileName, Encoding.UTF8));
		}

		public string FileName
		{
			get { return _fileName; }
		}

		public void SaveLines()
		{
			string folder = Path.GetDirectoryName(_fileName);
			if (!string.IsNullOrEmpty(folder))
				Directory.CreateDirectory(folder);
			File.WriteAllLines(_fileName, _lines.ToArray(), Encoding.UTF8);
		}

		public string GetKey(string section, string key, string defaultValue)
		{
			int index = FindKey(section, key);
			if (index < 0)
				return defaultValue;
			string line = _lines[index];
			// Everything after the first '=' is the value, so a value may itself contain '='; for
			// "A=x=y" the result is "x=y".
			return Unescape(line.Substring(line.IndexOf('=') + 1));
		}

		public int GetKey(string section, string key, int defaultValue)
		{
			int value;
			// A missing key comes back as "", which fails TryParse, so the default is returned.
			return int.TryParse(GetKey(section, key, ""), out value) ? value : defaultValue;
		}

		public bool GetKey(string section, string key, bool defaultValue)
		{
			bool value;
			return bool.TryParse(GetKey(section, key, ""), out value) ? value : defaultValue;
		}

		public void SetKey(string section, string key, string value)
		{
			string line = key + "=" + Escape(value ?? "");
			int index = FindKey(section, key);
			if (index >= 0)
			{
				_lines[index] = line;
				return;
			}
			int sectionIndex = FindSection(section);
			if (sectionIndex < 0)
			{
				_lines.Add("[" + section + "]");
				_lines.Add(line);
				return;
			}
			// The new key goes after the section's last line.
			int end = sectionIndex + 1;
			// Scans to the next section header or to the end of the list, so blank or other lines
			// inside the section stay above the new key.
			while (end < _lines.Count && !IsSection(_lines[end]))
				end++;
			_lines.Insert(end, line);
		}

		public void SetKey(string section, string key, int value)
		{
			SetKey(section, key, value.ToString());
		}

		private int FindSection(string section)
		{
			for (int i = 0; i < _lines.Count; i++)
				if (string.Compare(_lines[i].Trim(), "[" + section + "]", true) == 0)
					return i;
			return -1;
		}

		private int FindKey(string section, string key)
		{
			int sectionIndex = FindSection(section);
			if (sectionIndex < 0)
				return -1;
			for (int i = sectionIndex + 1; i < _lines.Count && !IsSection(_lines[i]); i++)
			{
				int equal = _lines[i].IndexOf('=');
				// Requiring equal > 0 skips lines that start with '=' and lines with no '=' at
				// all.
				if (equal > 0 && string.Compare(_lines[i].Substring(0, equal).Trim(), key, true) == 0)
					return i;
			}
			return -1;
		}

		private static bool IsSection(string line)
		{
			string text = line.Trim();
			return text.StartsWith("[") && text.EndsWith("]");
		}

		private static string Escape(string value)
		{
			// Backslashes are doubled first, so the backslashes added for \r and \n are not
			// doubled again; "a\b" followed by a newline becomes a\\b\n.
			return value.Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n");
		}

		private static string Unescape(string value)
		{
			StringBuilder text = new StringBuilder();
			for (int i = 0; i < value.Length; i++)
			{
				// A backslash at the very end is kept as is; otherwise the backslash is dropped
				// and n or r become line breaks, so \\ gives one backslash.
				if (value[i] == '\\' && i + 1 < value.Length)
				{
					i++;
					text.Append(value[i] == 'n' ? '\n' : value[i] == 'r' ? '\r' : value[i]);
				}
				else
					text.Append(value[i]);
			}
			return text.ToString();
		}
	}
}
