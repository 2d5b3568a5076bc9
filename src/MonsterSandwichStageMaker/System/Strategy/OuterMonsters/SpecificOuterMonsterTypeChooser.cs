/*
 * Always returns the type given to the constructor and draws no random numbers, so it leaves the
 * shared random sequence untouched.
 */
using MonsterSandwichStageMaker.Monsters;

namespace MonsterSandwichStageMaker.System.Strategy.OuterMonsters
{
	class SpecificOuterMonsterTypeChooser : BaseOuterMonsterTypeChooser
	{
		private MonsterType type;

		public SpecificOuterMonsterTypeChooser(MonsterType type):base()
		{
			this.type = type;
		}

		public override MonsterType choose()
		{
			return type;
		}
	}
}
