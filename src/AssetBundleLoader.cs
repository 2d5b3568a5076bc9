/*
 * Preloads named assets from AssetBundles into a name-keyed cache, in four groups, and lets other
 * components wait until a group is ready. One instance survives scene loads. LoadAsset runs
 * Initialize once, then starts one group coroutine per requested type without waiting for it. Each
 * group coroutine loads its fixed list of names one at a time through the LoadObject coroutine and
 * sets that group's flag in loadedAssets only after the last name, so WhenLoaded callers resume
 * once the whole group has been tried. Lookups by name then go through LoadObject(string) and
 * LoadSprite.
 */
using UnityEngine;
using System.Collections;
using AssetBundles;
using System.Collections.Generic;
using System;
using Object = UnityEngine.Object;

public class AssetBundleLoader : MonoBehaviour
{
    /// <summary>
    /// Each value must have an entry in loadedAssets, because every lookup indexes that dictionary
    /// directly.
    /// </summary>
    public enum AssetType
    {
        Title,
        Map,
        Play,
        Book
    }

    /// <summary>
    /// Keyed by asset name alone, so the same name in two bundles or two groups shares one entry
    /// and the later load wins.
    /// </summary>
    Dictionary<string, Object> objectsInAssetBundle;
    /// <summary>
    /// Per-group readiness flag, set true only when the group's coroutine has gone through its
    /// whole name list, and set false by UnloadAsset.
    /// </summary>
    Dictionary<AssetType, bool> loadedAssets;

    /// <summary>
    /// Set once AssetBundleManager setup has run, so later Initialize calls return at once.
    /// </summary>
    bool IsInitialized;
    /// <summary>
    /// GetInstance returns null until the first Awake has run.
    /// </summary>
    static AssetBundleLoader instance;
    bool isLoaded;

    #region instance management    

