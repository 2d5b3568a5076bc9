using MonsterSandwichStageMaker.System;
using MonsterSandwichStageMaker.Utils;

namespace MonsterSandwichStageMaker.States
{
    /// <summary>
    /// [Preparation Phase]<br />
    /// - Decide the outer monster type shared by every branch of the pattern
    /// </summary>
    class FixOuterMonsterTypeState : State
    {
        public void Execute(Config config, Context context, BoardManager boardManager)
        {
            context.outerMonsterType = config.outerMonsterTypeChooser.choose();

            Logger.GetInstance().WriteLine($"Outer monster = {context.outerMonsterType}");
        }
    }
}
