/*
 * Generates one 6x6 stage by laying down several patterns and then a final pass. Run picks a
 * recipe by floor. Each recipe builds a Config, runs PutPattern to push the board through a fixed
 * sequence of states, and feeds the returned Context into ConfigFactory to build the next Config.
 * It ends with PutFinalPattern on the last config, with the stage items attached. Every random
 * choice draws from the one static Random, so a seed reproduces a stage only while the order of
 * draws stays the same. The finished board is read back through GetStage or ToJson.
 */
using System;
using MonsterSandwichStageMaker.States;
using MonsterSandwichStageMaker.System.Strategy.Branches;
using MonsterSandwichStageMaker.System.Strategy.Crosshairs;
using MonsterSandwichStageMaker.Utils;

namespace MonsterSandwichStageMaker.System
{
	class StageMaker
	{	
		/// <summary>
		/// This is static and shared by every chooser, so constructing a second StageMaker reseeds
		/// the generator the first one uses.
		/// </summary>
		public static Random random;
		private int seed = 0;

		private BoardManager boardManager;

		public StageMaker() : this(0)
		{
		}

		/// <summary>
		/// A seed of zero means using the whole seconds since the Unix epoch, so makers created
		/// within the same second get the same seed. The chosen seed is logged so the stage can be
		/// generated again.
		/// </summary>
		public StageMaker(int newSeed)
		{
			if (newSeed == 0) {
				var span = DateTime.UtcNow - new DateTime (1970, 1, 1);
				seed = (int)span.TotalSeconds;
			} else {
				this.seed = newSeed;
			}

			random = new Random (seed);

			Logger.GetInstance().WriteLine("NEW STAGE >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
			Logger.GetInstance().WriteLine("Seed = " + seed);
		}

		public int GetSeed()
		{
			return this.seed;
		}

		/// <summary>
		/// Floors are grouped in bands of ten: floor 15 runs RunLevelUnder20, and any floor below
		/// 10, including a negative one, runs RunLevelUnder10. Bands below 30 lay two patterns, 30
		/// to 59 lay three, and 60 and above lay four, each followed by the final pass.
		/// </summary>
		public void Run(int floor, GridItemType[] stageItems = null)
		{
			if (floor < 10) {
				RunLevelUnder10 (stageItems);
			} else if (floor < 20) {
				RunLevelUnder20 (stageItems);
			} else if (floor < 30) {
				RunLevelUnder30 (stageItems);
			} else if (floor < 40) {
				RunLevelUnder40 (stageItems);
			} else if (floor < 50) {
				RunLevelUnder50 (stageItems);
			} else if (floor < 60) {
				RunLevelUnder60 (stageItems);
			} else {
				RunLevelOver60 (stageItems);
			}
		}

		/// <summary>
		/// This recipe is not tied to a floor: it lays three patterns with flat weight tables, then
		/// runs the final pass.
		/// </summary>
		public void Run( GridItemType[] stageItems)
		{
			// Each run starts on a new board, replacing whatever an earlier run built.
			boardManager = new BoardManager (6, 6);
			Config conf = ConfigFactory.CreateRandomConfig(null, null, boardManager);
			Context context = this.PutPattern (conf);
			// The previous pattern's Context biases this config's outer colour and inner weights.
			conf = ConfigFactory.CreateHighProbabilitySubstituteConfig (conf, context, boardManager);
			context = this.PutPattern (conf);
			conf = ConfigFactory.CreateHighProbabilitySubstituteConfig (conf, context, boardManager);
			context = this.PutPattern (conf);
			// Stage items are set on the last pattern's config, and the final pass runs with that
			// same config and its choosers.
			conf.stageItems = stageItems;
			context = this.PutFinalPattern (conf);
		}

		private void RunLevelUnder10( GridItemType[] stageItems)
		{
			boardManager = new BoardManager (6, 6);
			// Only the first two of the four weight entries are non-zero, which narrows the first
			// pattern's weights. Fresh arrays are made for each config because the substitute
			// config adds weight into the inner table in place.
			int[] firstOuterMonstersWeightTable = new int[]{ 1, 1, 0, 0 };
			int[] firstInnerMonstersWeightTable = new int[]{ 1, 1, 0, 0 };
			Config conf = ConfigFactory.CreateRandomConfig(null, null, boardManager, firstOuterMonstersWeightTable, firstInnerMonstersWeightTable);
			Context context = this.PutPattern (conf);
			int[] secondOuterMonstersWeightTable = new int[]{ 1, 1, 0, 0 };
			int[] secondInnerMonstersWeightTable = new int[]{ 1, 1, 0, 0 };
			conf = ConfigFactory.CreateHighProbabilitySubstituteConfig (conf, context, boardManager, secondOuterMonstersWeightTable, secondInnerMonstersWeightTable);
			context = this.PutPattern (conf);
			conf.stageItems = stageItems;
			context = this.PutFinalPattern (conf);
		}

		private void RunLevelUnder20( GridItemType[] stageItems)
		{
			boardManager = new BoardManager (6, 6);
			// Same shape as the band below, but with three non-zero entries.
			int[] firstOuterMonstersWeightTable = new int[]{ 1, 1, 1, 0 };
			int[] firstInnerMonstersWeightTable = new int[]{ 1, 1, 1, 0 };
			Config conf = ConfigFactory.CreateRandomConfig(null, null, boardManager, firstOuterMonstersWeightTable, firstInnerMonstersWeightTable);
			Context context = this.PutPattern (conf);
			int[] secondOuterMonstersWeightTable = new int[]{ 1, 1, 1, 0 };
			int[] secondInnerMonstersWeightTable = new int[]{ 1, 1, 1, 0 };
			conf = ConfigFactory.CreateHighProbabilitySubstituteConfig (conf, context, boardManager, secondOuterMonstersWeightTable, secondInnerMonstersWeightTable);
			context = this.PutPattern (conf);
			conf.stageItems = stageItems;
			context = this.PutFinalPattern (conf);
		}

		private void RunLevelUnder30( GridItemType[] stageItems)
		{
			boardManager = new BoardManager (6, 6);
			// Uses the flat tables from the short overloads, with two patterns.
			Config conf = ConfigFactory.CreateRandomConfig(null, null, boardManager);
			Context context = this.PutPattern (conf);
			conf = ConfigFactory.CreateHighProbabilitySubstituteConfig (conf, context, boardManager);
			context = this.PutPattern (conf);
			conf.stageItems = stageItems;
			context = this.PutFinalPattern (conf);
		}

		private void RunLevelUnder40( GridItemType[] stageItems)
		{
			boardManager = new BoardManager (6, 6);
			// Uses the same two-entry tables as floors under 10, with a third pattern added.
			int[] firstOuterMonstersWeightTable = new int[]{ 1, 1, 0, 0 };
			int[] firstInnerMonstersWeightTable = new int[]{ 1, 1, 0, 0 };
			Config conf = ConfigFactory.CreateRandomConfig(null, null, boardManager, firstOuterMonstersWeightTable, firstInnerMonstersWeightTable);
			Context context = this.PutPattern (conf);
			int[] secondOuterMonstersWeightTable = new int[]{ 1, 1, 0, 0 };
			int[] secondInnerMonstersWeightTable = new int[]{ 1, 1, 0, 0 };
			conf = ConfigFactory.CreateHighProbabilitySubstituteConfig (conf, context, boardManager, secondOuterMonstersWeightTable, secondInnerMonstersWeightTable);
			context = this.PutPattern (conf);
			int[] thirdOuterMonstersWeightTable = new int[]{ 1, 1, 0, 0 };
			int[] thirdInnerMonstersWeightTable = new int[]{ 1, 1, 0, 0 };
			conf = ConfigFactory.CreateHighProbabilitySubstituteConfig (conf, context, boardManager, thirdOuterMonstersWeightTable, thirdInnerMonstersWeightTable);
			context = this.PutPattern (conf);
			conf.stageItems = stageItems;
			context = this.PutFinalPattern (conf);
		}

		private void RunLevelUnder50( GridItemType[] stageItems)
		{
			boardManager = new BoardManager (6, 6);
			// Uses three-entry tables across three patterns.
			int[] firstOuterMonstersWeightTable = new int[]{ 1, 1, 1, 0 };
			int[] firstInnerMonstersWeightTable = new int[]{ 1, 1, 1, 0 };
			Config conf = ConfigFactory.CreateRandomConfig(null, null, boardManager, firstOuterMonstersWeightTable, firstInnerMonstersWeightTable);
			Context context = this.PutPattern (conf);
			int[] secondOuterMonstersWeightTable = new int[]{ 1, 1, 1, 0 };
			int[] secondInnerMonstersWeightTable = new int[]{ 1, 1, 1, 0 };
			conf = ConfigFactory.CreateHighProbabilitySubstituteConfig (conf, context, boardManager, secondOuterMonstersWeightTable, secondInnerMonstersWeightTable);
			context = this.PutPattern (conf);
			int[] thirdOuterMonstersWeightTable = new int[]{ 1, 1, 1, 0 };
			int[] thirdInnerMonstersWeightTable = new int[]{ 1, 1, 1, 0 };
			conf = ConfigFactory.CreateHighProbabilitySubstituteConfig (conf, context, boardManager, thirdOuterMonstersWeightTable, thirdInnerMonstersWeightTable);
			context = this.PutPattern (conf);
			conf.stageItems = stageItems;
			context = this.PutFinalPattern (conf);
		}

		private void RunLevelUnder60( GridItemType[] stageItems)
		{
			boardManager = new BoardManager (6, 6);
			// Uses flat tables across three patterns.
			Config conf = ConfigFactory.CreateRandomConfig(null, null, boardManager);
			Context context = this.PutPattern (conf);
			conf = ConfigFactory.CreateHighProbabilitySubstituteConfig (conf, context, boardManager);
			context = this.PutPattern (conf);
			conf = ConfigFactory.CreateHighProbabilitySubstituteConfig (conf, context, boardManager);
			context = this.PutPattern (conf);
			conf.stageItems = stageItems;
			context = this.PutFinalPattern (conf);
		}

		private void RunLevelOver60( GridItemType[] stageItems)
		{
			boardManager = new BoardManager (6, 6);
			// Uses flat tables across four patterns.
			Config conf = ConfigFactory.CreateRandomConfig(null, null, boardManager);
			Context context = this.PutPattern (conf);
			conf = ConfigFactory.CreateHighProbabilitySubstituteConfig (conf, context, boardManager);
			context = this.PutPattern (conf);
			conf = ConfigFactory.CreateHighProbabilitySubstituteConfig (conf, context, boardManager);
			context = this.PutPattern (conf);
			conf = ConfigFactory.CreateHighProbabilitySubstituteConfig (conf, context, boardManager);
			context = this.PutPattern (conf);
			conf.stageItems = stageItems;
			context = this.PutFinalPattern (conf);
		}

		public void ShowJson()
		{
			Logger.GetInstance ().WriteLine (ToJson ());
		}

		/// <summary>
		/// boardManager is only assigned by a Run call, so GetStage, ToJson and ShowJson need a Run
		/// first.
		/// </summary>
		public Stage GetStage()
		{
			return this.boardManager.ToStage ();
		}

		public string ToJson()
		{
			// Serialises the board's BoardStage form with LitJson.
			BoardStage boardStage = this.boardManager.ToBoardStage ();
			return LitJson.JsonMapper.ToJson(boardStage);
		}

		/// <summary>
		/// Runs one pattern on the current board. The six states share a fresh Context and the
		/// board, and run in a fixed order. The returned Context carries what they recorded and is
		/// what ConfigFactory reads for the next pattern. The board is printed once after monsters
		/// are placed and again after crosshairs and hand moves.
		/// </summary>
		public Context PutPattern(Config config)
		{
			Context context = new Context ();

			State state = new FixOuterMonsterTypeState ();
			state.Execute (config, context, this.boardManager);

			state = new FixStartOuterMonsterPosState ();
			state.Execute (config, context, this.boardManager);
			
			state = new FixBranchState ();
			state.Execute (config, context, this.boardManager);

			state = new PlaceMonsterState ();
			state.Execute (config, context, this.boardManager);

			boardManager.PrintBoard ();
			boardManager.PrintHands ();
			boardManager.PrintAppeared ();

			state = new PlaceCrosshairState ();
			state.Execute (config, context, this.boardManager);

			state = new MoveToHandState ();
			state.Execute (config, context, this.boardManager);
			
			boardManager.PrintBoard ();
			boardManager.PrintHands ();
			boardManager.PrintAppeared ();

			return context;
		}

		/// <summary>
		/// The final pass gets its own empty Context, so the last pattern's Context reaches it only
		/// through the board and the config.
		/// </summary>
		public Context PutFinalPattern(Config config)
		{
			Context context = new Context ();

			State state = new FinalState ();
			state.Execute (config, context, this.boardManager);

			boardManager.PrintBoard ();
			boardManager.PrintHands ();
			boardManager.PrintAppeared ();

			return context;
		}
	}
}
