/*
 * Byte codes for the application's three states: init, ready to battle and battle.
 */
namespace App
{
	public static class M3WApplicationStateId
	{
		public const byte init = 0;
		public const byte readyToBattle = 1;
		public const byte battle = 2;
	}
}
