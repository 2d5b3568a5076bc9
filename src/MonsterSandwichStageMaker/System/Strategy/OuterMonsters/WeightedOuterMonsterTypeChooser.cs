/*
 * Chooses an outer monster type by first picking blue or red with even odds from the shared
 * StageMaker.random. It then draws a weighted index from a single weight table and uses that index
 * in the inherited array for the chosen color.
 */
using MonsterSandwichStageMaker.Monsters;
using MonsterSandwichStageMaker.Utils;

namespace MonsterSandwichStageMaker.System.Strategy.OuterMonsters
{
    class WeightedOuterMonsterTypeChooser : BaseOuterMonsterTypeChooser
    {
        /// <summary>
        /// Both colors share this table, so each color's array needs at least as many entries as
        /// the table has weights.
        /// </summary>
        int[] monstersWeightTable;
        /// <summary>
        /// Holds the result of the latest choose call.
        /// </summary>
        protected MonsterType type;

        public WeightedOuterMonsterTypeChooser(int[] monstersWeightTable)
        {
            this.monstersWeightTable = monstersWeightTable;
        }

        public override MonsterType choose()
        {
            if (StageMaker.random.Next(2) == 0)
            {
                type = PickBlueMonsterType();
            }
            else
            {
                type = PickRedMonsterType();
            }
            return type;
        }

        protected MonsterType PickBlueMonsterType()
        {
            return PickMonsterType(blueMonsterTypes);
        }

        protected MonsterType PickRedMonsterType()
        {
            
            return PickMonsterType(redMonsterTypes);
        }

        protected MonsterType PickMonsterType(MonsterType[] monsterTypes)
        {
            int randomIndex = Util.GetRandomIndex(StageMaker.random, monstersWeightTable);

            return monsterTypes[randomIndex];
        }
    }
}
