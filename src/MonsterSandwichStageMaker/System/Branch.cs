/*
 * Holds an ordered run of nodes along with the node chosen as its end outer monster, and answers
 * crosshair questions about the inner nodes that come before that end. SetEndOuterNode must be
 * called before GetInnerNodes, CountCrosshairs or HasCrosshair, which throw otherwise.
 * AnalyzeMonstersPlacement must run before IsValidForMonstersPlacement, whose candidate list is
 * null until then.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using MonsterSandwichStageMaker.Monsters;

namespace MonsterSandwichStageMaker.System {
    internal class Branch {
        public readonly List<Node> nodes;
        private Node endOuterNode;

        public List<Node> endOuterMonsterCandidateNodes;

        public Branch () {
            this.nodes = new List<Node> ();
        }

        public void Add(Node node) {
            this.nodes.Add (node);
        }

        public void SetEndOuterNode(Node node) {
            this.endOuterNode = node;
        }

        public bool HasCrosshair() {
            return this.CountCrosshairs () > 0;
        }

        public int CountCrosshairs() {
            var count = 0;
            foreach (var n in this.GetInnerNodes()) {
                if (n.hasCrosshair) {
                    count++;
                }
            }
            return count;
        }

        public bool HasCrosshairOnStartInnerNode() {
            return this.nodes [0].hasCrosshair;
        }

        public bool HasCrosshairOnEndInnerNode() {
            // Reads the node just before the end outer node in the list.
            return this.nodes [this.GetIndexOfEndOuterNode () - 1].hasCrosshair;
        }

        public List<Node> GetInnerNodes() {
            if (this.endOuterNode == null) {
                throw new Exception ("EndOuterNode must be set before calling this method.");
            }

            var list = new List<Node> ();
            // Stops at the first node that is the same object as endOuterNode; if that node is not
            // in the list, every node is returned.
            foreach (var n in this.nodes) {
                if (n == this.endOuterNode) {
                    break;
                }

                list.Add (n);
            }

            return list;
        }

        public int GetIndexOfEndOuterNode() {
            var endOuterNode = this.GetEndOuterNode ();
            var idx = this.nodes.FindIndex (n => {
                return n.pos == endOuterNode.pos;
            });
            return idx;
        }

        public Node GetEndOuterNode() {
            return this.endOuterNode;
        }

        public void AnalyzeMonstersPlacement() {
            this.endOuterMonsterCandidateNodes = new List<Node> ();

            if (this.nodes.Count == 0) {
                return;
            }

            if (this.nodes.Count == 1) {
                return;
            }

            // Starts at index 1, so the first node is never a candidate and an end outer monster
            // chosen from this list leaves at least one node before it; lists of zero or one node
            // leave the candidate list empty.
            for (var i = 1; i < this.nodes.Count; i++) {
                var node = this.nodes [i];
                if (node.type == NodeType.Empty) {
                    this.endOuterMonsterCandidateNodes.Add (node);
                }
            }
        }

        public bool IsValidForMonstersPlacement() {
            if (this.endOuterMonsterCandidateNodes.Count () == 0) {
                return false;
            }

            return true;
        }

        public override string ToString() {
            return string.Join (", ", (from n in this.nodes select n.ToString()).ToArray ());
        }
    }
}
