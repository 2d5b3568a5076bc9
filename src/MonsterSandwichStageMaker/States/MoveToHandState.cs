using MonsterSandwichStageMaker.System;

namespace MonsterSandwichStageMaker.States
{
    /// <summary>
    /// [Hand Phase]<br />
    /// - Take the chosen start outer, inner and end outer monsters back into the hand<br />
    /// - Count them into the context, which the next pass's config reads<br />
    /// - Set the hint node
    /// </summary>
    class MoveToHandState : State
    {
        public void Execute(Config config, Context context, BoardManager boardManager)
        {
            var chooser = config.moveToHandChooser;

            boardManager.MoveToHand(chooser.ChooseStartOuterMonster(context));
            context.outerMonsterTypeToHandCount++;

            foreach (Node innerNode in chooser.ChooseInnerMonster(context))
            {
                boardManager.MoveToHand(innerNode);
                context.innerMonsterTypeToHandCount[innerNode.monster.type]++;
            }

            foreach (Node endOuterNode in chooser.ChooseOuterMonster(context))
            {
                boardManager.MoveToHand(endOuterNode);
                context.outerMonsterTypeToHandCount++;
            }

            // A pattern without branches clears nothing, so a hint on it would show a useless
            // move; the hint of the previous pass is kept instead.
            if (context.branches.Count > 0)
            {
                context.hintNode = chooser.GetHintNode(context);
                boardManager.SetHintNode(context.hintNode);
            }
        }
    }
}
