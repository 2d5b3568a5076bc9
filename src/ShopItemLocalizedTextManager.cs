/*
 * Loads per-language shop item text and the language font from Unity Resources, and caches them by
 * language key. Unlike the TextKey-based manager, entries are keyed by whatever string ids the
 * Text/<lang>/ShopItemText JSON contains, so callers pass item ids to GetTextData. The language
 * comes from GameConstants.GetSystemLanguageKey, and each language is loaded on its first request.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
using LitJson;
using UnityEngine;

public class ShopItemLocalizedTextManager
{
    private const string RESOURCES_TEXT_PATH = "Text";
    private const float DEFAULT_LINE_SPACE = 1.0f;
    private const HorizontalWrapMode DEFAULT_HORIZONTAL_WRAP_MODE = HorizontalWrapMode.Overflow;

    private static ShopItemLocalizedTextManager instance = null;

    /// <summary>
    /// Per-language cache, filled only once a whole file has parsed without error.
    /// </summary>
    private Dictionary<string, LocalizedData> localizedTextDataDictionary = new Dictionary<string, LocalizedData>();

    public class LocalizedData
    {
        public Font font;
        /// <summary>
        /// Holds exactly the ids found in the JSON. Asking for an id the file lacks throws
        /// KeyNotFoundException.
        /// </summary>
        public Dictionary<string, TextData> textDataDictionary = new Dictionary<string, TextData>();

        public TextData GetTextData(string id)
        {
            return textDataDictionary[id];
        }
    }

    public class TextData
    {
        public string text;
        public int size;
        public float lineSpace;
        public HorizontalWrapMode horizontalWrapMode;
    }

    public static ShopItemLocalizedTextManager GetInstance()
    {
        if (instance == null)
        {
            instance = new ShopItemLocalizedTextManager();
        }
        return instance;
    }

    /// <summary>
    /// Reads the current language on every call, so after a language change the new language's file
    /// is loaded and cached on its first request.
    /// </summary>
    public TextData GetTextData(string id)
    {
        LocalizedData localizedData = GetLocalizedData();
        return localizedData.textDataDictionary[id];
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

        // Same font path as the TextKey-based manager, so shop text uses the language's main font.
        // Null if the font is absent.
        localizedData.font = Resources.Load(RESOURCES_TEXT_PATH + "/" + lang + "/" + "Font") as Font;


        TextAsset textAsset = Resources.Load(RESOURCES_TEXT_PATH + "/" + lang + "/" + "ShopItemText") as TextAsset;

        JsonData jsonData = JsonMapper.ToObject(textAsset.text);

        // Every top-level key becomes an entry. Each must be an object with Text and Size, or the
        // cast throws and the language is not cached.
        foreach (String key in jsonData.Keys)
        {
            TextData textData = new TextData();

            textData.text = (string)jsonData[key]["Text"];
            textData.size = (int)jsonData[key]["Size"];

            if (jsonData[key].Keys.Contains("LineSpace"))
            {
                // LineSpace is a string parsed with the invariant culture, so "0.8" becomes 0.8f
                // whatever the device locale.
                textData.lineSpace = float.Parse((string)jsonData[key]["LineSpace"], CultureInfo.InvariantCulture.NumberFormat);
            }
            else
            {
                textData.lineSpace = DEFAULT_LINE_SPACE;
            }


            // A missing HorizontalWrap means Overflow. When it is present, only "Wrap" turns
            // wrapping on, and any other value also gives Overflow.
            if (jsonData[key].Keys.Contains("HorizontalWrap"))
            {
                string mode = (string)jsonData[key]["HorizontalWrap"];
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

            localizedData.textDataDictionary.Add(key, textData);
        }

        localizedTextDataDictionary.Add(lang, localizedData);

        return localizedData;
    }
}
