/*
 * Represents one board cell: its kind, an optional monster, crosshair and fallen-rock flags, and a
 * position. The factories and Clone copy the position and monster, so a node never shares them
 * with its source. Equality compares type, monster type, both flags, and row and column.
 */
using System;
using MonsterSandwichStageMaker.Monsters;

namespace MonsterSandwichStageMaker.System
{
	class Node : ICloneable, IEquatable<Node>
	{
		public NodeType type;
		public MonsterInfo monster;
		public bool hasCrosshair;
		public bool hasFallenRock;
		public BoardPos pos;

		public Node( BoardPos pos)
		{
			this.type = NodeType.Empty;
			this.pos = pos;
		}

		object ICloneable.Clone()
		{
			return Clone ();
		}

		public static Node CreateNode( NodeType type, MonsterInfo monster, BoardPos pos )
		{
			// The pos and monster are copied, not shared, so later edits to the originals don't
			// reach this node; monster must be non-null here.
			Node node = new Node (pos.Clone());
			node.type = type;
			node.monster = monster.Clone ();
			return node;
		}

		/// <summary>
		/// A grid item type outside the five handled cases leaves the node Empty with no monster.
		/// </summary>
		public static Node CreateStageItemNode( GridItemType type, BoardPos pos )
		{
			Node node = new Node (pos.Clone());
			switch( type )
			{
			case GridItemType.ItemEgg:
				node.type = NodeType.ItemEgg;
				break;
			case GridItemType.ItemHeart:
				node.type = NodeType.ItemHeart;
				break;
			case GridItemType.ItemHint:
				node.type = NodeType.ItemHint;
				break;
			case GridItemType.ItemKey:
				node.type = NodeType.ItemKey;
				break;
			case GridItemType.ItemRewind:
				node.type = NodeType.ItemRewind;
				break;
			}
			return node;
		}

		public override string ToString()
		{
			return "Node type = " + type + ", monster = " + monster + ", crosshair = " + hasCrosshair + ", fallenRock = " + hasFallenRock +
				", pos = " + pos.ToString ();
		}

		/// <summary>
		/// A null monster stays null in the copy; every other field is copied across.
		/// </summary>
		public Node Clone()
		{
			Node node = new Node (pos.Clone ());
			if (monster != null) {
				node.monster = monster.Clone ();
			}
			node.type = type;
			node.hasCrosshair = hasCrosshair;
			node.hasFallenRock = hasFallenRock;

			return node;
		}

		/// <summary>
		/// Row and column are compared directly rather than through BoardPos equality. The monster
		/// is read on both sides, so both nodes need one.
		/// </summary>
		public bool Equals(Node other)
		{
			if (other == null) {
				return false;
			}

			return this.type == other.type &&
				this.monster.type == other.monster.type && 
				this.hasCrosshair == other.hasCrosshair &&
				this.hasFallenRock == other.hasFallenRock && 
				this.pos.rowIdx == other.pos.rowIdx && 
				this.pos.columnIdx == other.pos.columnIdx;
		}

		public override bool Equals(Object other)
		{
			if (other == null) {
				return false;
			}

			if (other is Node)
				return Equals (other as Node);

			return false;
		}

		/// <summary>
		/// Joins the field hashes, the flags as 0 or 1, and the position text with underscores,
		/// then hashes the resulting string.
		/// </summary>
		public override int GetHashCode()
		{
			string str = string.Empty + type.GetHashCode() + "_" + monster.GetHashCode () + "_" +
				(hasCrosshair == false ? 0 : 1) + "_" + (hasFallenRock == false ? 0 : 1) + "_" + pos.ToString();
			
			return str.GetHashCode ();
		}
	}
}
