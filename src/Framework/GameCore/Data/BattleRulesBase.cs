/*
 * Abstract, protobuf-serializable battle rules; subclasses supply MakeClone and may copy their own
 * fields through CopyParameters.
 */
using ProtoBuf;

namespace Framework.GameCore.Data
{
    [ProtoContract]
    public abstract class BattleRulesBase
    {
        public abstract BattleRulesBase MakeClone();

        protected virtual void CopyParameters(BattleRulesBase target)
        {
        }
    }
}
