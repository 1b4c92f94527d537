// Stand-in for NGUI's Localization: reads the language file src/Resources/<language>.txt (copied next to the game as
// Resources/<language>.txt) in NGUI's "key = value" lines; a missing key reads as itself. The language defaults to
// English and is kept in PlayerPrefs ("Language"), as NGUI keeps it; changing it reloads.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization mInstance;
	Dictionary<string, string> mDictionary = new Dictionary<string, string>();
	string mLanguage;

	public static Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = (Localization)FindObjectOfType(typeof(Localization));
				if (mInstance == null)
				{
					GameObject go = new GameObject("_Localization");
					DontDestroyOnLoad(go);
					mInstance = go.AddComponent<Localization>();
				}
			}
			if (mInstance.mLanguage == null)
			{
				mInstance.Load(PlayerPrefs.GetString("Language"));
			}
			return mInstance;
		}
	}

	public string currentLanguage
	{
		get { return mLanguage; }
		set
		{
			if (value != mLanguage)
			{
				Load(value);
			}
		}
	}

	public static string Localize(string key)
	{
		string value;
		return instance.mDictionary.TryGetValue(key, out value) ? value : key;
	}

	void Load(string language)
	{
		mLanguage = string.IsNullOrEmpty(language) ? "English" : language;
		PlayerPrefs.SetString("Language", mLanguage);
		mDictionary.Clear();
		string path = Path.Combine(AppContext.BaseDirectory, "Resources", mLanguage + ".txt");
		if (!File.Exists(path))
		{
			return;
		}
		foreach (string line in File.ReadAllLines(path))
		{
			int equals = line.IndexOf('=');
			if (equals > 0 && !line.StartsWith("//"))
			{
				mDictionary[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim().Replace("\\n", "\n");
			}
		}
	}
}
