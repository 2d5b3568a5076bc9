using System.Collections.Generic;

namespace MonsterSandwichStageMaker.System.Strategy.MoveToHands
{
	/// <summary>
	/// Picks the nodes of a placed pattern that go back to the hand, and the node the hint shows.
	/// </summary>
	interface MoveToHandChooser
	{
		Node ChooseStartOuterMonster(Context context);
		List<Node> ChooseInnerMonster(Context context);
		List<Node> ChooseOuterMonster(Context context);
		Node GetHintNode(Context context);
	}
}
