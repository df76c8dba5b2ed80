/*
 * Holds one player's id, user id, name and score copied from M3PlayerData, plus an isTurned flag
 * that turn-finished handling sets and OnRoundStarted clears. Init copies nothing if the base
 * Initialize reports failure.
 */
using ClientFramework;
using ClientFramework.Battles;
using Framework.GameCore.Data.Events;
using Games.Common.Data;
using UnityEngine.UI;

namespace GameVis.Common
{
	public class M3PlayerView : BasePumpBehaviour
	{
		public int id { get; private set; }

		public string userId { get; private set; }

		public string userName { get; private set; }

		public int score { get; private set; }

		public bool isTurned;

		public virtual void Init(M3PlayerData playerData, M3GameVisualization gameVisualization)
		{
			if (!Initialize())
			{
				return;
			}
			id = playerData.id;
			userId = playerData.userId;
			userName = playerData.userName;
			score = playerData.score;
		}

		public virtual void SetScore(int newScore)
		{
			score = newScore;
		}

		public virtual void OnRoundStarted()
		{
			isTurned = false;
		}

		public virtual void OnRoundFinished()
		{
		}
	}
}
