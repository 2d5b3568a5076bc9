/*
 * Holds the master list of book monsters. The list is read from an encrypted Resources text asset,
 * decrypted by SimpleEncryption and deserialized by LitJson into BookMonster objects keyed by id.
 * The static instance is built when the class is first used, and its constructor loads the data at
 * once, so later Init calls do nothing. Lookups, random egg selection and asset-bundle name lists
 * all read that one dictionary.
 */
using UnityEngine;
using Sabresaurus.PlayerPrefsExtensions;
using LitJson;
using System.Collections.Generic;

/// <summary>
/// LitJson fills these public fields by matching JSON property names.
/// </summary>
public class BookMonster
{
    public int id;
    public string name;
    public string nameImage;
    public string desc;
    public string image;
    public string imageLarge;
    public int min;
    public int max;
	public double ratio;
}

/// <summary>
/// Book monster manager.
/// </summary>
public class BookMonsterManager
{
    private Dictionary<int,BookMonster> bookMonsters;

	private BookMonsterManager() {
        Init();
	}

	public static BookMonsterManager GetInstance() {
		return instance;
	}
	/// <summary>
	/// Built by the static initializer through the private constructor, so the master data loads on
	/// first access to the class.
	/// </summary>
	private static BookMonsterManager instance = new BookMonsterManager();

    public void Init() {
        if (bookMonsters == null) {
            bookMonsters = new Dictionary<int,BookMonster>();
            var bookMonstersTextAsset = Resources.Load ("MasterData/book_monsters") as TextAsset;
            var encryptedText = bookMonstersTextAsset.text;
            var jsonText = SimpleEncryption.DecryptString (encryptedText);
            ConvertBookMonsters (jsonText);            
        }
    }

    private void ConvertBookMonsters(string jsonText) {
        var monsters = JsonMapper.ToObject<List<BookMonster>>(jsonText);

        foreach (var monster in monsters) {
            // A duplicate id in the master data makes Add throw ArgumentException.
            bookMonsters.Add (monster.id, monster);
        }
    }

    public BookMonster GetBookMonster(int bookMonsterId) {
        return bookMonsters[bookMonsterId];
    }

    public Dictionary<int,BookMonster> GetBookMonsters() {
        return bookMonsters;
    }

    public BookMonster GetEgg(int infiniteStageFloor) {
        // Unity's integer Random.Range excludes the upper bound, so ids are 1 to 30 inclusive.
        int monsterId = UnityEngine.Random.Range(1, 31);
        return GetBookMonster(monsterId);
    }

    /// <summary>
    /// Adds three names per id, in the order nameImage, image, imageLarge; two ids give six
    /// entries.
    /// </summary>
    public string[] GetAssetBundleResourceNamesByMonsterIds(int[] monsterIds) {
        var assetBundleResourceNames = new List<string>();
        foreach (var id in monsterIds) {
            var bookMonster = bookMonsters[id];
            assetBundleResourceNames.Add(bookMonster.nameImage);
            assetBundleResourceNames.Add (bookMonster.image);
            assetBundleResourceNames.Add (bookMonster.imageLarge);
        }
        return assetBundleResourceNames.ToArray();
    }
}
