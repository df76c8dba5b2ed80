namespace ClientFramework.UI.Screens
{
	/// <summary>
	/// Экран: создается скрытым, показывает его ScreenManager
	/// </summary>
	public class ScreenUIElement : UIElement
	{
		public static T Create<T>(string prefabPath, bool initialize) where T : ScreenUIElement
		{
			// The screen is parented to the canvas and starts inactive; GotoScreen activates it.
			return Create<T>(prefabPath, null, initialize, false);
		}
	}
}
