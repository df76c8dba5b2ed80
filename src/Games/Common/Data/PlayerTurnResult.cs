/*
 * A serializable turn result that holds a list of game actions and can deep-clone it.
 */
namespace Games.Common.Data
{ 
	using System;
	using System.Collections.Generic;
	using ProtoBuf;
	using Framework.GameCore.Data;
	using Framework.GameCore;

	[ProtoContract]
	public class PlayerTurnResult : PlayerTurnResultBase
	{ 
		[ProtoMember(1)]
		public List<Games.Common.Data.Actions.GameActionData> actionList;

		public PlayerTurnResult()
		{
		}

		/// <summary>
		/// Each action is cloned into a list presized to the source count; a null actionList leaves
		/// the clone's list null.
		/// </summary>
		public override PlayerTurnResultBase MakeClone()
		{
			var clone = new PlayerTurnResult();
			if (actionList != null)
			{
				clone.actionList = new List<Games.Common.Data.Actions.GameActionData>(actionList.Count);
				foreach (var action in actionList)
				{
					clone.actionList.Add(action.MakeClone());
				}
			}

			return clone;
		}
	}
}
