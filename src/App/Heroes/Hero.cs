/*
 * Pairs a hero's id from the user's data with its static HeroType, looked up by the data's type
 * string. Dispose clears that reference once, and repeat calls return early.
 */
using U = UnityEngine;
using Framework.Common;

namespace App.Heroes
{
	public class Hero : IHaveID<int>
	{
		public Games.M3W.Data.Static.HeroType type;
		
		public Hero(M3WShared.App.Data.HeroAppData heroData, Games.M3W.Data.Static.StaticGameData staticGameData)
		{
			id = heroData.id;
			type = staticGameData.heroTypes[heroData.type];
		}
		
		public int id { get;  private set; }
		
		// IDisposable implementation
		public bool isDisposed { get; private set; }
		
		public void Dispose()
		{
			if(isDisposed)
			{
				return;
			}
			isDisposed = true;
			
			type = null;
		}
	}
}
