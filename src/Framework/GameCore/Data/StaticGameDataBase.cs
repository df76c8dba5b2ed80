using Framework.GameCore.Data;
using Framework.Common;
using ProtoBuf;

namespace Framework.GameCore.Data
{
    [ProtoContract]
    public abstract class StaticGameDataBase : IHaveID<string>
    {
        /// <summary>
        /// Serves as the IHaveID&lt;string&gt; key for this data object.
        /// </summary>
        public abstract string id { get; }

        public abstract StaticGameDataBase MakeClone();
    }
}
