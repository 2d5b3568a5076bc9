/*
 * Data-contract shape for an exported stage that keeps positions as BoardPos.
 * BoardManager.ToBoardStage fills it, with types flattened row by row, pieces and enablePieces
 * indexed by monster type, and max taken from the count of monsters sent to hand.
 */
using System.Runtime.Serialization;

namespace MonsterSandwichStageMaker.System {
    [DataContract]
    internal class BoardStage {
        [DataMember]
        public int id;
        [DataMember]
        public int sectionId;
        [DataMember]
        public int column;
        [DataMember]
        public int row;
        [DataMember]
        public int[] types;
        [DataMember]
        public int[] pieces;
        [DataMember]
        public bool[] enablePieces;
        [DataMember]
        public int max; 
        [DataMember]
        public BoardPos[] targets;
        [DataMember]
        public BoardPos[] fallFaces;
        [DataMember]
        public BoardPos hint;

        // にゃんジュークボックスのためのフィールド
        [DataMember]
        public bool tutorial;
        [DataMember]
        public string tutorialImageName;
        [DataMember]
        public string tutorialAnimationStateName;

    
        public BoardStage() { }
    }
}
