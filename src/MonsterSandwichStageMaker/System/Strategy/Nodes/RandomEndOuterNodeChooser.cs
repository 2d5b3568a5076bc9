/*
 * Picks a node uniformly from the list. With an empty list, Next(0, 0) returns 0 and the indexer
 * throws.
 */
using System;
using System.Collections.Generic;

namespace MonsterSandwichStageMaker.System.Strategy.Nodes
{
	class RandomEndOuterNodeChooser : BaseEndOuterNodeChooser
	{
		public RandomEndOuterNodeChooser () : base()
		{
		}

		public override Node choose(List<Node> nodes)
		{
			int randomIndex = StageMaker.random.Next(0, nodes.Count);
			return nodes[randomIndex];
		}
	}
}
