using MonsterSandwichStageMaker.Monsters;

namespace MonsterSandwichStageMaker.System.Strategy.InnerMonsters
{
	/// <summary>
	/// Picks the inner monster type of a branch within the given colour.
	/// </summary>
	interface InnerMonsterTypeChooser
	{
		MonsterType choose(MonsterColor color);
	}
}
