/*
 * Base for inner monster type choosers. The two arrays map a weight-table index to a blue or red
 * type, so index 0 means B1 or R1.
 */
using MonsterSandwichStageMaker.Monsters;

namespace MonsterSandwichStageMaker.System.Strategy.InnerMonsters
{
	abstract class BaseInnerMonsterTypeChooser : InnerMonsterTypeChooser
	{
		public static readonly MonsterType[] blueMonsterTypes = { MonsterType.B1, MonsterType.B2, MonsterType.B3, MonsterType.B4 };
		public static readonly MonsterType[] redMonsterTypes = { MonsterType.R1, MonsterType.R2, MonsterType.R3, MonsterType.R4 };

		public abstract MonsterType choose(MonsterColor color);
	}
}
