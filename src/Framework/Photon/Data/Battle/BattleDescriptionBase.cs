/*
 * Battle setup with game type, name, rules and players keyed by string; MakeClone deep-copies the
 * rules and every player description, and ToString shows only the type name, gameType and
 * battleName.
 */
using ProtoBuf;
using System.Collections.Generic;
using Framework.GameCore.Data;

namespace Framework.Photon.Data.Battle
{
    [ProtoContract]
    public class BattleDescriptionBase 
    {
        /// <summary>
        /// Protobuf identifies fields by these tag numbers, not by declaration order, so they must
        /// stay fixed for existing payloads to read back.
        /// </summary>
        [ProtoMember(6)]
        public string gameType;

        [ProtoMember(1)]
        public string battleName;

        [ProtoMember(2)]
        public BattleRulesBase rules;

        [ProtoMember(4, IsRequired = false)]
        public Dictionary<string, PlayerDescriptionBase> players = new Dictionary<string, PlayerDescriptionBase>();
		
		public BattleDescriptionBase()
		{
		}

        public virtual BattleDescriptionBase MakeClone()
        {
            BattleDescriptionBase clone = new BattleDescriptionBase();
            CopyParameters(clone);
            return clone;
        }

        protected virtual void CopyParameters(BattleDescriptionBase target)
        {
            target.battleName = battleName;
            target.gameType = gameType;
            target.rules = rules != null ? rules.MakeClone() : null;

			// With a null source dictionary the target keeps the empty dictionary from its own
			// field initializer.
			if (players != null) 
            {
				target.players = new Dictionary<string, PlayerDescriptionBase>();
				foreach(var userId in players.Keys)
				{
					target.players[userId] = players[userId].MakeClone();
				}
			}
		}

        public override string ToString()
        {
            return string.Format("[{0} gameType={1}, battleName={2}]",
                                 GetType().Name, gameType, battleName);
        }
    }
}
