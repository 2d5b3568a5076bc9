/*
 * Serializable record of one book monster: its id and a born flag stored as the int bn, where 1
 * means born. The constructors default to id 0, unborn.
 */
using System;

[Serializable]
public class BookMonsterSaveData
{
    public int id;
    public int bn;

    public BookMonsterSaveData() : this(0) {
    }

    public BookMonsterSaveData(int id) : this(id, 0) {
    }

    public BookMonsterSaveData(int id, int isBorn) {
        this.id = id;
        this.bn = isBorn;
    }

    public override string ToString() {
        return "id = " + id + ", isBorn = " + (bn == 1 ? true : false);
    }

    public bool IsBorn() {
        // Only 1 counts as born; any other value reads as unborn.
        return bn == 1 ? true : false;
    }

    public void SetBorn(bool born) {
        bn = born ? 1 : 0;
    }
}
