using MonsterSandwichStageMaker.System;
using MonsterSandwichStageMaker.Utils;

namespace MonsterSandwichStageMaker.States
{
    /// <summary>
    /// [Preparation Phase]<br />
    /// - Decide the cell of the start outer monster among the empty cells<br />
    /// The position is null when no cell is empty; FixBranchState may still move it.
    /// </summary>
    class FixStartOuterMonsterPosState : State
    {
        public void Execute(Config config, Context context, BoardManager boardManager)
        {
            context.startOuterMonsterPos = boardManager.FindEmptyBoardPosByRandom();

            Logger.GetInstance().WriteLine($"Start pos = {context.startOuterMonsterPos}");
        }
    }
}
