// Stand-in for the Unity engine: PlayerPrefs keeps its keys in memory; Save writes them to a file
// in the program's output folder, read back at the next start.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static readonly string s_File = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		private static readonly Dictionary<string, object> s_Values = Load();

		public static bool HasKey(string key)
		{
			return s_Values.ContainsKey(key);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return s_Values.TryGetValue(key, out object value) && value is int stored ? stored : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return s_Values.TryGetValue(key, out object value) && value is float stored ? stored : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			s_Values[key] = value;
		}

		public static void SetFloat(string key, float value)
		{
			s_Values[key] = value;
		}

		public static void DeleteAll()
		{
			s_Values.Clear();
		}

		/// <summary>
		/// One line a key: name, int or float, value.
		/// </summary>
		public static void Save()
		{
			File.WriteAllLines(s_File, s_Values.Select(pair => pair.Key + "\t" + (pair.Value is int ? "int" : "float") + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture)));
		}

		private static Dictionary<string, object> Load()
		{
			Dictionary<string, object> values = new Dictionary<string, object>();
			if (File.Exists(s_File))
			{
				foreach (string[] fields in File.ReadAllLines(s_File).Select(line => line.Split('\t')))
				{
					values[fields[0]] = fields[1] == "int" ? (object)int.Parse(fields[2], CultureInfo.InvariantCulture) : float.Parse(fields[2], CultureInfo.InvariantCulture);
				}
			}
			return values;
		}
	}
}
