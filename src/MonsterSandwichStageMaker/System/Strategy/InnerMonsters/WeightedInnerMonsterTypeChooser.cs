/*
 * Draws an inner monster type for a colour, using one weight table for both colours: the drawn
 * index picks the same position in either the blue or the red array.
 */
using MonsterSandwichStageMaker.Monsters;
using MonsterSandwichStageMaker.Utils;

namespace MonsterSandwichStageMaker.System.Strategy.InnerMonsters
{
	class WeightedInnerMonsterTypeChooser : BaseInnerMonsterTypeChooser
	{
		private int[] monstersWeightTable;
		private MonsterType type;

		public WeightedInnerMonsterTypeChooser(int[] monstersWeightTable):base()
		{
			this.monstersWeightTable = monstersWeightTable;
		}

		public override MonsterType choose(MonsterColor color)
		{
			// Any colour other than Blue is treated as red.
			if (color == MonsterColor.Blue) {
				type = this.PickBlueMonsterType ();
			} else {
				type = this.PickRedMonsterType ();
			}

			return type;
		}

		MonsterType PickBlueMonsterType ()
		{
			return this.PickMonsterType( BaseInnerMonsterTypeChooser.blueMonsterTypes );
		}

		MonsterType PickRedMonsterType ()
		{
			return this.PickMonsterType (BaseInnerMonsterTypeChooser.redMonsterTypes);
		}

		MonsterType PickMonsterType (MonsterType[] monsterTypes)
		{
			// The index drawn from the weight table is used directly as a position in a four-entry
			// type array, so the table's length has to match.
			int randomIndex = Util.GetRandomIndex (StageMaker.random, monstersWeightTable);
			return monsterTypes[randomIndex];
		}
	}
}
