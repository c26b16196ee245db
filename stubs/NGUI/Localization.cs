// Part of a plain stand-in for NGUI (Tasharen's UI library, 2.x as the game uses it), written for this build:
// Localization (a "key = value" language text, from its languages list or Resources.Load(<language>) as a
// TextAsset, kept in a dictionary; Get returns the key when there is no entry) and UILocalize. With the game's
// local addition LookingForUnlocalisedText.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class Localization : MonoBehaviour
{
	static Localization mInstance;

	/// <summary>The one Localization: found in the scene, or made on an object kept across loads.</summary>
	public static Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = Object.FindObjectOfType(typeof(Localization)) as Localization;
				if (mInstance == null)
				{
					GameObject go = new GameObject("_Localization");
					DontDestroyOnLoad(go);
					mInstance = go.AddComponent<Localization>();
				}
			}
			return mInstance;
		}
	}

	public string startingLanguage = "English";
	public TextAsset[] languages;
	/// <summary>The game's addition (a debug switch): found texts come back with a '+' appended.</summary>
	public bool LookingForUnlocalisedText = false;

	readonly Dictionary<string, string> mDictionary = new Dictionary<string, string>();
	string mLanguage;

	/// <summary>Setting it loads that language (from languages, else Resources.Load) and remembers it in
	/// PlayerPrefs "Language"; a language that can't be found empties the dictionary.</summary>
	public string currentLanguage
	{
		get { return mLanguage; }
		set
		{
			if (mLanguage == value) return;
			startingLanguage = value;
			if (!string.IsNullOrEmpty(value))
			{
				if (languages != null)
					foreach (TextAsset asset in languages)
						if (asset != null && asset.name == value) { Load(asset); return; }
				TextAsset txt = Resources.Load(value, typeof(TextAsset)) as TextAsset;
				if (txt != null) { Load(txt); return; }
			}
			mDictionary.Clear();
			PlayerPrefs.DeleteKey("Language");
		}
	}

	void Awake()
	{
		if (mInstance == null)
		{
			mInstance = this;
			DontDestroyOnLoad(gameObject);
			currentLanguage = PlayerPrefs.GetString("Language", startingLanguage);
			if (string.IsNullOrEmpty(mLanguage) && languages != null && languages.Length > 0 && languages[0] != null)
				currentLanguage = languages[0].name;
		}
		else if (mInstance != this) Destroy(gameObject);
	}

	void OnEnable() { if (mInstance == null) mInstance = this; }
	void OnDestroy() { if (mInstance == this) mInstance = null; }

	/// <summary>Loads the "key = value" lines of the asset (lines starting "//" skipped, "\n" in a value
	/// a line break) as the current language, and tells every UI root (OnLocalize).</summary>
	public void Load(TextAsset asset)
	{
		mLanguage = asset.name;
		PlayerPrefs.SetString("Language", mLanguage);
		Set(mLanguage, Parse(asset.text));
	}

	/// <summary>Makes the dictionary the current language's (NGUI 3's way to fill it from code).</summary>
	public void Set(string languageName, Dictionary<string, string> dictionary)
	{
		mLanguage = languageName;
		mDictionary.Clear();
		if (dictionary != null) foreach (KeyValuePair<string, string> kv in dictionary) mDictionary[kv.Key] = kv.Value;
		UIRoot.Broadcast("OnLocalize", this);
	}

	static Dictionary<string, string> Parse(string text)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		if (string.IsNullOrEmpty(text)) return dict;
		foreach (string raw in text.Split('\n'))
		{
			string line = raw.TrimEnd('\r');
			if (line.StartsWith("//", StringComparison.Ordinal)) continue;
			string[] split = line.Split(new[] { '=' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (split.Length == 2) dict[split[0].Trim()] = split[1].Trim().Replace("\\n", "\n");
		}
		return dict;
	}

	/// <summary>The text for the key ("key Mobile" first, as on a phone), or the key itself.</summary>
	public string Get(string key)
	{
		string val;
		if (mDictionary.TryGetValue(key + " Mobile", out val) || mDictionary.TryGetValue(key, out val))
			return LookingForUnlocalisedText ? val + "+" : val;
		return key;
	}
}

/// <summary>Sets the UILabel's text (or the UISprite's sprite name) on its object from the key, at Start, on
/// enable, and when the language changes. An empty key takes the label's text as the key.</summary>
public class UILocalize : MonoBehaviour
{
	public string key;

	string mLanguage;
	bool mStarted = false;

	void OnLocalize(Localization loc) { if (mLanguage != loc.currentLanguage) Localize(); }
	void OnEnable() { if (mStarted && Localization.instance != null) Localize(); }
	void Start() { mStarted = true; if (Localization.instance != null) Localize(); }

	public void Localize()
	{
		Localization loc = Localization.instance;
		UIWidget w = GetComponent<UIWidget>();
		UILabel lbl = w as UILabel;
		UISprite sp = w as UISprite;
		if (string.IsNullOrEmpty(mLanguage) && string.IsNullOrEmpty(key) && lbl != null) key = lbl.text;
		string val = string.IsNullOrEmpty(key) ? "" : loc.Get(key);
		if (lbl != null) lbl.text = val;
		else if (sp != null) { sp.spriteName = val; sp.MakePixelPerfect(); }
		mLanguage = loc.currentLanguage;
	}
}
