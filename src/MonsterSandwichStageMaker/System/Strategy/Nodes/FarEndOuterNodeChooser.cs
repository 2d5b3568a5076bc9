/*
 * Picks the last node of the list; LINQ Last throws on an empty list.
 */
using System.Collections.Generic;
using System.Linq;

namespace MonsterSandwichStageMaker.System.Strategy.Nodes
{
	class FarEndOuterNodeChooser : BaseEndOuterNodeChooser
	{
		public FarEndOuterNodeChooser () : base()
		{
		}

		public override Node choose(List<Node> nodes)
		{
			return nodes.Last();
		}
	}
}
