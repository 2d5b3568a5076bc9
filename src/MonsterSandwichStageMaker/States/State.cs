using MonsterSandwichStageMaker.System;

namespace MonsterSandwichStageMaker.States
{
    /// <summary>
    /// One step of a pattern pass; StageMaker runs the states in a fixed order on a shared context.
    /// </summary>
    interface State
    {
        void Execute(Config config, Context context, BoardManager boardManager);
    }
}
