/*
 * Serializable board coordinate compared by value: two positions are equal when both indices
 * match, and the hash is derived from the same two numbers, so equal positions hash alike. Clone
 * is a member-wise copy, which for two ints copies everything.
 */
using System;
using System.Runtime.Serialization;

namespace MonsterSandwichStageMaker.System {
    [DataContract]
    internal class BoardPos: ICloneable, IEquatable<BoardPos> {
        [DataMember]
        public int columnIdx;
        [DataMember]
        public int rowIdx;
        public BoardPos(): this(0, 0) { }
        /// <summary>
        /// Parameters are row first, then column, although columnIdx is declared first.
        /// </summary>
        public BoardPos(int rowIdx, int column) {
            this.rowIdx = rowIdx;
            this.columnIdx = column;
        }

        object ICloneable.Clone() {
            return this.Clone ();
        }

        public BoardPos Clone() {
            return (BoardPos)this.MemberwiseClone ();
        }

        public bool Equals(BoardPos other) {
            if (other == null) {
                return false;
            }

            return this.columnIdx == other.columnIdx &&
                this.rowIdx == other.rowIdx;
        }

        public override bool Equals(object other) {
            if (other == null) {
                return false;
            }

            if (other is BoardPos) {
                return Equals (other as BoardPos);
            }

            return false;
        }

        /// <summary>
        /// Joins the indices before hashing, so (3, 12) becomes "3_12" and stays distinct from (31,
        /// 2), which becomes "31_2".
        /// </summary>
        public override int GetHashCode() {
            return (string.Empty + rowIdx + "_" + columnIdx).GetHashCode ();
        }

        public override string ToString() {
            return "( " + this.rowIdx + " , " + this.columnIdx + " )";
        }
    }

}
