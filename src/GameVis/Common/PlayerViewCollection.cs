/*
 * Keeps the battle's M3PlayerView objects keyed by player id. Views are built through the
 * visualization's CreatePlayerView, so subclasses choose the view type. Round start and finish are
 * passed on to every view, and Dispose disposes every view and empties the map.
 */
#region

using System.Collections.Generic;
using System.Linq;
using ClientFramework;
using Games.Common.Data;

#endregion

namespace GameVis.Common
{
    public class PlayerViewCollection : BasePumpBehaviour
    {
	    public Dictionary<int, M3PlayerView> playerViews = new Dictionary<int, M3PlayerView>();

	    public void Init(Dictionary<int, M3PlayerData> players, M3GameVisualization gameVisualization)
	    {
		    foreach (var playerData in players.Values)
		    {
			    var playerView = gameVisualization.CreatePlayerView(playerData);
				// Dictionary.Add throws on a repeated id, so two players sharing an id stop Init
				// partway through.
				playerViews.Add(playerView.id, playerView);
		    }
		}

		/// <summary>
		/// Returns null for an unknown id rather than throwing.
		/// </summary>
		public M3PlayerView GetPlayer(int playerId)
		{
			if (!playerViews.ContainsKey(playerId))
			{
				return null;
			}

			return playerViews[playerId];
		}

	    public M3PlayerView GetPlayerByUserId(string userId)
	    {
		    // Searches the views in order and returns the first one with a matching user id, or
		    // null if there is none.
		    return playerViews.Values.FirstOrDefault(playerView => playerView.userId == userId);
	    }

	    public void OnRoundStarted()
	    {
		    foreach (var playerView in playerViews.Values)
		    {
			    playerView.OnRoundStarted();
		    }
	    }

		public void OnRoundFinished()
		{
			foreach (var playerView in playerViews.Values)
			{
				playerView.OnRoundFinished();
			}
		}

	    public override void Dispose()
	    {
		    if (isDisposed)
		    {
			    return;
		    }

			foreach (var keyValue in playerViews)
			{
				keyValue.Value.Dispose();
			}
			playerViews.Clear();

		    base.Dispose();
	    }
    }
}
