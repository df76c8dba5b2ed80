/*
 * Base for effects attached to a unit or tower. It holds the effect's static type, its owner, a
 * started flag and a turn count. GetData converts the live effect into a serializable EffectData,
 * and Dispose releases the references.
 */
using Games.M3W.Data.Effects;
using Games.M3W.Data.Static;

namespace Games.M3W.Sim.Effects
{
    public abstract class EffectBase
    {
        public EffectType type { get; private set; }
        protected IEffectOwner _owner;
        public bool started;
        public int turns;

        protected EffectBase(EffectType type, IEffectOwner owner)
        {
            this.type = type;
            _owner = owner;
            started = false;
            // Copies the type's turn count (6 in the built-in data) into the instance, so changing
            // one effect's turns leaves the shared EffectType untouched.
            this.turns = type.turns;
        }

        public bool isDisposed { get; private set; }

        /// <summary>
        /// Reads type.id, so calling it after Dispose, which sets type to null, throws
        /// NullReferenceException.
        /// </summary>
        public EffectData GetData()
        {
            return new EffectData()
            {
                type = type.id,
                started = started,
                turns = turns
            };
        }

        public virtual void Dispose()
        {
            if (isDisposed) return;
            isDisposed = true;
            type = null;
            _owner = null;
        }
    }
}
