using MonsterSandwichStageMaker.Monsters;
using System.Collections.Generic;
using System.Linq;

namespace MonsterSandwichStageMaker.System
{
    /// <summary>
    /// Wrapper for backup<br />
    /// </summary>
    internal class BoardHistory
    {
        public Node[,] nodes;
        /// <summary>Count of columns of current board</summary>
        public int column;
        /// <summary>Count of rows of current board</summary>
        public int row;
        /// <summary>The list of initial monster contained do the player</summary>
        public Dictionary<MonsterType, int> hands;

        /// <summary>
        /// Create board with nodes<br />
        /// Set row and column of current board
        /// </summary>
        /// <param name="row"></param>
        /// <param name="column"></param>
        public BoardHistory(int row, int column)
        {
            this.row = row;
            this.column = column;
            InitNodes();
        }

        /// <summary>
        /// Init nodes with given row and column
        /// </summary>
        private void InitNodes()
        {
            // Arrays are indexed as [row, column], so BoardPos takes the row index first.
            nodes = new Node[row, column];

            for (int i = 0; i < row; ++i)
            {
                for (int j = 0; j < column; ++j)
                {
                    // Every cell starts as its own empty node, so no entry in the array is null
                    // after construction.
                    nodes[i, j] = new Node(new BoardPos(i, j));
                }
            }
        }

        /// <summary>
        /// Overwrite hands in this history wrapper<br />
        /// This history can be used as backup of hands in Context instance
        /// </summary>
        /// <param name="hands"></param>
        public void SetHands(Dictionary<MonsterType, int> hands)
        {
            // The entries are copied into a new dictionary, so changing the caller's hands
            // afterwards leaves this backup unchanged.
            this.hands = hands.ToDictionary(entry => entry.Key, entry => entry.Value);
        }
    }
}
