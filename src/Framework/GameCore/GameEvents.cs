/*
 * Base game event codes 0 to 7 for game, round and player turn boundaries.
 */
namespace Framework.GameCore
{
	public enum BaseGameEventType
	{
		Unknown = 0, 
		
		GameStarted = 1, 
		GameFinished = 2, 
		
		RoundStarted = 3, 
		RoundFinished = 4, 
		
		PlayerTurnStarted = 5, 
		PlayerTurnFinished = 6,

		PlayerRoundFinished = 7
	}
}
