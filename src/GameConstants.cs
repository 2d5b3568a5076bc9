using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Settings and values shared by the screens.
/// </summary>
public static class GameConstants
{
    /// <summary>
    /// Where the asset bundles are read from: the setting ASSET_BUNDLE_URL, a folder of this
    /// machine (default: AssetBundles/ beside the program).
    /// </summary>
    public static string ASSET_BUNDLE_URL
    {
        get
        {
            string url = Environment.GetEnvironmentVariable("ASSET_BUNDLE_URL");
            return string.IsNullOrEmpty(url) ? Path.Combine(AppContext.BaseDirectory, "AssetBundles") : url;
        }
    }

    public static SystemLanguage SYSTEM_LANGUAGE
    {
        get { return Application.systemLanguage; }
    }

    /// <summary>
    /// "ja" for Japanese; every other language reads the English texts.
    /// </summary>
    public static string GetSystemLanguageKey()
    {
        return SYSTEM_LANGUAGE == SystemLanguage.Japanese ? "ja" : "en";
    }
}
