using MonsterSandwichStageMaker.System;

namespace MonsterSandwichStageMaker.States
{
    /// <summary>
    /// [Target Phase]<br />
    /// - Let the chooser mark inner nodes of each branch<br />
    /// - Put a crosshair on the board at every marked inner node
    /// </summary>
    class PlaceCrosshairState : State
    {
        public void Execute(Config config, Context context, BoardManager boardManager)
        {
            config.crosshairChooser.choose(context.branches);

            foreach (Branch branch in context.branches)
            {
                foreach (Node innerNode in branch.GetInnerNodes())
                {
                    if (innerNode.hasCrosshair)
                    {
                        boardManager.SetCrosshair(innerNode.pos);
                    }
                }
            }
        }
    }
}
