using System.Collections.Generic;

namespace MonsterSandwichStageMaker.System.Strategy.Branches
{
	/// <summary>
	/// Picks the branches a pattern uses out of the candidate branches.
	/// </summary>
	interface BranchChooser
	{
		List<Branch> choose(List<Branch> branches);
	}
}
