/*
 * Defines one kind of board unit as a protobuf contract with an id, a colour and an integer grade;
 * MakeClone copies all three fields into a new instance.
 */
using Framework.GameCore.Data;
using Games.Common.Data;
using ProtoBuf;

#pragma warning disable 660,661

namespace Games.M3W.Data.Static
{
    [ProtoContract()]
    public class UnitType
    {
        public UnitType()
        {
        }

        [ProtoMember(1)]
        public string id;

        [ProtoMember(2)]
        public ElementColor color;

        [ProtoMember(3)]
        public int grade;

        /// <summary>
        /// All three fields are a string or value types, so a member-wise copy is enough for a full
        /// deep copy.
        /// </summary>
        public UnitType MakeClone()
        {
            return new UnitType
            {
                id = id,
                color = color,
                grade = grade
            };
        }
    }
}
