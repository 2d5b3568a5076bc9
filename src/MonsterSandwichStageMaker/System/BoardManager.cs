/*
 * Holds the editable board for stage generation: a grid of cells, each a stack of nodes whose
 * first element is the visible one, plus running tallies of monsters sent to hand, reused from
 * hand and newly appearing. PutNodeAt, PutStageItem, MoveToHand and SetCrosshair either change the
 * top node or push a new one at index 0, so older nodes stay underneath and every query reads
 * index 0. ToStage and ToBoardStage pack the tallies, crosshairs and hint into a serializable
 * stage, flattening the grid row by row. The Print methods dump the same state through the shared
 * logger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MonsterSandwichStageMaker.Monsters;
using MonsterSandwichStageMaker.Utils;

namespace MonsterSandwichStageMaker.System {
    internal class BoardManager {
    
        public int row;
        public int column;
        /// <summary>
        /// Each cell is a stack of nodes with the newest at index 0; InitBoard seeds one node per
        /// cell and nothing in this class removes nodes, so First() on a cell always has an
        /// element.
        /// </summary>
        private List<Node>[,] board;
        /// <summary>
        /// Grows by one each time a placed monster goes to hand, either through MoveToHand or by
        /// being covered with an inner monster; exported as the stage's max and printed as Hand.
        /// </summary>
        private int placeableCount;
        public List<BoardHistory> history;
        /// <summary>
        /// Per monster type, the number currently in hand: raised when a placed monster goes to
        /// hand, lowered when PutNodeAt reuses one for an inner monster; exported as the stage's
        /// pieces.
        /// </summary>
        public Dictionary<MonsterType, int> hands;
        /// <summary>
        /// Per monster type, placements that did not come from hand: every outer monster, plus each
        /// inner monster placed with force or with none of its type in hand.
        /// </summary>
        public Dictionary<MonsterType, int> appearedCount;
        /// <summary>
        /// Every monster type ever placed, even if later moved to hand; becomes the stage's
        /// enablePieces flags.
        /// </summary>
        public HashSet<MonsterType> monstersInStage;
        /// <summary>
        /// Inner placements that consumed a monster from hand instead of counting as a new
        /// appearance.
        /// </summary>
        public int innerSubstitutedCount;

        /// <summary>
        /// Set through SetHintNode; while null, both export methods write position (0, 0) as the
        /// hint.
        /// </summary>
        public Node hintNode;

        /// <summary>
        /// Arguments are row then column. The tallies must exist before any placement, because
        /// PutNodeAt reads and writes hands[type] and appearedCount[type] through the dictionary
        /// indexer, which throws for a missing key.
        /// </summary>
        public BoardManager(int row, int column) {
            this.column = column;
            this.row = row;

            this.history = new List<BoardHistory>();
            this.monstersInStage = new HashSet<MonsterType> ();

            this.InitBoard ();
            this.InitHands ();
            this.InitAppearedCount ();
        }

        private void InitBoard() {
            // The first dimension is the row and the second the column, matching BoardPos.rowIdx
            // and columnIdx.
            this.board = new List<Node>[row, column];

            for (var r = 0; r < row; r++) {
                for (var c = 0; c < column; c++) {
                    var nodes = new List<Node> ();
                
                    nodes.Add(new Node (new BoardPos (r, c)));
                    
                    this.board [r, c] = nodes;
                }
            }
        }

        /// <summary>
        /// All eight monster types are added explicitly; a type left out here would make
        /// hands[type] throw in PutNodeAt and in PrintHands.
        /// </summary>
        private void InitHands() {
            this.hands = new Dictionary<MonsterType, int>();
            this.hands.Add (MonsterType.B1, 0);
            this.hands.Add (MonsterType.B2, 0);
            this.hands.Add (MonsterType.B3, 0);
            this.hands.Add (MonsterType.B4, 0);
            this.hands.Add (MonsterType.R1, 0);
            this.hands.Add (MonsterType.R2, 0);
            this.hands.Add (MonsterType.R3, 0);
            this.hands.Add (MonsterType.R4, 0);
        }

        /// <summary>
        /// Needs the same eight keys as hands, since placements increment appearedCount[type]
        /// directly.
        /// </summary>
        private void InitAppearedCount() {
            this.appearedCount = new Dictionary<MonsterType, int>();
            this.appearedCount.Add (MonsterType.B1, 0);
            this.appearedCount.Add (MonsterType.B2, 0);
            this.appearedCount.Add (MonsterType.B3, 0);
            this.appearedCount.Add (MonsterType.B4, 0);
            this.appearedCount.Add (MonsterType.R1, 0);
            this.appearedCount.Add (MonsterType.R2, 0);
            this.appearedCount.Add (MonsterType.R3, 0);
            this.appearedCount.Add (MonsterType.R4, 0);
        }

        /// <summary>
        /// Pushes newNode.Clone() onto the cell at newNode.pos. Cells whose top node has a
        /// crosshair, an obstacle or item, or a fallen rock are refused with an exception, and
        /// outer monsters are accepted only on an Empty top. force matters only for inner monsters,
        /// where it stops a matching monster being taken from hand.
        /// </summary>
        public void PutNodeAt(Node newNode, bool force = false) {
            var nodes = this.board [newNode.pos.rowIdx, newNode.pos.columnIdx];
            var currentNode = nodes.First ();

            if (currentNode.hasCrosshair) {
                throw new Exception ("Crosshair is already placed.");
            }

            if (currentNode.type == NodeType.Obstacle ||
                currentNode.type == NodeType.ItemEgg ||
                currentNode.type == NodeType.ItemHeart ||
                currentNode.type == NodeType.ItemHint ||
                currentNode.type == NodeType.ItemKey ||
                currentNode.type == NodeType.ItemRewind) {
                throw new Exception ("Obstacle is already placed.");
            }
            
            if (currentNode.hasFallenRock) {
                if (newNode.type == NodeType.StartOuterMonster) {
                    throw new NotImplementedException (string.Empty);
                } else {
                    throw new Exception ("Cannot put " + currentNode.type + " on FallenRock.");
                }
            }

            // Outer monsters always count as new appearances and never draw on the hand.
            if (newNode.type == NodeType.StartOuterMonster) {
                if (currentNode.type != NodeType.Empty) {
                    throw new Exception ("Cannot put a start outer monster on " + currentNode.type);
                }
                this.monstersInStage.Add (newNode.monster.type);
                nodes.Insert (0, newNode.Clone ());
                this.IncrementMonsterInAppearedCount (newNode.monster.type);
            } else if (newNode.type == NodeType.EndOuterMonster) {
                if (currentNode.type != NodeType.Empty) {
                    throw new Exception ("Cannot put an end outer monster on " + currentNode.type);
                }
                this.monstersInStage.Add (newNode.monster.type);
                nodes.Insert (0, newNode.Clone ());
                this.IncrementMonsterInAppearedCount (newNode.monster.type);
            } else if (newNode.type == NodeType.InnerMonster) {
                // アウターモンスターを高速でタップすると、put on lastInnerNodeによって
                // innerモンスターがStartOuterモンスターを上書きする問題を修正
                if (currentNode.type == NodeType.StartOuterMonster) {
                    // The covered monster's node stays in the cell but is relabelled as in hand,
                    // and the hand and placeable tallies both grow by one before the new inner
                    // node goes on top; the three branches differ only in which in-hand type they
                    // set.
                    this.IncrementMonsterInHand (currentNode.monster.type);
                    this.placeableCount++;
                    Logger.GetInstance ().WriteLine ("Hands (P) = " + placeableCount + " @ " + newNode.pos);
                    currentNode.type = NodeType.StartOuterMonsterInHand;
                    nodes.Insert (0, newNode.Clone ());
                } else if (currentNode.type == NodeType.EndOuterMonster) {
                    this.IncrementMonsterInHand (currentNode.monster.type);
                    this.placeableCount++;
                    Logger.GetInstance ().WriteLine ("Hands (P) = " + placeableCount + " @ " + newNode.pos);
                    currentNode.type = NodeType.EndOuterMonsterInHand;
                    nodes.Insert (0, newNode.Clone ());
                } else if (currentNode.type == NodeType.InnerMonster) {
                    this.IncrementMonsterInHand (currentNode.monster.type);
                    this.placeableCount++;
                    Logger.GetInstance ().WriteLine ("Hands (P) = " + placeableCount + " @ " + newNode.pos);
                    currentNode.type = NodeType.InnerMonsterInHand;
                    nodes.Insert (0, newNode.Clone ());
                } else if (currentNode.type == NodeType.Empty ||
                    currentNode.type == NodeType.StartOuterMonsterInHand ||
                    currentNode.type == NodeType.EndOuterMonsterInHand ||
                    currentNode.type == NodeType.InnerMonsterInHand) {
                    // An Empty top, or a monster already in hand, only needs the new node pushed;
                    // nothing moves to hand.
                    nodes.Insert (0, newNode.Clone ());
                }

                // Recorded for every inner placement, including ones supplied from hand.
                this.monstersInStage.Add (newNode.monster.type);

                // Because a covered monster reaches hand before this check, covering an inner B1
                // with a new inner B1 without force moves hands[B1] from 0 to 1 and back to 0,
                // adds one to innerSubstitutedCount and leaves appearedCount[B1] unchanged; with
                // force, hands[B1] stays at 1 and appearedCount[B1] rises instead.
                var inHandCount = this.hands [newNode.monster.type];
                if (inHandCount > 0 && !force) { // 手駒から始める
                    Logger.GetInstance ().WriteLine ("Substitute " + newNode.monster.type + " @ " + newNode.pos + " from hand");
                    this.hands [newNode.monster.type]--;
                    this.innerSubstitutedCount++;
                } else {
                    this.IncrementMonsterInAppearedCount (newNode.monster.type);
                }
            }
        }

        /// <summary>
        /// Pushes an item node only when the cell's top is Empty; any other cell is left as it is,
        /// with no exception, unlike PutNodeAt.
        /// </summary>
        public void PutStageItem(GridItemType type, BoardPos pos) {
            var node = Node.CreateStageItemNode (type, pos);
            var nodes = this.board [node.pos.rowIdx, node.pos.columnIdx];

            if (nodes [0].type == NodeType.Empty) {
                nodes.Insert (0, node.Clone ());
            }
        }

        /// <summary>
        /// Relabels the live monster on top of node's cell as in hand and copies that new type onto
        /// the caller's node so both agree, then adds one to that type's hand count and to
        /// placeableCount. The node stays in the cell, so afterwards IsEmpty is false there and
        /// GetTypes exports 0 for it. A top node that is not a live monster, including one already
        /// in hand, throws.
        /// </summary>
        public void MoveToHand(Node node) {
            var nodes = this.board [node.pos.rowIdx, node.pos.columnIdx];
            var firstNode = nodes.First ();

            if (firstNode.type == NodeType.StartOuterMonster) {
                firstNode.type = NodeType.StartOuterMonsterInHand;
                node.type = firstNode.type;
                this.IncrementMonsterInHand (firstNode.monster.type);
                this.placeableCount++;
                Logger.GetInstance ().WriteLine ("Hands (M) = " + placeableCount + " @ " + node.pos);
            } else if (firstNode.type == NodeType.InnerMonster) {
                firstNode.type = NodeType.InnerMonsterInHand;
                node.type = firstNode.type;
                this.IncrementMonsterInHand (firstNode.monster.type);
                this.placeableCount++;
                Logger.GetInstance ().WriteLine ("Hands (M) = " + placeableCount + " @ " + node.pos);
            } else if (firstNode.type == NodeType.EndOuterMonster) {
                firstNode.type = NodeType.EndOuterMonsterInHand;
                node.type = firstNode.type;
                this.IncrementMonsterInHand (firstNode.monster.type);
                this.placeableCount++;
                Logger.GetInstance ().WriteLine ("Hands (M) = " + placeableCount + " @ " + node.pos);
            } else {
                throw new Exception ("Node not found in board. " + firstNode + ", " + node);
            }
        }

        private void IncrementMonsterInHand(MonsterType monsterType) {
            this.hands [monsterType]++;
        }

        private void IncrementMonsterInAppearedCount(MonsterType monsterType) {
            this.appearedCount [monsterType]++;
        }

        /// <summary>
        /// Returns Clone() of the top node rather than the stored node. Unlike IsEmpty it does no
        /// bounds check, so a position outside the grid throws IndexOutOfRangeException.
        /// </summary>
        public Node GetNodeAt(BoardPos pos) {
            var nodes = this.board [pos.rowIdx, pos.columnIdx];
            var firstNode = nodes.First ();
            return firstNode.Clone ();
        }

        /// <summary>
        /// Bounds are inclusive at 0 and exclusive at row and column; on a 5-row, 4-column board
        /// (4, 3) is inside and (5, 0) is not.
        /// </summary>
        public bool IsInBoard(BoardPos pos) {
            if (0 <= pos.rowIdx &&
                pos.rowIdx < this.row &&
                0 <= pos.columnIdx &&
                pos.columnIdx < this.column) {
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Positions outside the grid count as not empty, so callers can probe neighbours without
        /// checking bounds first; a monster in hand also makes a cell not empty.
        /// </summary>
        public bool IsEmpty(BoardPos pos) {
            if (!this.IsInBoard (pos)) {
                return false;
            }
        
            var node = this.GetNodeAt(pos);
            if (node.type != NodeType.Empty) {
                return false;
            } else {
                return true;
            }
        }

        /// <summary>
        /// Only the top node's flag is read, and PutNodeAt refuses such cells, so a monster
        /// placement never covers a crosshair.
        /// </summary>
        public bool HasCrosshair(BoardPos pos) {
            var nodes = this.board [pos.rowIdx, pos.columnIdx];
            if (nodes.First ().hasCrosshair) {
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// The flag set here is what GetTargets and GetGridPosTargets export and what makes
        /// PutNodeAt reject the cell.
        /// </summary>
        public void SetCrosshair(BoardPos pos) {
            var nodes = this.board [pos.rowIdx, pos.columnIdx];
            nodes.First ().hasCrosshair = true;
        }

        /// <summary>
        /// Takes raw row and column indices rather than a BoardPos, and checks only the top node's
        /// type.
        /// </summary>
        public bool IsAllClear(int row, int column) {
            var nodes = this.board [row, column];
            return nodes.First ().type == NodeType.Empty;
        }

        /// <summary>
        /// Rows are printed from the highest index down, so row 0 appears at the bottom. A live
        /// monster prints a crosshair marker C or a space, then its text; every other cell,
        /// including items and monsters in hand, prints four spaces. Each cell is followed by a
        /// bar.
        /// </summary>
        public void PrintBoard() {
            for (var r = this.row - 1; r >= 0; r--) {
                if (r == this.row - 1) {
                    Logger.GetInstance ().WriteLine ("------------------------------");
                }

                for (var c = 0; c < this.column; c++) {
                    var nodes = this.board [r, c];
                    var firstNode = nodes.First ();

                    if (firstNode.type == NodeType.StartOuterMonster ||
                        firstNode.type == NodeType.InnerMonster ||
                        firstNode.type == NodeType.EndOuterMonster) {
                        Logger.GetInstance ().Write ((firstNode.hasCrosshair ? "C": " ") + firstNode.monster.ToString () + " ");

                    } else {
                        Logger.GetInstance ().Write ("    ");
                    }

                    Logger.GetInstance ().Write ("|");

                    // After the last column the cell row is ended and a separator is started; the
                    // WriteLine after the column loop finishes that separator line.
                    if (c == this.column - 1) {
                        Logger.GetInstance ().WriteLine (string.Empty);
                        Logger.GetInstance ().Write ("------------------------------");
                    }
                }

                Logger.GetInstance ().WriteLine (string.Empty);
            }

            Logger.GetInstance ().WriteLine ("Hand = " + placeableCount);
            Logger.GetInstance ().WriteLine ("Substitute = " + innerSubstitutedCount);
            if (hintNode != null) {
                Logger.GetInstance ().WriteLine ("Hint = " + hintNode);
            } else {
                Logger.GetInstance ().WriteLine ("Hint = null");
            }
            
        }

        /// <summary>
        /// Prints hand counts in two lines, the B types first, then the R types.
        /// </summary>
        public void PrintHands() {
            Logger.GetInstance ().WriteLine ("Hand >");
            Logger.GetInstance ().WriteLine (
                "B1 = " + this.hands [MonsterType.B1] +
                ", B2 = " + this.hands [MonsterType.B2] +
                ", B3 = " + this.hands [MonsterType.B3] +
                ", B4 = " + this.hands [MonsterType.B4]);
            Logger.GetInstance ().WriteLine (
                "R1 = " + this.hands [MonsterType.R1] +
                ", R2 = " + this.hands [MonsterType.R2] +
                ", R3 = " + this.hands [MonsterType.R3] +
                ", R4 = " + this.hands [MonsterType.R4]);
        }

        public void PrintAppeared() {
            Logger.GetInstance ().WriteLine ("Appeared >");
            Logger.GetInstance ().WriteLine (
                "B1 = " + this.appearedCount [MonsterType.B1] +
                ", B2 = " + this.appearedCount [MonsterType.B2] +
                ", B3 = " + this.appearedCount [MonsterType.B3] +
                ", B4 = " + this.appearedCount [MonsterType.B4]);
            Logger.GetInstance ().WriteLine (
                "R1 = " + this.appearedCount [MonsterType.R1] +
                ", R2 = " + this.appearedCount [MonsterType.R2] +
                ", R3 = " + this.appearedCount [MonsterType.R3] +
                ", R4 = " + this.appearedCount [MonsterType.R4]);
        }

        /// <summary>
        /// Builds the Stage form, in which every position becomes a GridPos built with the column
        /// index first. The hint falls back to (0, 0), sectionId is always 1, the tutorial fields
        /// are off and fallFaces is null; max takes placeableCount and pieces the hand counts.
        /// </summary>
        public Stage ToStage() {
            var stage = new Stage ();
            stage.row = this.row;
            stage.column = this.column;
            stage.fallFaces = null;
            if (this.hintNode != null) {
                stage.hint = this.boardPos2GridPos (this.hintNode.pos);
            } else {
                stage.hint = new GridPos (0, 0);
            
            }
            stage.max = this.placeableCount;
            stage.pieces = this.GetPieces ();
            stage.enablePieces = this.GetEnablePieces ();
            stage.sectionId = 1;
            stage.targets = this.GetGridPosTargets ();
            stage.tutorial = false;
            stage.tutorialAnimationStateName = null;
            stage.tutorialImageName = null;
            stage.types = this.GetTypes ();

            return stage;
        }

        /// <summary>
        /// Swaps the order: row 2, column 5 becomes new GridPos(5, 2).
        /// </summary>
        private GridPos boardPos2GridPos(BoardPos pos) {
            return new GridPos (pos.columnIdx, pos.rowIdx);
        }

        /// <summary>
        /// Same content as ToStage but keeps BoardPos values, so targets and hint keep row and
        /// column as they are.
        /// </summary>
        public BoardStage ToBoardStage() {
            var stage = new BoardStage ();
            stage.row = this.row;
            stage.column = this.column;
            stage.fallFaces = null;
            if (this.hintNode != null) {
                stage.hint = this.hintNode.pos;
            } else {
                stage.hint = new BoardPos (0, 0);

            }
            stage.max = this.placeableCount;
            stage.pieces = this.GetPieces ();
            stage.enablePieces = this.GetEnablePieces ();
            stage.sectionId = 1;
            stage.targets = this.GetTargets ();
            stage.tutorial = false;
            stage.tutorialAnimationStateName = null;
            stage.tutorialImageName = null;
            stage.types = this.GetTypes ();

            return stage;
        }

        /// <summary>
        /// Eight slots indexed by (int)MonsterType, so each key in hands must cast to 0..7 or the
        /// assignment throws; a slot with no key stays 0.
        /// </summary>
        private int[] GetPieces() {
            var pieces = new int[8];

            foreach (MonsterType key in this.hands.Keys) {
                var count = this.hands [key];
                pieces [(int)key] = count;
            }

            return pieces;
        }

        /// <summary>
        /// A slot is true once that type has been placed, even if every one of them is now in hand.
        /// </summary>
        private bool[] GetEnablePieces() {
            var enablePieces = new bool[8];

            foreach (MonsterType key in this.monstersInStage.ToArray ()) {
                enablePieces [(int)key] = true;
            }

            return enablePieces;
        }
    
        /// <summary>
        /// Scans from row 0 upward and column 0 rightward, collecting the top node's position
        /// wherever a crosshair is set, so targets come out in row-major order.
        /// </summary>
        private BoardPos[] GetTargets() {
            var targets = new List<BoardPos> ();

            for (var r = 0; r < this.row; r++) {
                for (var c = 0; c < this.column; c++) {
                    var nodes = this.board [r, c];
                    if (nodes [0].hasCrosshair) {
                        targets.Add (nodes [0].pos);
                    }
                }
            }
            return targets.ToArray ();
        }

        /// <summary>
        /// Same scan as GetTargets, turning each hit into a GridPos with the column first, as
        /// boardPos2GridPos does.
        /// </summary>
        private GridPos[] GetGridPosTargets() {
            var targets = new List<GridPos> ();

            BoardPos targetBPos = null;
            for (var r = 0; r < this.row; r++) {
                for (var c = 0; c < this.column; c++) {
                    var nodes = this.board [r, c];
                    if (nodes [0].hasCrosshair) {
                        targetBPos = nodes [0].pos;
                        targets.Add(new GridPos(targetBPos.columnIdx, targetBPos.rowIdx));
                    }
                }
            }
            return targets.ToArray ();
        }

        /// <summary>
        /// Flattens the top nodes row by row from row 0, so cell (r, c) lands at index r * column +
        /// c; on a 3-column board, (1, 2) is index 5. Live monsters get ToTypeId of their type, the
        /// listed items and obstacles get fixed codes, and every other cell, including monsters in
        /// hand, gets 0.
        /// </summary>
        private int[] GetTypes() {
            var types = new List<int> ();

            for (var r = 0; r < this.row; r++) {
                for (var c = 0; c < this.column; c++) {
                    var nodes = this.board [r, c];
                    var node = nodes [0];

                    switch(node.type) {
                    case NodeType.StartOuterMonster:
                    case NodeType.InnerMonster:
                    case NodeType.EndOuterMonster:
                        types.Add (this.ToTypeId (node.monster.type));
                        break;
                    default:
                        if (node.type == NodeType.ItemEgg) {
                            types.Add (50);
                        } else if (node.type == NodeType.ItemHeart) {
                            types.Add (51);
                        } else if (node.type == NodeType.ItemHint) {
                            types.Add (52);
                        } else if (node.type == NodeType.ItemKey) {
                            types.Add (53);
                        } else if (node.type == NodeType.ItemRewind) {
                            types.Add (54);
                        } else if (node.type == NodeType.Obstacle) {
                            types.Add (11);
                        } else {
                            types.Add (0);
                        }
                        break;
                    }
                }
            }
            return types.ToArray ();
        }

        /// <summary>
        /// Adds one to the enum value so that 0 is left for cells without a live monster; an enum
        /// value of 0 exports as 1.
        /// </summary>
        private int ToTypeId(MonsterType monsterType) {
            return (int)monsterType + 1;
        }

        /// <summary>
        /// Collects clones of live top-of-cell monsters whose type MonsterInfo.GetColor maps to
        /// color; monsters in hand are skipped.
        /// </summary>
        public List<Node> GetNodesByColorMonster(MonsterColor color) {
            var targets = new List<Node> ();

            for (var r = 0; r < this.row; r++) {
                for (var c = 0; c < this.column; c++) {
                    var nodes = this.board [r, c];
                    var node = nodes [0];

                    switch(node.type) {
                    case NodeType.StartOuterMonster:
                    case NodeType.InnerMonster:
                    case NodeType.EndOuterMonster:
                        if (color == MonsterInfo.GetColor (node.monster.type)) {
                            targets.Add (node.Clone ());
                        }
                        break;
                    default:
                        break;
                    }
                }
            }

            return targets;
        }

        /// <summary>
        /// Gathers every cell whose top node is Empty and picks one uniformly with the shared
        /// StageMaker.random, whose upper bound is exclusive; a board with no Empty cell gives
        /// null. The result is the stored node's pos, not a clone.
        /// </summary>
        public BoardPos FindEmptyBoardPosByRandom() {
            var coords = new List<BoardPos> ();
            var board = this.board;
            for (var r = 0; r < board.GetLength(0); r++) {
                for (var c = 0; c < board.GetLength(1); c++) {
                    var nodes = board [r, c];
                    if (nodes[0].type == NodeType.Empty) {
                        coords.Add (nodes[0].pos);
                    }
                }
            }

            if (coords.Count == 0) {
                return null;
            }

            var idx = StageMaker.random.Next (0, coords.Count);

            return coords [idx];
        }

        /// <summary>
        /// Stores the reference as given; the export methods read only its pos.
        /// </summary>
        public void SetHintNode(Node node) {
            this.hintNode = node;
        }
    }

}
