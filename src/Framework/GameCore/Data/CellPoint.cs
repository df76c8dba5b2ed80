/*
 * Serializable integer cell coordinate pair with value equality: Equals and == compare x and z, so
 * separate instances with the same numbers count as equal, and MakeClone gives an independent
 * copy.
 */
using System;
using Framework.Common;
using ProtoBuf;

namespace Framework.GameCore.Data
{
    [Serializable]
    [ProtoContract]
    public class CellPoint
    {
        [ProtoMember(1)]
        public int x;

        [ProtoMember(2)]
        public int z;

		
        public CellPoint() {
		}
		
        public CellPoint(int x, int z)
        {
            this.x = x;
            this.z = z;
        }

        public CellPoint MakeClone()
        {
            return new CellPoint()
            {
                x = x,
                z = z
            };
        }

        public override string ToString()
        {
            return "{" + x + "," + z + "}";
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            CellPoint cp = obj as CellPoint;
            if ((System.Object)cp == null)
                return false;
           
            return x == cp.x && z == cp.z;
        }
     
        public override int GetHashCode()
        {
            // Cells {1,2} and {2,1} both hash to 3, and every {n,n} hashes to 0; Equals still
            // tells them apart.
            return x ^ z;
        }

        public static bool operator ==(CellPoint left, CellPoint right)
        {
			// The reference check handles both-null and same-instance first; the casts to object
			// keep the null test from recursing into this operator.
			if (object.ReferenceEquals(left, right))
				return true;
			if ((object)left == null || (object)right == null)
				return false;

            return left.x == right.x && left.z == right.z;
        }

        public static bool operator !=(CellPoint left, CellPoint right)
        {
            return !(left == right);
        }
    }
}
