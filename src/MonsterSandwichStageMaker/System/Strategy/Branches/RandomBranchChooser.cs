/*
 * Picks a random, non-empty subset of the given branches in random order.
 */
using System;
using System.Collections.Generic;
using MonsterSandwichStageMaker.Utils;

namespace MonsterSandwichStageMaker.System.Strategy.Branches
{
	class RandomBranchChooser : BaseBranchChooser
	{
		public RandomBranchChooser () : base()
		{
		}

		public override List<Branch> choose(List<Branch> branches)
		{
			if (branches == null || branches.Count == 0) {
				throw new InvalidOperationException ("branch count must be greater than 0.");
			}

			// The upper bound is exclusive, so with 3 branches the count is 1, 2 or 3.
			int chosenCount = StageMaker.random.Next(1, branches.Count + 1);
			Logger.GetInstance().WriteLine( "Picked " + chosenCount + " branch out of " + branches.Count );

			List<Branch> chosenBranches = new List<Branch> ();
			while( chosenCount > chosenBranches.Count )
			{
				int randomIndex = StageMaker.random.Next(0, branches.Count);
				Branch branch = branches[randomIndex];
				// Removing each pick prevents duplicates, and it leaves only the unchosen branches
				// in the caller's list afterwards.
				branches.RemoveAt(randomIndex);
				chosenBranches.Add(branch);
			}

			return chosenBranches;
		}
	}
}
