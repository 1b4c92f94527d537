// Stand-in for UnityEngine.PlayerPrefs: ints and strings kept in a JSON file, read when first needed and written on every
// change, so progress outlives a run. The file is $BROADSWORD_PREFS, else ~/.broadsword/playerprefs.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Values loads the dictionary lazily from the file that File names, and reads it again when
	/// that path changes or after Unload. Each setter edits the dictionary and then calls Save,
	/// which rewrites the whole file as indented JSON. On reading, JSON numbers come back as ints
	/// and other values as strings.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_values;
		static string s_file;

		static string File
		{
			get
			{
				string file = Environment.GetEnvironmentVariable("BROADSWORD_PREFS");
				return string.IsNullOrEmpty(file)
					? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".broadsword", "playerprefs.json") : file;
			}
		}

		// Read again when the file setting changed (tests point each at a file of its own).
		static Dictionary<string, object> Values
		{
			get
			{
				string file = File;
				if (s_values == null || file != s_file)
				{
					s_file = file;
					s_values = new Dictionary<string, object>();
					if (System.IO.File.Exists(file))
					{
						using (JsonDocument json = JsonDocument.Parse(System.IO.File.ReadAllText(file)))
						{
							foreach (JsonProperty entry in json.RootElement.EnumerateObject())
							{
								s_values[entry.Name] = entry.Value.ValueKind == JsonValueKind.Number ? (object)entry.Value.GetInt32() : entry.Value.GetString();
							}
						}
					}
				}
				return s_values;
			}
		}

		internal static void Unload()
		{
			s_values = null;
		}

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static string GetString(string key) { return GetString(key, ""); }

		public static string GetString(string key, string defaultValue)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		static void Set(string key, object value)
		{
			Values[key] = value;
			Save();
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
			Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		public static void Save()
		{
			Dictionary<string, object> values = Values;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(s_file)));
			System.IO.File.WriteAllText(s_file, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
		}
	}
}
