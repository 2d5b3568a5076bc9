/// <summary>
/// Coarse groups for grid items: ground, monster, obstacle or stage item.
/// </summary>
public enum GridItemTypeCategory {
	Ground,
	Monster,
	Obstacle,
	StageItem
}
