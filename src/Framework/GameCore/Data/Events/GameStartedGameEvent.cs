/*
 * Game-start event carrying the initial game data; clones copy the base fields and a deep copy of
 * gameData, and ToString prints the type, eventType, roomId and gameData.
 */
using System;
using ProtoBuf;
using Framework.Photon;

namespace Framework.GameCore.Data.Events
{
    [ProtoContract]
    public class GameStartedGameEvent : GameEventBase
    {
        [ProtoMember(1)]
        public GameDataBase gameData;

		public GameStartedGameEvent() : base()
		{
            eventType = (int)BaseGameEventType.GameStarted;
		}

		public override ProtoEvent MakeClone()
		{
			var clone = new GameStartedGameEvent();
			CopyParameters(clone);
			return clone;
		}

		protected override void CopyParameters(ProtoEvent targetEvent)
		{
			base.CopyParameters(targetEvent);
			var target = (GameStartedGameEvent)targetEvent;
            // A clone without game data is refused: a bare Exception is thrown after the base
            // fields are copied but before anything is assigned to gameData on the target.
            if (gameData == null)
                throw new Exception();
			target.gameData = gameData.MakeClone();
		}

        public override string ToString()
        {
            return string.Format("[{0} eventType={1}, roomId={2}, gameData={3}]",
                                 GetType().Name,
                                 eventType, roomId, gameData);
        }
    }
}
