/// <summary>
/// Kinds of grid cell content: ground, empty, eight monsters, twelve obstacles and five stage
/// items.
/// </summary>
public enum GridItemType {
	Ground,
	MonsterA1,
	MonsterA2,
	MonsterA3,
	MonsterA4,
	MonsterB1,
	MonsterB2,
	MonsterB3,
	MonsterB4,
	Empty,
	Obstacle01,
	Obstacle02,
	Obstacle03,
	Obstacle04,
	Obstacle05,
	Obstacle06,
	Obstacle07,
	Obstacle08,
	Obstacle09,
	Obstacle10,
	Obstacle11,
	Obstacle12,
	ItemEgg,
	ItemHeart,
	ItemHint,
	ItemKey,
	ItemRewind
}
