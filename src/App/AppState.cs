/*
 * Byte-backed application states, from None through Initialization, Home and Battle.
 */
namespace App
{
	public enum AppState : byte
	{
		None = 0,
		Initialization = 1,
		Home = 2,
		Battle = 3
	}
}
