/*
 * Base for components that start a Battle through Launch. Awake marks the launcher initialized
 * right away.
 */
namespace ClientFramework.Battles.Launchers
{
	public abstract class BattleLauncherBase : BasePumpBehaviour
	{	
		public abstract void Launch (Battle battle);
		
		protected BattleLauncherBase ()
		{
		}
		
		protected override void Awake ()
		{
			base.Awake ();
			
			Initialize ();
		}

		public void OnBattleComplete ()
		{

		}
	}
}
