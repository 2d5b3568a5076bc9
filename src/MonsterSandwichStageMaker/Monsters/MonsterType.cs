namespace MonsterSandwichStageMaker.Monsters
{
	/// <summary>
	/// Four blue then four red types. The value is the index into the stage's pieces, the grid item
	/// id is the value plus one, and the value modulo 4 is the slot within the colour.
	/// </summary>
	enum MonsterType
	{
		B1,
		B2,
		B3,
		B4,
		R1,
		R2,
		R3,
		R4
	}
}
