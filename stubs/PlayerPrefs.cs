// Stand-in for the third-party PreviewLabs.PlayerPrefs plugin: values kept in a file of this machine.
// A key that it doesn't hold gives the default that the caller passed.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace PreviewLabs {
	public static class PlayerPrefs {
		/// <summary>A setting: the file that holds the values, one "key=value" a line.</summary>
		public static string fileName = Path.Combine(System.AppContext.BaseDirectory, "playerprefs.txt");
		static Dictionary<string, string> values;
		static string loadedFrom;

		static Dictionary<string, string> Values() {
			if (values == null || loadedFrom != fileName) {
				values = new Dictionary<string, string>();
				loadedFrom = fileName;
				if (File.Exists(fileName))
					foreach (string line in File.ReadAllLines(fileName)) {
						int eq = line.IndexOf('=');
						if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
					}
			}
			return values;
		}

		static string Get(string key) { string v; return Values().TryGetValue(key, out v) ? v : null; }
		public static int GetInt(string key, int defaultValue) { string v = Get(key); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static float GetFloat(string key, float defaultValue) { string v = Get(key); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
		public static bool GetBool(string key, bool defaultValue) { string v = Get(key); return v == null ? defaultValue : bool.Parse(v); }
		public static void SetInt(string key, int value) { Values()[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Values()[key] = value.ToString("R", CultureInfo.InvariantCulture); }
		public static void SetBool(string key, bool value) { Values()[key] = value.ToString(); }
		public static void DeleteAll() { Values().Clear(); }

		/// <summary>Writes the values to the file.</summary>
		public static void Flush() {
			var lines = new List<string>();
			foreach (var kv in Values()) lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(fileName, lines);
		}
	}
}
