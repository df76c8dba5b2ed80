/*
 * drives the running application with text commands such as show, drag, click and wait, then
 * checks the printed screen tree and the app user's state. All tests share one GameApp, so each
 * puts back what it changes: the swipe test returns to RedHero, the panel gets the current hero
 * again and the message window is closed.
 */
using App;
using App.Heroes;
using App.Home;
using App.Users;
using Games.M3W.Data.Static;
using M3WShared.App.Data;
using UnityEngine;
using Xunit;

namespace Tests
{
	[Collection("App")]
	public class StartTests
	{
		private GameApp _app;

		public StartTests(GameApp app)
		{
			_app = app;
		}

		static string CurrentHero()
		{
			return ((M3WAppUser)M3WApplication.instance.appUser).currentHero.type.id;
		}

		[Fact]
		public void StartsOfflineToTheHomeScreenWithTheUserAndHero()
		{
			var screen = _app.Run("show Canvas");
			Assert.Contains("UserName \"Offline user\"", screen);
			Assert.Contains("Name \"" + CurrentHero() + "\"", screen);
			Assert.Contains("Name \"Damage One Unit\"", screen);
			Assert.Contains("Cost \"4\"", screen);
			Assert.Equal(4, M3WApplication.instance.appUser.repository.GetCollection<int, App.Heroes.Hero>("Heroes").GetKeys().Count);
		}

		[Fact]
		public void SwipeSelectsTheNextHeroAndBack()
		{
			// dragging from x 600 to 300 selects the next hero and the reverse drag the previous
			// one; each wait lets the change settle before it is read
			_app.Run("drag 600 300 300 300");
			_app.Run("wait 0.5");
			Assert.Equal("GreenHero", CurrentHero());
			Assert.Contains("Name \"GreenHero\"", _app.Run("show HeroInfo"));

			_app.Run("drag 300 300 600 300");
			_app.Run("wait 0.5");
			Assert.Equal("RedHero", CurrentHero());
			Assert.Contains("Name \"RedHero\"", _app.Run("show HeroInfo"));
		}

		[Fact]
		public void HeroWithoutASkillListShowsNoSkills()
		{
			var panel = GameObject.Find("HeroInfo").GetComponent<HeroInfoPanel>();
			var current = ((M3WAppUser)M3WApplication.instance.appUser).currentHero;
			var hero = new Hero(new HeroAppData { id = 9, type = "BlueHero" }, (StaticGameData)M3WApplication.instance.staticGameDataCollection.GetItem(Games.M3W.MagicNumbers.gameType));
			// the type is cloned before its skills are cleared, so the shared static hero type
			// keeps its skill list
			hero.type = hero.type.MakeClone();
			hero.type.skills = null;

			panel.UpdateHeroInfo(hero);
			var info = _app.Run("show HeroInfo");
			panel.UpdateHeroInfo(current);

			Assert.Contains("Name \"BlueHero\"", info);
			Assert.DoesNotContain("SkillInfo", info);
		}

		[Fact]
		public void GoBattleOfflineSaysThereIsNoServer()
		{
			_app.Run("click GoBattleButton");
			Assert.Contains("Message \"Нет подключения к серверу\"", _app.Run("show Canvas"));

			_app.Run("click MessageWindow(Clone)/OkButton");
			var screen = _app.Run("show Canvas");
			Assert.DoesNotContain("MessageWindow", screen);
			Assert.Contains("GoBattleButton", screen);
		}

		[Fact]
		public void QuitDisposesTheApplication()
		{
			// runs in its own host process, so quitting does not stop the shared application
			Assert.Contains("OnApplicationQuit", HostProcess.Run("wait 1\nquit\n"));
		}
	}
}
