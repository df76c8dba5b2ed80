/*
 * Two action kinds, Update and LateUpdate, with values 0 and 1.
 */
namespace ClientFramework.App
{
	public enum ActionType
	{
		Update = 0,
		LateUpdate = 1
	}
}
