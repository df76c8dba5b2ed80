/*
 * Adds heroes to the app user. After the base setup, InitUserData registers a hero collection in
 * the repository. It fills the collection with one Hero per entry of the received data, each built
 * against the static game data for MagicNumbers.gameType.
 */
using App.Heroes;
using ClientFramework.App;
using Framework.Common.Collections;
using Framework.Photon.Data.Users;
using Games.M3W;
using Games.M3W.Data.Static;
using M3WShared.App.Data;
using System.Collections.Generic;

namespace App.Users
{
	public class M3WAppUser : AppUser
	{
		public Hero currentHero { get; set; }

		public M3WAppUser ()
			: base ()
		{
		}

		public override void InitUserData (AppUserData userData)
		{
			base.InitUserData (userData);

			ItemCollection<int, Hero> heroCollection = new ItemCollection<int, Hero> (RepositoryNames.Heroes);
			repository.AddItem (heroCollection);

			// The cast throws if the caller passes a plain AppUserData instead of an
			// M3WAppUserData.
			M3WAppUserData m3wUserData = (M3WAppUserData)userData;
			StaticGameData m3wStaticGameData = (StaticGameData)M3WApplication.instance.staticGameDataCollection.GetItem (MagicNumbers.gameType);

			if (m3wUserData.heroes != null)
			{
				foreach (KeyValuePair<int, HeroAppData> kvp in m3wUserData.heroes)
				{
					Hero hero = new Hero (kvp.Value, m3wStaticGameData);
					heroCollection.AddItem (hero);
					// The first hero enumerated becomes current, and only when no hero was set
					// before.
					if (currentHero == null)
					{
						currentHero = hero;
					}
				}
			}
		}
	}
}
