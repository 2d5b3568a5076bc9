/*
 * Holds a single stage id, set once through the constructor.
 */
using UnityEngine;

public class PlayScreenData
{
    public int stageId;

    public PlayScreenData(int stageId)
    {
        this.stageId = stageId;
    }
}
