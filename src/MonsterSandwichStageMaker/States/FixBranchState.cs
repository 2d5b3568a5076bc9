using System.Collections.Generic;
using MonsterSandwichStageMaker.System;
using MonsterSandwichStageMaker.Utils;

namespace MonsterSandwichStageMaker.States
{
    /// <summary>
    /// [Preparation Phase]<br />
    /// - Walk the board from the start cell along each direction the outer monster searches<br />
    /// - Keep the branches that can hold an end outer monster as candidates<br />
    /// - Let the chooser pick the branches of the pattern<br />
    /// When the start cell gives no valid branch, the other empty cells are tried in random order.
    /// When none gives one, the pattern keeps its start cell and gets no branch at all.
    /// </summary>
    class FixBranchState : State
    {
        private BoardManager boardManager;
        private int[,] searchGridPath;

        public void Execute(Config config, Context context, BoardManager boardManager)
        {
            this.boardManager = boardManager;

            GridItemManager gridItemManager = GridItemManager.GetInstance();
            GridItemType gridItemType = gridItemManager.GetGridItemTypeByGridItemId((int)context.outerMonsterType + 1);
            this.searchGridPath = gridItemManager.GetSearchGridPath(gridItemType);

            List<BoardPos> triedPositions = new List<BoardPos>();
            List<Branch> candidateBranches = new List<Branch>();
            BoardPos startPos = context.startOuterMonsterPos;

            while (startPos != null)
            {
                candidateBranches = FindValidBranches(startPos);
                if (candidateBranches.Count > 0)
                {
                    break;
                }

                Logger.GetInstance().WriteLine($"No branch from {startPos}");
                triedPositions.Add(startPos);
                startPos = FindUntriedStartPosByRandom(triedPositions);
            }

            context.candidateBranches = candidateBranches;

            if (candidateBranches.Count == 0)
            {
                // Only the start monster is placed; the original start cell is kept since it is
                // still empty (or null when the board is full).
                Logger.GetInstance().WriteLine("No branch from any empty cell");
                context.branches = new List<Branch>();
                return;
            }

            context.startOuterMonsterPos = startPos;
            // The chooser removes what it picks from the list it gets, so it gets a copy and the
            // context keeps every candidate.
            context.branches = config.branchChooser.choose(new List<Branch>(candidateBranches));
        }

        /// <summary>
        /// One branch per search direction, in the order of the search path, keeping the valid
        /// ones.
        /// </summary>
        private List<Branch> FindValidBranches(BoardPos startPos)
        {
            List<Branch> branches = new List<Branch>();

            for (int i = 0; i < searchGridPath.GetLength(0); i++)
            {
                // The path holds column and row offsets, in the order GridPos takes them.
                Branch branch = CreateBranch(startPos, searchGridPath[i, 1], searchGridPath[i, 0]);
                branch.AnalyzeMonstersPlacement();

                if (branch.IsValidForMonstersPlacement())
                {
                    branches.Add(branch);
                }
            }

            return branches;
        }

        /// <summary>
        /// Collects the nodes from the cell next to the start up to the edge of the board or the
        /// first cell an inner monster cannot be put on.
        /// </summary>
        private Branch CreateBranch(BoardPos startPos, int rowStep, int columnStep)
        {
            Branch branch = new Branch();
            BoardPos pos = new BoardPos(startPos.rowIdx + rowStep, startPos.columnIdx + columnStep);

            while (boardManager.IsInBoard(pos))
            {
                Node node = boardManager.GetNodeAt(pos);
                if (!CanCoverWithInnerMonster(node))
                {
                    break;
                }

                branch.Add(node);
                pos = new BoardPos(pos.rowIdx + rowStep, pos.columnIdx + columnStep);
            }

            return branch;
        }

        /// <summary>
        /// Mirrors what BoardManager.PutNodeAt rejects for an inner monster.
        /// </summary>
        private bool CanCoverWithInnerMonster(Node node)
        {
            if (node.hasCrosshair || node.hasFallenRock)
            {
                return false;
            }

            switch (node.type)
            {
                case NodeType.Obstacle:
                case NodeType.ItemEgg:
                case NodeType.ItemHeart:
                case NodeType.ItemHint:
                case NodeType.ItemKey:
                case NodeType.ItemRewind:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Picks with the shared random among the cells a start outer monster can go on that were
        /// not tried yet, or returns null when none is left.
        /// </summary>
        private BoardPos FindUntriedStartPosByRandom(List<BoardPos> triedPositions)
        {
            List<BoardPos> positions = new List<BoardPos>();

            for (int r = 0; r < boardManager.row; r++)
            {
                for (int c = 0; c < boardManager.column; c++)
                {
                    BoardPos pos = new BoardPos(r, c);
                    Node node = boardManager.GetNodeAt(pos);

                    if (node.type == NodeType.Empty && !node.hasCrosshair && !node.hasFallenRock &&
                        !triedPositions.Contains(pos))
                    {
                        positions.Add(pos);
                    }
                }
            }

            if (positions.Count == 0)
            {
                return null;
            }

            return positions[StageMaker.random.Next(0, positions.Count)];
        }
    }
}
