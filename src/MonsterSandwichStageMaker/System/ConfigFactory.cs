/*
 * Builds the Config that drives one pattern of stage generation, filling the same six chooser
 * slots with strategy objects each time. CreateRandomConfig serves a stage's first pattern.
 * CreateHighProbabilitySubstituteConfig takes the Context returned by the previous pattern and
 * biases the next pattern from it: the outer monster is limited to the opposite colour, and one
 * inner weight entry is raised. The short overloads supply flat tables of four ones.
 */
using MonsterSandwichStageMaker.System.Strategy.Branches;
using MonsterSandwichStageMaker.System.Strategy.Nodes;
using MonsterSandwichStageMaker.System.Strategy.OuterMonsters;
using MonsterSandwichStageMaker.System.Strategy.InnerMonsters;
using MonsterSandwichStageMaker.System.Strategy.Crosshairs;
using MonsterSandwichStageMaker.System.Strategy.MoveToHands;
using MonsterSandwichStageMaker.Monsters;

namespace MonsterSandwichStageMaker.System
{
	class ConfigFactory
	{
		public ConfigFactory ()
		{
		}

		/// <summary>
		/// Callers pass null for prevConfig and prevContext on a stage's first pattern; the flat
		/// tables give the four types equal weight.
		/// </summary>
		public static Config CreateRandomConfig( Config prevConfig, Context prevContext, BoardManager boardManager )
		{
			int[] outerMonstersWeightTable = new int[]{ 1, 1, 1, 1 };
			int[] innerMonstersWeightTable = new int[]{ 1, 1, 1, 1 };
			return CreateRandomConfig (prevConfig, prevContext, boardManager, outerMonstersWeightTable, innerMonstersWeightTable);
		}

		/// <summary>
		/// The weight arrays are handed to the choosers as they are, and this method makes no copy
		/// of them.
		/// </summary>
		public static Config CreateRandomConfig( Config prevConfig, Context prevContext, BoardManager boardManager, int[] outerMonstersWeightTable, int[] innerMonstersWeightTable )
		{
			Config conf = new Config ();
			conf.branchChooser = new RandomBranchChooser();
			conf.endOuterNodeChooser = new RandomEndOuterNodeChooser();
			conf.outerMonsterTypeChooser = new WeightedOuterMonsterTypeChooser(outerMonstersWeightTable);
			conf.innerMonsterTypeChooser = new WeightedInnerMonsterTypeChooser(innerMonstersWeightTable);
			conf.crosshairChooser = new RandomCrosshairChooser ();
			conf.moveToHandChooser = new RandomMoveToHandChooser ();

			return conf;
		}

		/// <summary>
		/// The outer type is fixed to B2 for every pattern built from this config, while inner
		/// types come from a flat table.
		/// </summary>
		public static Config CreateSpecificOuterMonsterConfig( Config prevConfig, Context prevContext, BoardManager boardManager )
		{
			int[] innerMonstersWeightTable = new int[]{ 1, 1, 1, 1 };

			Config conf = new Config ();
			conf.branchChooser = new RandomBranchChooser();
			conf.endOuterNodeChooser = new RandomEndOuterNodeChooser();
			conf.outerMonsterTypeChooser = new SpecificOuterMonsterTypeChooser( MonsterType.B2 );
			conf.innerMonsterTypeChooser = new WeightedInnerMonsterTypeChooser(innerMonstersWeightTable);
			conf.crosshairChooser = new RandomCrosshairChooser ();
			conf.moveToHandChooser = new RandomMoveToHandChooser ();

			return conf;
		}

		public static Config CreateHighProbabilitySubstituteConfig( Config prevConfig, Context prevContext, BoardManager boardManager )
		{
			int[] outerMonstersWeightTable = new int[]{ 1, 1, 1, 1 };
			int[] innerMonstersWeightTable = new int[]{ 1, 1, 1, 1 };
			return CreateHighProbabilitySubstituteConfig (prevConfig, prevContext, boardManager, outerMonstersWeightTable, innerMonstersWeightTable);
		}

		/// <summary>
		/// prevContext must be non-null, because its outer monster type and hand count are read.
		/// The inner table is changed in place, so each call needs its own array.
		/// </summary>
		public static Config CreateHighProbabilitySubstituteConfig( Config prevConfig, Context prevContext, BoardManager boardManager, int[] outerMonstersWeightTable, int[] innerMonstersWeightTable )
		{
			MonsterColor color = MonsterInfo.GetColor (prevContext.outerMonsterType);
			MonsterColor oppositeColor = MonsterInfo.GetOppositeColor (color);

			// Worked example: a hand count of 2 and an outer type whose underlying value is 5 give
			// weight 3 and key 1, so {1,1,1,1} becomes {1,4,1,1}. The raised entry can be one the
			// caller had set to zero.
			int weight = prevContext.outerMonsterTypeToHandCount + 1;
			int key = (int)prevContext.outerMonsterType % 4;
			innerMonstersWeightTable [key] = innerMonstersWeightTable [key] + weight;

			Config conf = new Config ();
			conf.branchChooser = new RandomBranchChooser();
			conf.endOuterNodeChooser = new RandomEndOuterNodeChooser();
			conf.outerMonsterTypeChooser = new SpecificColorOuterMonsterTypeChooser(outerMonstersWeightTable, oppositeColor);
			conf.innerMonsterTypeChooser = new WeightedInnerMonsterTypeChooser(innerMonstersWeightTable);
			conf.crosshairChooser = new RandomCrosshairChooser ();
			// Unlike the random config, hand moves here use the pattern chooser, whose odds depend
			// on crosshairs.
			conf.moveToHandChooser = new PatternMoveToHandChooser ();

			return conf;
		}
	}
}
