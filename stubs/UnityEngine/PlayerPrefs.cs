// Stands in for UnityEngine.PlayerPrefs: kept in memory and in the file StandIn.PlayerPrefsFile (one "key<TAB>type<TAB>value" a line).
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		internal static string file;
		static Dictionary<string, object> data;

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Data.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static string GetString(string key) { return Data.TryGetValue(key, out object v) && v is string s ? s : ""; }

		/// <summary>
		/// Every Set and DeleteAll rewrites the whole file at once, unlike Unity, which keeps
		/// changes in memory until PlayerPrefs.Save or quit.
		/// </summary>
		public static void SetInt(string key, int value) { Data[key] = value; Save(); }
		public static void SetString(string key, string value) { Data[key] = value ?? ""; Save(); }
		public static void DeleteAll() { Data.Clear(); Save(); }

		static Dictionary<string, object> Data
		{
			get
			{
				if (data == null) Load();
				return data;
			}
		}

		/// Forgets what is in memory; the next use reads the file again.
		internal static void Reload() { data = null; }

		static void Load()
		{
			data = new Dictionary<string, object>();
			if (file == null || !File.Exists(file)) return;
			foreach (string line in File.ReadAllLines(file))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[0]), value = Unescape(parts[2]);
				if (parts[1] == "int") data[key] = int.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
				else data[key] = value;
			}
		}

		static void Save()
		{
			if (file == null) return;
			var sb = new StringBuilder();
			foreach (var pair in data)
				sb.Append(Escape(pair.Key)).Append('\t').Append(pair.Value is int ? "int" : "string").Append('\t').Append(Escape(System.Convert.ToString(pair.Value, System.Globalization.CultureInfo.InvariantCulture))).Append('\n');
			File.WriteAllText(file, sb.ToString());
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
