/*
 * serialises an event, an operation request and app user data with ProtobufUtils and reads each
 * back as its base message type. The checks cover the derived type, polymorphic actions nested in
 * a list, and a dictionary of heroes. The shared App fixture has the application run its type
 * bindings before these tests.
 */
using System.Collections.Generic;
using Framework.GameCore.Data;
using Framework.GameCore.Data.Events;
using Framework.Photon;
using Framework.Photon.Data.Users;
using Games.Common.Data;
using Games.Common.Data.Actions;
using Games.Common.Data.Commands;
using M3WShared.App.Data;
using Xunit;

namespace Tests
{
	// the bindings are those M3WApplication runs once at its start
	[Collection("App")]
	public class ProtobufTests
	{
		/// <summary>
		/// taking the fixture is what makes xUnit start the shared application first
		/// </summary>
		public ProtobufTests(GameApp app)
		{
		}

		static T RoundTrip<T>(T message)
		{
			// T is the base type, so the object comes back as its subtype only through the
			// bindings; the casts in the test throw otherwise
			return ProtobufUtils.DeserializeObject<T>(ProtobufUtils.SerializeObject(message));
		}

		[Fact]
		public void MessagesComeBackAsTheirOwnTypes()
		{
			var turn = new PlayerTurnFinishedGameEvent
			{
				playerId = 2,
				roomId = "battle",
				turnResult = new PlayerTurnResult { actionList = new List<GameActionData> { new SwapActionData { playerId = 2, cells = new List<CellPoint> { new CellPoint(1, 2) } } } }
			};
			var turnBack = (PlayerTurnFinishedGameEvent)RoundTrip<ProtoEvent>(turn);
			Assert.Equal(2, turnBack.playerId);
			Assert.Equal(turn.eventType, turnBack.eventType);
			Assert.Equal(2, ((SwapActionData)((PlayerTurnResult)turnBack.turnResult).actionList[0]).cells[0].z);

			var swap = new SwapGameCommand { playerId = 1, roomId = "battle", cells = new List<CellPoint> { new CellPoint(3, 4) } };
			var swapBack = (SwapGameCommand)RoundTrip<ProtoOperationRequest>(swap);
			Assert.Equal(1, swapBack.playerId);
			Assert.Equal("battle", swapBack.roomId);
			Assert.Equal(4, swapBack.cells[0].z);

			var user = new M3WAppUserData { id = "u1", heroes = new Dictionary<int, HeroAppData> { { 1, new HeroAppData { id = 1, type = "RedHero" } } } };
			var userBack = (M3WAppUserData)RoundTrip<AppUserData>(user);
			Assert.Equal("u1", userBack.id);
			Assert.Equal("RedHero", userBack.heroes[1].type);
		}
	}
}
