/*
 * Serializable cell coordinate plus facing direction, used as a path step or placement; Equals and
 * == compare x, z and direction, and MakeClone gives an independent copy.
 */
using System;
using Framework.Common;
using Framework.GameCore.Data;
using Framework.GameCore.HexLib;
using ProtoBuf;

namespace Framework.GameCore.Data
{
    [Serializable]
    [ProtoContract]
    public class HexPositionData
    {
        [ProtoMember(1)]
        public int x;

        [ProtoMember(2)]
        public int z;

        [ProtoMember(3)]
        public HexDirection direction;

		public HexPositionData()
		{
		}

        public HexPositionData(int x, int z, HexDirection direction)
        {
            this.x = x;
            this.z = z;
            this.direction = direction;
        }

        /// <summary>
        /// Copies the numbers out of cellPoint, so later changes to that point do not affect this
        /// position.
        /// </summary>
        public HexPositionData(CellPoint cellPoint, HexDirection direction)
        {
            x = cellPoint.x;
            z = cellPoint.z;
            this.direction = direction;
        }

        public HexPositionData MakeClone()
        {
            return new HexPositionData()
            {
                x = x,
                z = z,
                direction = direction,
            };
        }

        public override string ToString()
        {
            return "{x=" + x + ", z=" + z + ", dir=" + direction + "}";
        }

        /// <summary>
        /// Returns a new CellPoint on each call; the direction is not carried over.
        /// </summary>
        public CellPoint ToCellPoint()
        {
            return new CellPoint(x, z);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            var pd = obj as HexPositionData;
            if ((System.Object)pd == null)
                return false;
           
            return x == pd.x && z == pd.z && direction == pd.direction;
        }
     
        public override int GetHashCode()
        {
            // The direction is folded in as its byte value; e.g. x 1, z 2 with direction byte 0
            // hashes to 1 ^ 2 ^ 0 = 3.
            return x ^ z ^ (byte)direction;
        }

        public static bool operator ==(HexPositionData left, HexPositionData right)
        {
			// Same null handling as CellPoint: same reference or both null is equal, exactly one
			// null is unequal.
			if (object.ReferenceEquals(left, right))
				return true;
			if ((object)left == null || (object)right == null)
				return false;

            return left.x == right.x && left.z == right.z && left.direction == right.direction;
        }

        public static bool operator !=(HexPositionData left, HexPositionData right)
        {
            return !(left == right);
        }
    }
}
