/*
 * Picks, at even odds per node, which nodes of a pattern move to the hand. The first public call
 * runs Init on its Context and caches the picks, and later calls return them unchanged even for
 * another Context. The hint node ends as the last node picked, or the start node if none is
 * picked.
 */
using System.Collections.Generic;
using MonsterSandwichStageMaker.Monsters;
using MonsterSandwichStageMaker.Utils;

namespace MonsterSandwichStageMaker.System.Strategy.MoveToHands
{
	class RandomMoveToHandChooser : MoveToHandChooser
	{
		private bool IsInitialized;
		private Node startNode;
		private List<Node> innerNodes;
		private List<Node> endOuterNodes;
		private Node hintNode;

		public RandomMoveToHandChooser():base()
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
				// Each branch's end outer node goes at 50% odds, regardless of crosshairs.
				bool toHand = StageMaker.random.Next(0, 2) == 0;
				if (toHand) {
					Node endOuterNode = branch.GetEndOuterNode();
					endOuterNodes.Add (endOuterNode);
					hintNode = endOuterNode;
				}

				foreach (Node node in branch.GetInnerNodes()) {
					// Crosshair nodes are skipped, and each other inner node gets its own 50%
					// draw, so the number of draws depends on the crosshair layout.
					if (node.hasCrosshair == false) {
						bool innerToHand = StageMaker.random.Next(0, 2) == 0;
						if (innerToHand) {
							innerNodes.Add (node);
							hintNode = node;
						}
					}
				}
			}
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
