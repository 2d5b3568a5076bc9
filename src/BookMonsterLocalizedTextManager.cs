/*
 * Loads the monster book text and font for each language from Resources and caches them by
 * language key. GetTextData and GetFont use the system language key from GameConstants. The first
 * request for a language parses Text/<lang>/BookMonsterText into TextData entries keyed by monster
 * id string; later requests are served from the cache. The singleton is created lazily on first
 * GetInstance.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.Globalization;

public class BookMonsterLocalizedTextManager
{
    //定数文字列
    private const string RESOURCES_TEXT_PATH = "Text";
    private const float DEFAULT_LINE_SPACE = 1.0f;
    private const HorizontalWrapMode DEFAULT_HORIZONTAL_WRAP_MODE = HorizontalWrapMode.Overflow;

    //宣言
    private static BookMonsterLocalizedTextManager instance;
    /// <summary>
    /// Holds one entry per language, added only after that language has been fully parsed.
    /// </summary>
    private Dictionary<string, BookMonsterLocalizedData> localizedTextDataDictionary = new Dictionary<string, BookMonsterLocalizedData>();

    public class BookMonsterLocalizedData
    {
        public Font font;
        public Dictionary<string, TextData> textDataDictionary = new Dictionary<string, TextData>();
        /// <summary>
        /// The indexer throws KeyNotFoundException for an id that has no text entry.
        /// </summary>
        public TextData GetTextData(string monsterId) { return textDataDictionary[monsterId]; }
    }

    public class TextData
    {
        public string text;
        public int size;
        public float lineSpace;
        public HorizontalWrapMode horizontalWrapMode;
    }


    public static BookMonsterLocalizedTextManager GetInstance()
    {
        if (instance == null)
        {
            instance = new BookMonsterLocalizedTextManager();
        }
        return instance;
    }


    public TextData GetTextData(string monsterId)
    {
        BookMonsterLocalizedData localizedData = GetLocalizedData();
        return localizedData.textDataDictionary[monsterId];
    }

    public Font GetFont()
    {
        BookMonsterLocalizedData localizedData = GetLocalizedData();
        return localizedData.font;
    }

    public BookMonsterLocalizedData GetLocalizedData(string lang)
    {
        BookMonsterLocalizedData localizedData = null;
        // On a cache miss, InitLocalizedData both builds the data and stores it in the cache.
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
        

    public BookMonsterLocalizedData GetLocalizedData()
    {
        string lang = GameConstants.GetSystemLanguageKey();
        return GetLocalizedData(lang);
    }


    /// <summary>
    /// 言語地域ごとのテキストデータを初期化
    /// </summary>
    /// <param name="lang">Lang.</param>
    private BookMonsterLocalizedData InitLocalizedData(string lang)
    {
        //エクスポラメソッド登録
        JsonMapper.RegisterExporter<float>(delegate(float obj, JsonWriter writer)
          {
              writer.Write(System.Convert.ToDouble(obj));       //floatをdoubleに変換して値書き込み
          });

        JsonMapper.RegisterExporter<decimal>(delegate(decimal obj, JsonWriter writer)
          {
              writer.Write(System.Convert.ToString(obj));       //decimalをstringに変換して値書き込み
          });


        //インポータメソッド登録
        JsonMapper.RegisterImporter<double, float>(delegate(double input)
          {
              return System.Convert.ToSingle(input);            //doubleをfloatに変換して値書き込み
          });

        // Lets JSON integers fill long fields during typed deserialization.
        JsonMapper.RegisterImporter<int, long>(delegate(int input)
          {
              return System.Convert.ToInt64(input);             //intをlongに変換して値書き込み
          });

        JsonMapper.RegisterImporter<string, decimal>(delegate(string input)
          {
              return System.Convert.ToDecimal(input);           //stringをdecimalに変換して値書き込み
          });

        BookMonsterLocalizedData localizedData = new BookMonsterLocalizedData();

        //フォント
        localizedData.font = (Font)Resources.Load(RESOURCES_TEXT_PATH + "/" + lang + "/Font");

        //テキストデータ
        TextAsset textAsset = (TextAsset)Resources.Load(RESOURCES_TEXT_PATH + "/" + lang + "/BookMonsterText");
        // If the text asset is missing, textAsset is null and this line throws before anything is
        // cached.
        JsonData json = JsonMapper.ToObject(textAsset.text);
        foreach (string key in json.Keys)
        {
            TextData textData = new TextData();
            textData.text = (string)json[key]["Text"];
            // The cast expects Size to be a JSON integer; a string or float value makes the cast
            // throw.
            textData.size = (int)json[key]["Size"];
            if (json[key].Keys.Contains("LineSpace"))
            {
                // LineSpace is stored as a JSON string and parsed with the invariant culture, so
                // "1.5" means 1.5 even on locales that use a comma decimal separator.
                textData.lineSpace = float.Parse((string)json[key]["LineSpace"], CultureInfo.InvariantCulture.NumberFormat);
            } else {
                textData.lineSpace = DEFAULT_LINE_SPACE;
            }
            if (json[key].Keys.Contains("HorizontalWrap"))
            {
                string horizontalWrap = (string)json[key]["HorizontalWrap"];
                // Only the exact string "Wrap" selects wrapping; any other value, such as "wrap",
                // falls back to Overflow.
                if(horizontalWrap == "Wrap") {
                    textData.horizontalWrapMode = HorizontalWrapMode.Wrap;
                } else {
                    textData.horizontalWrapMode = HorizontalWrapMode.Overflow;
                }
            } else {
                textData.horizontalWrapMode = DEFAULT_HORIZONTAL_WRAP_MODE;
            }
            localizedData.textDataDictionary.Add(key, textData);
        }

        // The cache entry is added only after every key parses, so a failure leaves the language
        // uncached and it is tried again on the next call.
        localizedTextDataDictionary.Add(lang, localizedData);

        return localizedData;
    }
}
