/*
 * Holds the shared record for one pattern, which each generation state fills in and ConfigFactory
 * later reads. innerMonsterTypeToHandCount starts with all eight monster types at zero.
 */
using System.Collections.Generic;
using MonsterSandwichStageMaker.Monsters;

namespace MonsterSandwichStageMaker.System
{
	class Context
	{
		public MonsterType outerMonsterType;
		public BoardPos startOuterMonsterPos;
		public List<Branch> candidateBranches; // 유저가 선택할 수 있는 후보 가지
		public List<Branch> branches;
		public Node hintNode;
		public Dictionary<MonsterType, int> innerMonsterTypeToHandCount = new Dictionary<MonsterType, int>(){
			{ MonsterType.B1, 0 },
			{ MonsterType.B2, 0 },
			{ MonsterType.B3, 0 },
			{ MonsterType.B4, 0 },
			{ MonsterType.R1, 0 },
			{ MonsterType.R2, 0 },
			{ MonsterType.R3, 0 },
			{ MonsterType.R4, 0 }
		};
		/// <summary>
		/// ConfigFactory reads this to add weight to the next pattern's inner monsters.
		/// </summary>
		public int outerMonsterTypeToHandCount;
		public Node startOuterMonsterNode;
	}
}
