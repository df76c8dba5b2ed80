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
		
        public virtual PlayerDataBase MakeClone()
        {
            PlayerDataBase clone = new PlayerDataBase();
            CopyParameters(clone);
            return clone;
        }

        protected virtual void CopyParameters(PlayerDataBase target)
        {
            PlayerDataBase ptarget = target as PlayerDataBase;
            ptarget.id = id;
            ptarget.userId = userId;
            ptarget.userName = userName;
        }
    }
}
