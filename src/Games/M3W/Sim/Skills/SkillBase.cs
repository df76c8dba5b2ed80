/*
 * Common base for castable skills: it holds the static SkillType and the owning Player that
 * subclasses read in Apply. Apply returns false for a rejected request and true once the effect
 * and its action are recorded. GetData exports only the type id. Dispose can be called more than
 * once and clears both references, after which type and _player are null.
 */
using Games.M3W.Data;
using Games.M3W.Data.Skills;
using Games.M3W.Data.Skills.ApplyData;
using Games.M3W.Data.Static;
using Games.M3W.Sim;
 
namespace Games.M3W.Sim.Skills
{
	public abstract class SkillBase
	{
		public	SkillType		type			{ get; private set; }
		public	bool			isDisposed		{ get; private set; }

		/// <summary>
		/// The player gives subclasses access to the game simulation, board, towers and hero.
		/// </summary>
		protected	Player		_player;
				
		public abstract bool 	Apply(SkillApplyDataBase data);

		protected SkillBase(SkillType type, Player player)
		{
			this.type = type;
			this._player = player;			
		}

		public SkillData GetData()
		{
			return new SkillData()
			{
				type = this.type.id,
			};
		}
				
		public virtual void Dispose()
		{
			// A repeated Dispose returns early, so cleanup runs at most once.
			if(isDisposed)
			{
				return;
			}

			isDisposed = true;

			this.type = null;
			this._player = null;
		}		
	}
}
