/*
 * Persists the owned book monsters through SavableSingleton. The serialized array bookMonsters is
 * mirrored by a private dictionary keyed by id. AfterLoad and Clear build the dictionary from the
 * array, and AddBookMonster writes to the dictionary and then copies it back to the array. Queries
 * need the dictionary to have been built first.
 */
using System;
using System.Collections.Generic;

public class BookSaveData : SavableSingleton<BookSaveData> 
{
    public static class Constants {
        public const int VERSION = 1;
    }
    public int version = Constants.VERSION;
    /// <summary>
    /// Lookups and additions go through this dictionary, which UpdateBookMonsters keeps in step
    /// with bookMonsters.
    /// </summary>
    private Dictionary<int,BookMonsterSaveData> bookMonsterDictionary;

    public BookMonsterSaveData[] bookMonsters;

    public override void AfterLoad()
    {
        base.AfterLoad();
        UpdateVersion();
        InitBookMonsters();        
    }

    public bool HasBookMonster(int bookMonsterId) {
        return bookMonsterDictionary.ContainsKey(bookMonsterId);
    }

    public BookMonsterSaveData GetBookMonster(int bookMonsterId) {
        return bookMonsterDictionary[bookMonsterId];
    }

    public bool AddBookMonster(BookMonsterSaveData data) {
        if (!bookMonsterDictionary.ContainsKey(data.id)) {
            bookMonsterDictionary.Add(data.id, data);
            // Copies the dictionary back into the array so the next save includes the new entry;
            // nothing is saved here.
            UpdateBookMonsters();
            return true;
        }
        return false;
    }

    public int[] GetOwnedMonsterIds() {
        // The ids follow the dictionary's enumeration order.
        var ids = new int[bookMonsterDictionary.Count];
        bookMonsterDictionary.Keys.CopyTo(ids, 0);
        return ids;
    }

    public void UpdateBookMonsters() {
        var monsters = new BookMonsterSaveData[bookMonsterDictionary.Count];
        bookMonsterDictionary.Values.CopyTo(monsters, 0);
        bookMonsters = monsters;
    }

    /// <summary>
    /// Resets the array and rebuilds the dictionary from it.
    /// </summary>
    public void Clear() {
        bookMonsters = GetInitialMonsters();
        InitBookMonsters();
    }


    private void InitBookMonsters() {
        bookMonsterDictionary = new Dictionary<int, BookMonsterSaveData>();
        // A save with no array starts from the initial set.
        if (bookMonsters == null) {
            bookMonsters = GetInitialMonsters();
        }
        foreach (var bookMonster in bookMonsters) {
            // Duplicate ids in the loaded array make Add throw ArgumentException.
            bookMonsterDictionary.Add(bookMonster.id, bookMonster);
        }
    }

    private BookMonsterSaveData[] GetInitialMonsters() {
        // A fresh book holds only monster 1, already born.
        return new BookMonsterSaveData[] {
            new BookMonsterSaveData(1, 1)
        };
    }

    public void UpdateVersion() {
    }
}
