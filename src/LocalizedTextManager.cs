/*
 * Loads the UI text and font for each TextKey from Unity Resources, per language, and caches them
 * by language key. Callers get the singleton from GetInstance, then ask for a key's TextData or
 * for the font. Both calls get the current language from GameConstants.GetSystemLanguageKey. The
 * first request for a language parses Text/<lang>/Text as JSON and loads Text/<lang>/Font; later
 * requests reuse the cached LocalizedData.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
using LitJson;
using UnityEngine;

public class LocalizedTextManager
{
	private const string RESOURCES_TEXT_PATH = "Text";
	private const float DEFAULT_LINE_SPACE = 1.0f;
	private const HorizontalWrapMode DEFAULT_HORIZONTAL_WRAP_MODE = HorizontalWrapMode.Overflow;

	private static LocalizedTextManager instance = null;

	/// <summary>
	/// Cache keyed by language string. An entry is added only after every TextKey of that language
	/// has parsed, so a load that throws leaves no partial entry.
	/// </summary>
	private Dictionary<string, LocalizedData> localizedTextDataDictionary = new Dictionary<string, LocalizedData>();

	public class LocalizedData
	{
		/// <summary>
		/// Null when Text/&lt;lang&gt;/Font is missing or is not a Font, because it is loaded with
		/// an as-cast.
		/// </summary>
		public Font font;
		public Dictionary<TextKey, TextData> textDataDictionary = new Dictionary<TextKey, TextData>();

		public TextData GetTextData(TextKey key)
		{
			return textDataDictionary[key];
		}
	}

	public class TextData
	{
		public string text;
		public int size;
		public float lineSpace;
		public HorizontalWrapMode horizontalWrapMode;
	}

	/// <summary>
	/// Each member's name is the top-level JSON key read for it, so adding or renaming a member
	/// needs a matching entry in every language file.
	/// </summary>
	public enum TextKey
	{
		Title,
		Notification,
		DailyRewardPopup_Text1,
		DailyRewardPopup_Text2,
		MovieRewardPopup_Text1,
		MovieRewardPopup_Text2,
		MovieRewardPopup_Text3,
		NoLifePopup_Text1,
		NoLifePopup_Text2,
		NoLifePopup_Text3,
		NoLifePopup_Text4,
		MenuPopup_Text1,
		MenuPopup_Text2,
		MenuPopup_Text3,
		MenuBookPopup_Text1,
		QuitPopup_Text1,
		AppNewVersion_Text1,
		AppNewVersion_Text2,
		AppNewVersion_Text3,
		ShopPopup_Text1,
		ShopPopup_Text2,
		ShopPopup_Text3,
		ShopPopup_Text4,
	}

	public static LocalizedTextManager GetInstance()
	{
		if (instance == null)
		{
			instance = new LocalizedTextManager();
		}
		return instance;
	}

	public TextData GetTextData(TextKey key)
	{
		LocalizedData localizedData = GetLocalizedData();
		return localizedData.textDataDictionary[key];
	}

	public Font GetFont()
	{
		LocalizedData localizedData = GetLocalizedData();
		return localizedData.font;
	}

	public LocalizedData GetLocalizedData(string lang)
	{
		LocalizedData localizedData = null;

		if (localizedTextDataDictionary.ContainsKey(lang))
		{
			localizedData = localizedTextDataDictionary[lang];
		}
		else
		{
			localizedData = InitLocalizedData(lang);
		}

		return localizedData;
	}

	public LocalizedData GetLocalizedData()
	{
		string lang = GameConstants.GetSystemLanguageKey();
		return GetLocalizedData(lang);
	}

	private LocalizedData InitLocalizedData(string lang)
	{
		JsonMapper.RegisterExporter((float obj, JsonWriter writer) => writer.Write(Convert.ToDouble(obj)));
		JsonMapper.RegisterExporter((decimal obj, JsonWriter writer) => writer.Write(Convert.ToString(obj)));
		JsonMapper.RegisterImporter((double input) => Convert.ToSingle(input));
		JsonMapper.RegisterImporter((int input) => Convert.ToInt64(input));
		JsonMapper.RegisterImporter((string input) => Convert.ToDecimal(input));

		LocalizedData localizedData = new LocalizedData();

		localizedData.font = Resources.Load(RESOURCES_TEXT_PATH + "/" + lang + "/" + "Font") as Font;

		// The JSON must hold an object with Text and Size for every TextKey. A missing asset or
		// key throws here or in the loop, and nothing is cached.
		TextAsset textAsset = Resources.Load(RESOURCES_TEXT_PATH + "/" + lang + "/" + "Text") as TextAsset;

		JsonData jsonData = JsonMapper.ToObject(textAsset.text);

		foreach (TextKey textKey in Enum.GetValues(typeof(TextKey)))
		{
			TextData textData = new TextData();

			textData.text = (string)jsonData[textKey.ToString()]["Text"];
			textData.size = (int)jsonData[textKey.ToString()]["Size"];

			if (jsonData[textKey.ToString()].Keys.Contains("LineSpace"))
			{
				// LineSpace is stored as a JSON string and parsed with the invariant culture, so
				// "1.5" gives 1.5f even where the locale writes a comma decimal.
				textData.lineSpace = float.Parse((string)jsonData[textKey.ToString()]["LineSpace"], CultureInfo.InvariantCulture.NumberFormat);
			}
			else
			{
				textData.lineSpace = DEFAULT_LINE_SPACE;
			}


			if (jsonData[textKey.ToString()].Keys.Contains("HorizontalWrap"))
			{
				string mode = (string)jsonData[textKey.ToString()]["HorizontalWrap"];
				// Only the exact value "Wrap" turns wrapping on. Any other string, such as "wrap",
				// gives Overflow.
				if (mode == "Wrap")
				{
					textData.horizontalWrapMode = HorizontalWrapMode.Wrap;
				}
				else
				{
					textData.horizontalWrapMode = HorizontalWrapMode.Overflow;
				}
			}
			else
			{
				textData.horizontalWrapMode = DEFAULT_HORIZONTAL_WRAP_MODE;
			}

			localizedData.textDataDictionary.Add(textKey, textData);
		}

		localizedTextDataDictionary.Add(lang, localizedData);

		return localizedData;
	}
}
