// Stands in for SmartLocalization's LanguageManager: texts from a key=value language file in Resources.
using System.Collections.Generic;
using UnityEngine;

namespace SmartLocalization
{
	public class LanguageManager : MonoBehaviour
	{
		public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

		// The language file is the text asset at Resources path "Localization/Language.<code>".
		public const string LanguageFilePath = "Localization/Language.";
		public const string DefaultLanguage = "en";

		static LanguageManager instance;

		public event ChangeLanguageEventHandler OnChangeLanguage;
		Dictionary<string, string> texts = new Dictionary<string, string>();

		public string CurrentlyLoadedLanguage { get; private set; }

		public static LanguageManager Instance
		{
			get
			{
				if (instance == null) instance = new GameObject("LanguageManager").AddComponent<LanguageManager>();
				return instance;
			}
		}

		void Awake()
		{
			if (instance != null && instance != this) { Destroy(gameObject); return; }
			instance = this;
			DontDestroyOnLoad(gameObject);
			// Only the default language is ever loaded and OnChangeLanguage is never raised,
			// whereas SmartLocalization can switch language at run time through ChangeLanguage.
			Load(DefaultLanguage);
		}

		void Load(string languageCode)
		{
			CurrentlyLoadedLanguage = languageCode;
			texts.Clear();
			TextAsset file = Resources.Load<TextAsset>(LanguageFilePath + languageCode);
			if (file == null)
			{
				Debug.LogError("LanguageManager: no language file " + LanguageFilePath + languageCode);
				return;
			}
			foreach (string raw in file.text.Split('\n'))
			{
				string line = raw.TrimEnd('\r');
				int eq = line.IndexOf('=');
				if (eq > 0 && !line.StartsWith("#")) texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
			}
		}

		public string GetTextValue(string key)
		{
			string value;
			if (key != null && texts.TryGetValue(key, out value)) return value;
			Debug.LogError("LanguageManager: invalid key " + key + " for language " + CurrentlyLoadedLanguage);
			return null;
		}
	}
}
