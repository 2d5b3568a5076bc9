using System;

namespace MonsterSandwichStageMaker.Monsters
{
	/// <summary>
	/// The monster carried by a node. Two infos are equal when their types are equal.
	/// </summary>
	class MonsterInfo
	{
		public MonsterType type;

		public MonsterInfo( MonsterType type )
		{
			this.type = type;
		}

		public MonsterInfo Clone()
		{
			return new MonsterInfo (type);
		}

		/// <summary>
		/// B1 to B4 are blue, R1 to R4 are red.
		/// </summary>
		public static MonsterColor GetColor( MonsterType type )
		{
			switch( type )
			{
			case MonsterType.B1:
			case MonsterType.B2:
			case MonsterType.B3:
			case MonsterType.B4:
				return MonsterColor.Blue;
			case MonsterType.R1:
			case MonsterType.R2:
			case MonsterType.R3:
			case MonsterType.R4:
				return MonsterColor.Red;
			default:
				throw new ArgumentOutOfRangeException ("type", type, "Unknown monster type.");
			}
		}

		public static MonsterColor GetOppositeColor( MonsterColor color )
		{
			return color == MonsterColor.Blue ? MonsterColor.Red : MonsterColor.Blue;
		}

		/// <summary>
		/// The type name, such as "B1".
		/// </summary>
		public override string ToString()
		{
			return type.ToString ();
		}

		public override bool Equals( Object other )
		{
			MonsterInfo info = other as MonsterInfo;
			if (info == null) {
				return false;
			}

			return this.type == info.type;
		}

		public override int GetHashCode()
		{
			return ((int)type).GetHashCode ();
		}
	}
}
