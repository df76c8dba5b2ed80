/*
 * Four-part version number that can be serialized, parsed from a string, ordered and compared;
 * CompareTo defines the ordering and the relational operators are built on it, with < and <=
 * rejecting a null left side.
 */
using System;
using Framework.GameCore.Data;
using ProtoBuf;

namespace Framework.GameCore.Data
{
    [ProtoContract]
    public class VersionData : IComparable
    {
        [ProtoMember(1)]
        public int Major;

        [ProtoMember(2)]
        public int Minor;

        [ProtoMember(3)]
        public int Build;
        
        [ProtoMember(4)]
        public int Revision;

		public VersionData() {
		}

        public VersionData(int major, int minor, int build, int revision) {
            Major = major;
            Minor = minor;
            Build = build;
            Revision = revision;
        }

        /// <summary>
        /// Parsing goes through System.Version, which throws on a malformed string and reports
        /// missing parts as -1, so "1.2" yields Major 1, Minor 2, Build -1, Revision -1.
        /// </summary>
        public VersionData(string versionStr) {
            var v = new Version(versionStr);

            Major = v.Major;
            Minor = v.Minor;
            Build = v.Build;
            Revision = v.Revision;
        }
		
		public VersionData MakeClone() {
			return new VersionData() {
				Major = Major,
				Minor = Minor,
				Build = Build,
				Revision = Revision,
			};
		}
		
        public int CompareTo(Object version)
        {
            if (version == null)
            {
                return 1;
            }
            if (!(version is VersionData))
            {
                throw new ArgumentException("Arg_MustBeVersion");
            }
            VersionData v = (VersionData)version;
            if (this.Major != v.Major)
            {
                if (this.Major > v.Major)
                    return 1;
                else
                    return -1;
            }
            if (this.Minor != v.Minor)
            {
                if (this.Minor > v.Minor)
                    return 1;
                else
                    return -1;
            }
            if (this.Build != v.Build)
            {
                if (this.Build > v.Build)
                    return 1;
                else
                    return -1;
            }
            if (this.Revision == v.Revision)
                return 0;
            if (this.Revision > v.Revision)
                return 1;
            return -1;
        }
       

        public override bool Equals(Object obj)
        {
            if (obj == null)
                return false;
            if (!(obj is VersionData))
                return false;
            VersionData v = (VersionData)obj;

            if ((this.Major != v.Major) ||
               (this.Minor != v.Minor) ||
               (this.Build != v.Build) ||
               (this.Revision != v.Revision)
               )
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            int hash = 0;
            hash |= ((Major & 0x0f) << 28);
            hash |= ((Minor & 0xff) << 20);
            hash |= ((Build & 0xff) << 12);
            hash |= (Revision & 0xfff);
            return hash;
        }

        public override String ToString()
        {
            return "" + Major + "." + Minor + "." + Build + "." + Revision;
        }

        public static bool operator ==(VersionData v1, VersionData v2)
        {
            // The object casts avoid recursing into this operator; null equals only null,
            // otherwise Equals decides.
            if ((object)v1 == null)
                return (object)v2 == null;

            return v1.Equals(v2);
        }

        public static bool operator >(VersionData v1, VersionData v2)
        {
            // Defined by swapping the operands into <, so a null right-hand side lands on the null
            // check for v1 there and throws.
            return (v2 < v1);
        }

        public static bool operator >=(VersionData v1, VersionData v2)
        {
            return (v2 <= v1);
        }

        public static bool operator !=(VersionData v1, VersionData v2)
        {
            return !(v1 == v2);
        }

        public static bool operator <(VersionData v1, VersionData v2)
        {
            // Null on the left throws; null on the right gets 1 from CompareTo, so v < null is
            // false.
            if (v1 == (VersionData)null)
                throw new ArgumentNullException("v1");
            return (v1.CompareTo(v2) < 0);
        }

        public static bool operator <=(VersionData v1, VersionData v2)
        {
            if (v1 == (VersionData)null)
                throw new ArgumentNullException("v1");
            return (v1.CompareTo(v2) <= 0);
        }
    }
}
