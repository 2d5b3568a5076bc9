/*
 * Marks a random number of inner nodes on each branch with a crosshair, at least one per branch.
 */
using System;
using System.Collections.Generic;
using MonsterSandwichStageMaker.Utils;

namespace MonsterSandwichStageMaker.System.Strategy.Crosshairs
{
	class RandomCrosshairChooser : CrosshairChooser
	{
		private const int MIN_CROSSHAIR_COUNT = 1;

		public RandomCrosshairChooser () : base()
		{
		}

		public void choose (List<Branch> branches)
		{
			foreach (Branch branch in branches) {
				List<Node> innerNodes = branch.GetInnerNodes ();
				// The upper bound is exclusive, so 4 inner nodes give a count of 1 to 3. A single
				// inner node gives Next(1, 1), which returns 1 and takes the mark-all path.
				int crosshairCount = StageMaker.random.Next (MIN_CROSSHAIR_COUNT, innerNodes.Count);

				// 모두 선택되는 경우
				if (crosshairCount == innerNodes.Count) {
					for (int i = 0; i < innerNodes.Count; i++) {
						innerNodes [i].hasCrosshair = true;	
					}
				} else {
					int chosen = 0;

					// 하나뿐인 가지인 경우 첫번째 몬스터를 붉은 십자가로 선택해준다.
					if (branches.Count == 1) {
						// With only one branch, its first inner node is always marked and counted
						// before the random picks.
						innerNodes [0].hasCrosshair = true;
						++chosen;
						Logger.GetInstance().WriteLine( "Inner Pattern @ "+innerNodes [0].pos);
					} 

					// 그외의 경우 랜덤으로 몬스터들 선택함.
					while( chosen < crosshairCount )
					{
						// Indices are retried until enough unmarked nodes are hit; the count stays
						// below the node count, so the loop can finish.
						int randomIndex = StageMaker.random.Next(0, innerNodes.Count);
						if (innerNodes [randomIndex].hasCrosshair == false) {
							innerNodes [randomIndex].hasCrosshair = true;
							++chosen;
						}
					}
				}
			}
		}
	}
}
