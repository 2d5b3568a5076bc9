using MonsterSandwichStageMaker.System;
using MonsterSandwichStageMaker.Utils;

namespace MonsterSandwichStageMaker.States
{
    /// <summary>
    /// [Final Phase]<br />
    /// - Put each stage item of the config on a random empty cell<br />
    /// Items that find no empty cell are left out.
    /// </summary>
    class FinalState : State
    {
        public void Execute(Config config, Context context, BoardManager boardManager)
        {
            if (config.stageItems == null)
            {
                return;
            }

            foreach (GridItemType item in config.stageItems)
            {
                BoardPos pos = boardManager.FindEmptyBoardPosByRandom();
                if (pos == null)
                {
                    Logger.GetInstance().WriteLine($"No empty cell for {item}");
                    continue;
                }

                boardManager.PutStageItem(item, pos);
                Logger.GetInstance().WriteLine($"Item {item} @ {pos}");
            }
        }
    }
}
