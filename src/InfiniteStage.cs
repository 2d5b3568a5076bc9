/*
 * Plain data holders for the infinite stage: screen setup values, and drop items that pair a grid
 * item type with an integer ratio.
 */
using UnityEngine;
using UnityEngine.Events;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

#region InfiniteStageScreenData
public class InfiniteStageScreenData
{
	public int floor;
	public int sectionId;
	public bool changeSection;
    public int seed = 0;

	/// <summary>
	/// Defaults: sectionId -1, changeSection true, seed 0, so only the floor is required.
	/// </summary>
	public InfiniteStageScreenData( int floor, int sectionId = -1, bool changeSection = true, int seed = 0 )
	{
		this.floor = floor;
		this.sectionId = sectionId;
		this.changeSection = changeSection;
        this.seed = seed;
	}
}
#endregion

#region DropItem
public class DropItem
{
	public GridItemType gridItemType;
	public int ratio;

	public DropItem(GridItemType gridItemType, int ratio)
	{
		this.gridItemType = gridItemType;
		this.ratio = ratio;
	}
}
#endregion
