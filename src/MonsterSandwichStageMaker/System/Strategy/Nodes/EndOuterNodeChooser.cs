using System.Collections.Generic;

namespace MonsterSandwichStageMaker.System.Strategy.Nodes
{
	/// <summary>
	/// Picks the end outer node of a branch out of its candidate nodes.
	/// </summary>
	interface EndOuterNodeChooser
	{
		Node choose(List<Node> nodes);
	}
}
