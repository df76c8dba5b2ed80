/*
 * Adds no fields to its base; MakeClone only creates a GameData and runs the inherited
 * CopyParameters.
 */
using Framework.GameCore.Data;
using Games.Common.Data;
using ProtoBuf;

namespace Games.M3W.Data
{
	[ProtoContract]
	public class GameData : M3GameDataBase
	{
		public GameData()
		{}

		public override GameDataBase MakeClone()
		{
			var clone = new GameData();
			CopyParameters(clone);
			return clone;
		}
	}
}
