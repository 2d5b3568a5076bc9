namespace MonsterSandwichStageMaker.System
{
	/// <summary>
	/// What a board cell holds. Empty comes first, so a new Node is Empty. The InHand types mark a
	/// monster that was taken back into the hand and is no longer exported as a monster.
	/// </summary>
	enum NodeType
	{
		Empty,
		StartOuterMonster,
		EndOuterMonster,
		InnerMonster,
		StartOuterMonsterInHand,
		EndOuterMonsterInHand,
		InnerMonsterInHand,
		Obstacle,
		ItemEgg,
		ItemHeart,
		ItemHint,
		ItemKey,
		ItemRewind
	}
}
