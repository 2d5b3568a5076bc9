/*
 * Base for outer monster type choosers; the blue and red arrays list each colour's four types in
 * index order for subclasses to pick from.
 */
using MonsterSandwichStageMaker.Monsters;

namespace MonsterSandwichStageMaker.System.Strategy.OuterMonsters
{
	abstract class BaseOuterMonsterTypeChooser : OuterMonsterTypeChooser
	{
		public static readonly MonsterType[] blueMonsterTypes = { MonsterType.B1, MonsterType.B2, MonsterType.B3, MonsterType.B4 };
		public static readonly MonsterType[] redMonsterTypes = { MonsterType.R1, MonsterType.R2, MonsterType.R3, MonsterType.R4 };

		public abstract MonsterType choose();
	}
}
