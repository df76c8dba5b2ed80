/*
 * Screen change event codes: 30001 for changing and 30002 for changed.
 */
namespace ClientFramework.UI.Screens
{
	public enum ScreenEventType
	{
		ScreenChanging 				= 30001,
		ScreenChanged 				= 30002
	}
}
