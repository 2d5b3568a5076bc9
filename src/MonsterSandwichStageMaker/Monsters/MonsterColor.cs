/*
 * The two sides a monster belongs to; MonsterInfo.GetColor maps each type.
 */
namespace MonsterSandwichStageMaker.Monsters
{
	enum MonsterColor
	{
		Blue,
		Red
	}
}
