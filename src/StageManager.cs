using System;
using System.Collections.Generic;
using LitJson;
using Sabresaurus.PlayerPrefsExtensions;
using UnityEngine;

/// <summary>
/// Master data of the stages, their sections and the endless floors' sections, read once from the
/// encrypted Resources files.
/// </summary>
public class StageManager
{
    private Dictionary<int, Stage> stages;
    private Dictionary<int, Section> sections;
    private Dictionary<int, Section> infiniteSections;

    private static StageManager instance = new StageManager();

    public static StageManager GetInstance()
    {
        return instance;
    }

    private StageManager()
    {
    }

    /// <summary>
    /// Loads the master data on the first call, then calls onLoaded. The master data ships with
    /// the game: there is no remote copy, so loadFromRemote and host change nothing.
    /// </summary>
    public void Init(bool loadFromRemote, MonoBehaviour host, Action onLoaded)
    {
        if (stages == null)
        {
            sections = ToDictionary(Load<Section>(ResourcePaths.MASTER_DATA_SECTIONS), section => section.id);
            infiniteSections = ToDictionary(Load<Section>(ResourcePaths.MASTER_DATA_INFINITE_SECTIONS), section => section.id);
            stages = ToDictionary(Load<Stage>(ResourcePaths.MASTER_DATA_STAGES), stage => stage.id);
        }
        onLoaded();
    }

    private static List<T> Load<T>(string path)
    {
        // The assets are stored encrypted and must be decrypted before they parse as JSON.
        var textAsset = Resources.Load(path) as TextAsset;
        var jsonText = SimpleEncryption.DecryptString(textAsset.text);
        return JsonMapper.ToObject<List<T>>(jsonText);
    }

    private static Dictionary<int, T> ToDictionary<T>(List<T> items, Func<T, int> getId)
    {
        var dictionary = new Dictionary<int, T>();
        foreach (var item in items)
        {
            // Add throws on a duplicate id, so every id in the master data must be unique.
            dictionary.Add(getId(item), item);
        }
        return dictionary;
    }

    /// <summary>
    /// The stage with its section; an unknown id throws.
    /// </summary>
    public Stage LoadStage(int stageId)
    {
        Stage stage = stages[stageId];
        stage.section = sections[stage.sectionId];
        return stage;
    }

    public Section GetInfiniteSection(int sectionId)
    {
        return infiniteSections[sectionId];
    }

    public Section GetRandomInfiniteSection()
    {
        var candidates = new List<Section>(infiniteSections.Values);
        return candidates[UnityEngine.Random.Range(0, candidates.Count)];
    }

    public Section GetRandomInfiniteSectionExcept(int sectionId)
    {
        var candidates = new List<Section>(infiniteSections.Values);
        candidates.RemoveAll(section => section.id == sectionId);
        return candidates[UnityEngine.Random.Range(0, candidates.Count)];
    }

    /// <summary>
    /// Flips the rows of a row-by-row types array and keeps the columns, turning the top-row-first
    /// order of the master data into the bottom-row-first order of the grid, and back.
    /// </summary>
    public static int[] NormalizeTypesArrayOrder(int rowCount, int columnCount, int[] types)
    {
        int typesLength = rowCount * columnCount;
        int[] newTypes = new int[typesLength];
        for (int i = 0; i < typesLength; i++)
        {
            int reversePos = typesLength - i - 1;
            int row = reversePos / columnCount;
            int column = i % columnCount;
            newTypes[i] = types[row * columnCount + column];
        }
        return newTypes;
    }
}
