using ProtoBuf;
using Framework.Common;
using Framework.GameCore.Data;

namespace Framework.GameCore.Data
{
    [ProtoContract]
    public class PlayerDataBase 
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public string userId;

        [ProtoMember(3)]
        public string userName;

		public PlayerDataBase()
        {
		}
		
        /// <summary>
        /// Subclasses override to create their own type, then chain CopyParameters.
        /// </summary>
        public virtual PlayerDataBase MakeClone()
        {
            PlayerDataBase clone = new PlayerDataBase();
            CopyParameters(clone);
            return clone;
        }

        protected virtual void CopyParameters(PlayerDataBase target)
        {
            // Fields are values or immutable strings, so plain copying is a full clone.
            target.id = id;
            target.userId = userId;
            target.userName = userName;
        }
    }
}
