using MonsterSandwichStageMaker.Monsters;

namespace MonsterSandwichStageMaker.System.Strategy.OuterMonsters
{
	/// <summary>
	/// Picks the outer monster type of a pattern.
	/// </summary>
	interface OuterMonsterTypeChooser
	{
		MonsterType choose();
	}
}
