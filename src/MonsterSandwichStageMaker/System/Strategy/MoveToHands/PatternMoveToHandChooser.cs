/*
 * Decides which nodes of a pattern move to the hand, using crosshair-dependent odds. The first
 * call to any public method runs Init on that call's Context and caches the result. Later calls
 * return the same nodes whatever Context they receive, so each config needs its own instance. The
 * hint node is the last node selected, or the start node if none is selected.
 */
using System.Collections.Generic;
using MonsterSandwichStageMaker.Monsters;
using MonsterSandwichStageMaker.Utils;

namespace MonsterSandwichStageMaker.System.Strategy.MoveToHands
{
	class PatternMoveToHandChooser : MoveToHandChooser
	{
		private bool IsInitialized;
		private Node startNode;
		private List<Node> innerNodes;
		private List<Node> endOuterNodes;
		private Node hintNode;

		public PatternMoveToHandChooser():base()
		{
		}

		private void Init(Context context)
		{
			IsInitialized = true;

			startNode = context.startOuterMonsterNode;
			hintNode = startNode;

			innerNodes = new List<Node>();
			endOuterNodes = new List<Node>();
			foreach (Branch branch in context.branches) {
				// An end outer node can go to the hand only when its branch's end inner node has a
				// crosshair, and even then only at 50% odds.
				if (branch.HasCrosshairOnEndInnerNode () && GetTrueOrFalse (50)) {
					// 마지막 outer
					Node endOuterNode = branch.GetEndOuterNode();
					endOuterNodes.Add (endOuterNode);
					hintNode = endOuterNode;
				} 

				foreach (Node node in branch.GetInnerNodes()) {
					// Each inner node without a crosshair goes at 70% odds; a node with a
					// crosshair never goes.
					if (node.hasCrosshair == false && GetTrueOrFalse(70)) {
						innerNodes.Add (node);
						hintNode = node;
					}
				}
			}
		}

		private bool GetTrueOrFalse(int truePercentage)
		{
			// Next(0, 100) yields 0 to 99, so 70 is true for 70 of the 100 values; 0 is never true
			// and 100 is always true.
			return StageMaker.random.Next (0, 100) < truePercentage;
		}

		private int countBranchHavingCrosshair(List<Branch> branches)
		{
			int count = 0;
			foreach (Branch branch in branches) {
				if (branch.HasCrosshair ()) {
					count++;	
				}
			}

			return count;
		}

		public Node ChooseStartOuterMonster(Context context)
		{
			if (IsInitialized == false) {
				this.Init (context);
			}

			return startNode;
		}

		public List<Node> ChooseInnerMonster(Context context)
		{
			if (IsInitialized == false) {
				this.Init (context);
			}

			return innerNodes;
		}

		public List<Node> ChooseOuterMonster(Context context)
		{
			if (IsInitialized == false) {
				this.Init (context);
			}

			return endOuterNodes;
		}

		public Node GetHintNode( Context context )
		{
			if (IsInitialized == false) {
				this.Init (context);
			}

			return hintNode;
		}
	}
}