    public static AssetBundleLoader GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        // A second copy destroys its own game object, so the first copy keeps its cache and flags.
        if (instance != null)
        {
            Destroy(gameObject); //여러 씬에서 사용되는 AssetBundle 매니저는 유니크해야합니다.
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            objectsInAssetBundle = new Dictionary<string, Object>();
            // Every group starts unloaded; a group missing here would make the indexers in
            // WhenLoaded and LoadAsset throw KeyNotFoundException.
            loadedAssets = new Dictionary<AssetType, bool>
            {
                { AssetType.Title, false},
                { AssetType.Map, false },
                { AssetType.Play, false },
                { AssetType.Book, false }
            };

        }
    }

    /// <summary>
    /// WaitWhile checks the group's flag once per frame and the action runs on the first frame the
    /// flag is true; if the group never loads, the action never runs.
    /// </summary>
    public IEnumerator WhenLoaded(AssetType assetType, Action action)
    {
        yield return new WaitWhile(() =>
        {
            return !loadedAssets[assetType];
        });

        action.Invoke();
    }

    /// <summary>
    /// Waits until every listed group is loaded; an empty array passes on the first check.
    /// </summary>
    public IEnumerator WhenLoaded(AssetType[] assetTypes, Action action)
    {
        yield return new WaitWhile(() =>
        {
            return !IsLoaded(assetTypes);
        });

        action.Invoke();
    }

    /// <summary>
    /// Returns false at the first unloaded group, and true for an empty array.
    /// </summary>
    bool IsLoaded(AssetType[] assetTypes)
    {
        foreach (var assetType in assetTypes)
        {
            if (!loadedAssets[assetType])
            {
                return false;
            }
        }

        return true;
    }

    #endregion

    /// <summary>
    /// A null request from the manager is not waited on, but the loader still counts as initialized
    /// afterwards.
    /// </summary>
    public IEnumerator Initialize()
    {
        if (IsInitialized)
        {
            yield break;
        }
        AssetBundleManager.SetSourceAssetBundleURL(GameConstants.ASSET_BUNDLE_URL);
        var request = AssetBundleManager.Initialize();
        if (request != null)
            yield return StartCoroutine(request);
        IsInitialized = true;
    }

    /// <summary>
    /// The name must already be cached, otherwise the dictionary indexer throws
    /// KeyNotFoundException.
    /// </summary>
    public Object LoadObject(string assetName)
    {
        return objectsInAssetBundle[assetName];
    }

    /// <summary>
    /// Because the group loader is started without being yielded to, this coroutine ends before
    /// loading does; callers wait for the group with WhenLoaded.
    /// </summary>
    public IEnumerator LoadAsset(AssetType type)
    {
        yield return StartCoroutine(Initialize());
        // Only a finished group is skipped, since its flag is set at the end of its loader.
        if (loadedAssets[type])
        {
            yield break;
        }
        switch (type)
        {
            case AssetType.Title:
                {
                    StartCoroutine(LoadTitleObjects());
                    break;
                }
            case AssetType.Map:
                {
                    StartCoroutine(LoadMapObjects());
                    break;
                }
            case AssetType.Play:
                {
                    StartCoroutine(LoadPlayObjects());
                    break;
                }
            case AssetType.Book:
                {
                    StartCoroutine(LoadBookObjects());
                    break;
                }
        }

    }

    /// <summary>
    /// Only the flag is cleared; cached objects stay in the dictionary, and the next load of this
    /// group overwrites them by name.
    /// </summary>
    public void UnloadAsset(AssetType type)
    {
        loadedAssets[type] = false;
    }

    /// <summary>
    /// Flags are not checked here, but each loader returns at once if its own flag is set. The
    /// loaders for different types run side by side, not one after another.
    /// </summary>
    public IEnumerator LoadAsset(AssetType[] assetTypes)
    {
        yield return StartCoroutine(Initialize());

        foreach (var assetType in assetTypes)
        {
            switch (assetType)
            {
                case AssetType.Title:
                    {
                        StartCoroutine(LoadTitleObjects());
                        break;
                    }
                case AssetType.Map:
                    {
                        StartCoroutine(LoadMapObjects());
                        break;
                    }
                case AssetType.Play:
                    {
                        StartCoroutine(LoadPlayObjects());
                        break;
                    }
                case AssetType.Book:
                    {
                        StartCoroutine(LoadBookObjects());
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Loads the play group from the "sandwich" and "localize" bundles, one asset at a time and in
    /// list order.
    /// </summary>
    public IEnumerator LoadPlayObjects()
    {
        if (loadedAssets[AssetType.Play])
        {
            yield break;
        }
        var monsterAssetNames = new string[] {
            "Empty",
            "Ground",
            "FallFace",
            "MonsterA1",
            "MonsterA2",
            "MonsterA3",
            "MonsterA4",
            "MonsterB1",
            "MonsterB2",
            "MonsterB3",
            "MonsterB4",
            "Obstacle01",
            "Obstacle02",
            "Obstacle03",
            "Obstacle04",
            "Obstacle05",
            "Obstacle06",
            "Obstacle07",
            "Obstacle08",
            "ItemEgg",
            "ItemHeart",
            "ItemHint",
            "ItemKey",
            "ItemRewind",
            "Obstacle09",
            "Obstacle10",
            "Obstacle11",
            "Obstacle12",
            "MonsterA1PieceItem",
            "MonsterA2PieceItem",
            "MonsterA3PieceItem",
            "MonsterA4PieceItem",
            "MonsterB1PieceItem",
            "MonsterB2PieceItem",
            "MonsterB3PieceItem",
            "MonsterB4PieceItem",
            "Stage_Bg_01",
            "Stage_Bg_02",
            "Stage_Bg_03",
            "Stage_Bg_04",
            "Stage_Bg_05",
            "Stage_Bg_06",
            "Stage_Bg_07",
            "Stage_Bg_08",
            "Infinite_Stage_Bg_01",
            "Infinite_Stage_Bg_02",
            "Infinite_Stage_Bg_03",
            "Infinite_Stage_Bg_04",
            "Infinite_Stage_Bg_05",
            "Infinite_Stage_Bg_06",
            "Infinite_Stage_Bg_07",
            "Infinite_Stage_Bg_08",
            "Infinite_Stage_Bg_09",
            "Infinite_Stage_Bg_10",
            "Infinite_Stage_Bg_11",
            "Infinite_Stage_Bg_12",
            "Infinite_Stage_Bg_13"
        };
        // Each yield waits for one asset before the next is requested; an asset that fails to load
        // is skipped and the loop goes on.
        foreach (var assetName in monsterAssetNames)
        {
            yield return StartCoroutine(LoadObject("sandwich", assetName));
        }

        var playAssetNames = new string[] {
            "ClearPanel",
            "FailPanel",
            "InfiniteStageClearPanel",
            "InifiniteStageFailPanel"
        };

        foreach (var assetName in playAssetNames)
        {
            yield return StartCoroutine(LoadObject("sandwich", assetName));
        }

        var popupAssetNames = new string[] {
            "MovieRewardPanel",
            "MenuPanel"
        };

        foreach (var assetName in popupAssetNames)
        {
            yield return StartCoroutine(LoadObject("sandwich", assetName));
        }

        var localizeAssetNames = new string[] {
            "Tutorial_01_Dither",
            "Tutorial_02_Dither",
            "Tutorial_03_Dither",
            "Tutorial_04_Dither",
            "Tutorial_05_Dither",
            "Tutorial_06_Dither",
            "Tutorial_07_Dither",
            "Tutorial_08_Dither",
            "Tutorial_09_Dither",
            "Tutorial_11_Dither",
            "Tutorial_12_Dither",
            "Tutorial_13_Dither"
        };

        foreach (var assetName in localizeAssetNames)
        {
            yield return StartCoroutine(LoadObject("localize", assetName));
        }

        // WhenLoaded(AssetType.Play) waits for this flag, which is set only after all four lists
        // are done.
        loadedAssets[AssetType.Play] = true;

    }

    /// <summary>
    /// Loads the title group: one name from "sandwich", then one from "localize".
    /// </summary>
    public IEnumerator LoadTitleObjects()
    {
        if (loadedAssets[AssetType.Title])
        {
            yield break;
        }

        var titleAssetNames = new string[] {
            "TitleImage"
        };

        foreach (var assetName in titleAssetNames)
        {
            yield return StartCoroutine(LoadObject("sandwich", assetName));
        }

        var localizeAssetNames = new string[] {
            "titleLogo"
        };
        foreach (var assetName in localizeAssetNames)
        {
            yield return StartCoroutine(LoadObject("localize", assetName));
        }

        loadedAssets[AssetType.Title] = true;

    }

    /// <summary>
    /// Loads the map group; the cloud names come last, so the flag waits for them too.
    /// </summary>
    public IEnumerator LoadMapObjects()
    {
        if (loadedAssets[AssetType.Map])
        {
            yield break;
        }

        var mapAssetNames = new string[]
        {
            "Map_Background_Section1",
            "Map_Background_Section2",
            "Map_Background_Section3",
            "Map_Background_Section4",
            "Map_Background_Section5",
            "Map_Background_Section6",
            "Map_Background_Section7",
            "Map_Background_Section8",
            "Map_Background_Section9",
            "Map_Background_Section10",
            "Map_Background_Section11",
            "Map_Background_Section12",
            "Map_Background_Section13",
        };

        foreach (var assetName in mapAssetNames)
        {
            yield return StartCoroutine(LoadObject("sandwich", assetName));
        }

        var stageButtonAssetNames = new string[]
        {
            "StageButtonA",
            "StageButtonB",
            "StageButtonC"
        };

        foreach (var assetName in stageButtonAssetNames)
        {
            yield return StartCoroutine(LoadObject("sandwich", assetName));
        }


        var popupAssetNames = new string[] {
            "NoLifePanel",
            "DailyRewardPanel",
            "QuitPanel",
            "AppNewVersionPanel"
        };

        foreach (var assetName in popupAssetNames)
        {
            yield return StartCoroutine(LoadObject("sandwich", assetName));
        }
        var localizeAssetNames = new string[] {
            "ClearImage",
            "InfiniteStageExplanation"
        };

        foreach (var assetName in localizeAssetNames)
        {
            yield return StartCoroutine(LoadObject("localize", assetName));
        }

        var cloudAssetNames = new string[] { "CloudA", "CloudB", "CloudC" };
        foreach (var assetName in cloudAssetNames)
        {
            yield return StartCoroutine(LoadObject("sandwich", assetName));
        }

        loadedAssets[AssetType.Map] = true;

    }

    /// <summary>
    /// Loads the book group from the "book" bundle: first the resource names for the monster ids
    /// held in the save data, then a fixed list.
    /// </summary>
    public IEnumerator LoadBookObjects()
    {
        if (loadedAssets[AssetType.Book])
        {
            yield break;
        }

        // Owned ids are read when the group loads, so a monster acquired after the flag is set is
        // only loaded after UnloadAsset clears the flag and the group is loaded again.
        var ownedMonsterIds = SavableSingleton<BookSaveData>.Instance.GetOwnedMonsterIds();
        var resourceNames = BookMonsterManager.GetInstance().GetAssetBundleResourceNamesByMonsterIds(ownedMonsterIds);
        foreach (var assetName in resourceNames)
        {
            yield return StartCoroutine(LoadObject("book", assetName));
        }

        var bookAssetNames = new string[] {
            "BookBackground",
            "EggSmall",
            "EggExplodeEffect",
            "EggTwinkleEffect",
            "EggOpenEffect",
            "EggTapEffect",
            "MenuBookPanel"
        };

        foreach (var assetName in bookAssetNames)
        {
            yield return StartCoroutine(LoadObject("book", assetName));
        }

        loadedAssets[AssetType.Book] = true;
    }
    /// <summary>
    /// Loads one asset and caches it under assetName; with no type given, any UnityEngine.Object is
    /// requested.
    /// </summary>
    public IEnumerator LoadObject(string assetBundleName, string assetName, Type type = null)
    {
        if (type == null)
        {
            type = typeof(UnityEngine.Object);
        }

        AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync(assetBundleName, assetName, type);
        // A null request or a null asset ends the coroutine without touching the cache, so the
        // name has no entry afterwards.
        if (request == null)
        {
            yield break;
        }
        yield return StartCoroutine(request);

        var asset = request.GetAsset<UnityEngine.Object>();
        if (asset == null)
        {
            yield break;
        }

        // Assigning through the indexer replaces an existing entry with the same name, where Add
        // would throw.
        objectsInAssetBundle[assetName] = asset;
    }

    /// <summary>
    /// A cached Sprite is returned as it is; any other object is cast to Texture2D and wrapped in a
    /// sprite that covers the whole texture, with a centred pivot and one pixel per unit.
    /// </summary>
    public Sprite LoadSprite(string imageAssetName)
    {
        Object imageObject = GetInstance().LoadObject(imageAssetName);

        Sprite sprite = null;
        if (imageObject is Sprite)
        {
            sprite = (Sprite)imageObject;
        }
        else
        {
            // For example, a 512 by 256 texture gives a 512 by 256 rect, and at one pixel per unit
            // a sprite 512 by 256 units in size.
            Texture2D texture = (Texture2D)imageObject;
            sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f), 1);
        }

        // Unity's bool conversion turns a destroyed sprite into a plain null.
        return sprite ? sprite : null;
    }
}
