/*
 * Returns every given branch, in the same order, as a new list and leaves the input list
 * untouched; a null or empty list throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MonsterSandwichStageMaker.System.Strategy.Branches
{
	class AllBranchChooser : BaseBranchChooser
	{
		public override List<Branch> choose (List<Branch> branches)
		{
			if (branches == null || branches.Count == 0) {
				throw new InvalidOperationException ("branch count must be greater than 0.");	
			}

			var chosenBranches = 
				from x in branches select x;

			return chosenBranches.ToList();
		}
	}
}
