/*
 * Base for branch choosers; each subclass decides which of the given branches to use.
 */
using System.Collections.Generic;

namespace MonsterSandwichStageMaker.System.Strategy.Branches
{
	abstract class BaseBranchChooser : BranchChooser
	{
		public abstract List<Branch> choose (List<Branch> branches);
	}
}
