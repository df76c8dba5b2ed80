/*
 * Keeps one screen visible at a time through a lazily created shared instance: GotoScreen
 * deactivates the previous screen's GameObject and activates the new one.
 */
namespace ClientFramework.UI.Screens
{
	public class ScreenManager
	{
		private static ScreenManager _instance;

		public static ScreenManager instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new ScreenManager();
				}
				return _instance;
			}
		}

		private ScreenUIElement _currentScreen;

		public void GotoScreen(ScreenUIElement screen)
		{
			// Going to the current screen again deactivates and then reactivates it, so it ends
			// active.
			if (_currentScreen != null)
			{
				_currentScreen.gameObject.SetActive(false);
			}

			_currentScreen = screen;
			_currentScreen.gameObject.SetActive(true);
		}
	}
}
