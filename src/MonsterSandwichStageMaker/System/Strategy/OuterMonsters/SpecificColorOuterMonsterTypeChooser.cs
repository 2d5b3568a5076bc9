/*
 * Chooses the outer monster type from one fixed colour, using the weighted pick helpers inherited
 * from WeightedOuterMonsterTypeChooser with the given table. Any colour other than Blue gives a
 * red type.
 */
using MonsterSandwichStageMaker.Monsters;

namespace MonsterSandwichStageMaker.System.Strategy.OuterMonsters
{
	class SpecificColorOuterMonsterTypeChooser : WeightedOuterMonsterTypeChooser
	{
		private MonsterColor color;

		public SpecificColorOuterMonsterTypeChooser(int[] monstersWeightTable, MonsterColor color):base(monstersWeightTable)
		{
			this.color = color;
		}

		public override MonsterType choose()
		{
			if (color == MonsterColor.Blue) {
				type = this.PickBlueMonsterType ();
			} else {
				type = this.PickRedMonsterType ();
			}

			return type;
		}
	}
}
