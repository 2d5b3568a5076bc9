/*
 * Base for strategies that choose one end outer node from a list of nodes.
 */
using System.Collections.Generic;

namespace MonsterSandwichStageMaker.System.Strategy.Nodes
{
	abstract class BaseEndOuterNodeChooser : EndOuterNodeChooser
	{
		public abstract Node choose(List<Node> nodes);
	}
}
