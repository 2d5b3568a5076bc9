using MonsterSandwichStageMaker.Monsters;
using MonsterSandwichStageMaker.System;
using MonsterSandwichStageMaker.System.Strategy.InnerMonsters;
using MonsterSandwichStageMaker.System.Strategy.Nodes;
using MonsterSandwichStageMaker.Utils;
using System.Collections.Generic;

namespace MonsterSandwichStageMaker.States
{
    /// <summary>
    /// [Adjustment Phase]<br />
    /// - Decide the end outer monster node of each of branches<br />
    /// - Decide the inner monsters of each of branches (Mostly done here)<br />
    /// - Put all start-end outer monsters on the board<br />
    /// - Put all inner monsters on the board
    /// </summary>
    class PlaceMonsterState : State
    {
        private Context context;
        private BoardManager boardManager;
        private EndOuterNodeChooser endOuterNodeChooser;
        private InnerMonsterTypeChooser innerMonsterTypeChooser;
        private List<Branch> branches;
        private BoardPos startOuterMonsterPos;
        private MonsterType outerMonsterType;

        private Node startOuterMonsterNode;

        /// <summary>
        /// Do nothing
        /// </summary>
        public PlaceMonsterState() { }

        /// <summary>
        /// Implements it's own logic
        /// </summary>
        /// <param name="config">Chain of responsibility</param>
        /// <param name="context">All in one variable</param>
        /// <param name="boardManager">Board changer</param>
        public void Execute(Config config, Context context, BoardManager boardManager)
        {
            this.context = context;
            this.endOuterNodeChooser = config.endOuterNodeChooser;
            this.boardManager = boardManager;
            this.branches = context.branches;
            this.startOuterMonsterPos = context.startOuterMonsterPos;
            this.outerMonsterType = context.outerMonsterType;
            this.innerMonsterTypeChooser = config.innerMonsterTypeChooser;


            // The end node must be fixed before inner nodes are read, since GetInnerNodes is
            // called only after SetEndOuterNode has run on every branch.
            FixEndOuterMonsterNode();
            FixInnerMonster();

            // The start node is put first, then the end nodes, then the inner nodes, so any later
            // PutNodeAt on the same position is the one that stays on the board.
            this.startOuterMonsterNode = PutStartOuterMonster();
            PutEndOuterMonster();
            PutInnerMonster();

            UpdateContext();
        }

        /// <summary>
        /// Append new field into context
        /// </summary>
        private void UpdateContext()
        {
            context.startOuterMonsterNode = startOuterMonsterNode;
        }

        /// <summary>
        /// Decide the end outer monster node of each branch based on 'endOuterMonsterCandidateNodes'
        /// </summary>
        private void FixEndOuterMonsterNode()
        {
            foreach (Branch branch in branches)
            {
                // The chosen node is marked EndOuterMonster here, but a separate node with the
                // same position is what gets put on the board later.
                Node node = endOuterNodeChooser.choose(branch.endOuterMonsterCandidateNodes);

                node.type = NodeType.EndOuterMonster;
                branch.SetEndOuterNode(node);
            }
        }

        /// <summary>
        /// Decide the inner monsters side of each branch
        /// </summary>
        private void FixInnerMonster()
        {
            foreach (Branch branch in branches)
            {
                List<Node> innerNodes = branch.GetInnerNodes();

                // The colour depends only on the shared outer monster type, so every branch looks
                // for the same opposite colour.
                var color = MonsterInfo.GetColor(this.outerMonsterType);
                var oppositeColor = MonsterInfo.GetOppositeColor(color);

                // One type is chosen per branch, so each branch is filled with a single kind of
                // monster, while two branches may end up with different kinds.
                MonsterType innerMonsterType = innerMonsterTypeChooser.choose(oppositeColor);

                foreach (Node innerNode in innerNodes)
                {
                    // Each inner node gets its own MonsterInfo, not one instance shared by the
                    // whole branch.
                    MonsterInfo monsterInfo = new MonsterInfo(innerMonsterType);

                    innerNode.monster = monsterInfo;
                    innerNode.type = NodeType.InnerMonster;
                }
            }
        }

        /// <summary>
        /// Put the given outer monster on the board<br />
        /// Note that the outer monster is one, same node used by all branches
        /// </summary>
        private Node PutStartOuterMonster()
        {
            // Only one start node is created and returned, and every branch uses it as its opening
            // monster.
            MonsterInfo monsterInfo = new MonsterInfo(outerMonsterType);
            Node node = Node.CreateNode(NodeType.StartOuterMonster, monsterInfo, startOuterMonsterPos);

            boardManager.PutNodeAt(node, false);

            return node;
        }

        /// <summary>
        /// Put all end outer monsters on the board
        /// </summary>
        private void PutEndOuterMonster()
        {
            foreach (Branch branch in branches)
            {
                Node node = branch.GetEndOuterNode();
                MonsterInfo monsterInfo = new MonsterInfo(outerMonsterType);
                // A new node is built from the chosen position so that the board holds a node
                // carrying the outer monster type.
                Node endOuterMonsterNode = Node.CreateNode(NodeType.EndOuterMonster, monsterInfo, node.pos);

                Logger.GetInstance().WriteLine($"    node = {endOuterMonsterNode.type}, pos = {endOuterMonsterNode.pos}");

                boardManager.PutNodeAt(endOuterMonsterNode, false);
            }
        }

        /// <summary>
        /// Put all inner monsters on the board
        /// </summary>
        private void PutInnerMonster()
        {
            foreach(Branch branch in branches)
            {
                List<Node> innerNodes = branch.GetInnerNodes();

                foreach (Node innerNode in innerNodes)
                {
                    // Inner nodes are put as they are, so the board holds the same objects the
                    // branches refer to.
                    boardManager.PutNodeAt(innerNode, false);
                }
            }
        }
    }
}
