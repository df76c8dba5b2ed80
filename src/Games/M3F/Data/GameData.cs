/*
 * Protobuf game data for this mode; MakeClone copies base fields through CopyParameters.
 */
using ProtoBuf;
using Framework.GameCore.Data;
using Games.Common.Data;

namespace Games.M3F.Data
{
	[ProtoContract]
	public class GameData : M3GameDataBase
	{
		public GameData()
		{
		}

		public override GameDataBase MakeClone()
		{
			var target = new GameData();
			CopyParameters(target);
			return target;
		}
	}
}
