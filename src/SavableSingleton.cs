using UnityEngine;
using Sabresaurus.PlayerPrefsExtensions;
using LitJson;

/// <summary>
/// Singleton that can be automatically saved and loaded
/// Inherit this class when you've a data object that needs to save/sync with remote.
/// This class ensures only instance of the save data is created and used everywhere in a scene
/// </summary>
public abstract class SavableSingleton<T> where T : SavableSingleton<T>, new()
{
    private static T instance = null;
    protected SavableSingleton()  {}

	public static T Instance
    {
        get
        {
            // Loaded lazily on first access. The save key is the full type name, so renaming T or
            // moving it to another namespace leaves existing saves unread.
            if (instance == null) 
            {
                Setup();

	            // Load from encrypted player prefs
	            string data = PlayerPrefsUtility.GetEncryptedString(GetSaveKey(), string.Empty);
	            // An empty or missing save yields a fresh T from its parameterless constructor.
	            if(data.Length > 0){
	                instance = JsonMapper.ToObject<T>(data);
	            } else {
	                instance = new T();
                }
            }
	
            // Make sure it has been initialize
            instance.AfterLoad();
			
            return instance;
        }
    }

    /// <summary>
    /// When instance loaded from save, this function will be called
    /// to allow instance to plan his/her lifecycle
    /// </summary>
    public virtual void AfterLoad()
    {}

    /// <summary>
    /// When instance saving before that, this function will be called
    /// to allow some last minute changes to the instance.
    /// This is not a necessary callback function if you want to save your instance
    /// by calling instance.Save()
    /// </summary>
    public virtual void BeforeSave()
    {}

	/// <summary>
	/// Saves this instance.
	/// </summary>
	public void Save()
    {
        BeforeSave();
        PlayerPrefsUtility.SetEncryptedString(GetSaveKey(), JsonMapper.ToJson(this));
        PlayerPrefs.Save();
	}

    public void Reset(bool deleteKey = true)
    {
        if(deleteKey) {
            string encKey = SimpleEncryption.EncryptString(GetSaveKey());
            PlayerPrefs.DeleteKey("ENC-" + encKey);
        }
        // Clearing the cached instance makes the next Instance access reload from prefs, or start
        // fresh if the key was deleted.
        instance = null;
    }

	private static string GetSaveKey()
	{
		System.Type type = typeof(T);
		return type.FullName;
	}

    private static void Setup()
    {
        JsonMapper.RegisterExporter<float>((obj, writer) => writer.Write(System.Convert.ToDouble(obj)));
        JsonMapper.RegisterExporter<decimal>((obj, writer) => writer.Write(System.Convert.ToString(obj)));
        JsonMapper.RegisterImporter<double, float>(input => System.Convert.ToSingle(input));
        JsonMapper.RegisterImporter<int, long>(input => System.Convert.ToInt64(input));
        JsonMapper.RegisterImporter<string, decimal>(input => System.Convert.ToDecimal(input));
    }

}
