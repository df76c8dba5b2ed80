/*
 * covers startup and sign-in paths that depend on host settings. Some tests run a separate host
 * process with one setting and read its printed output. The others drive the server proxy or a
 * social model directly, each as a component on a new GameObject that is destroyed at the end.
 */
using App.Social.FBJS;
using App.Social.FBook;
using ClientFramework.Server;
using Framework.Photon;
using Framework.Photon.Requests.DB;
using Framework.Photon.Responses;
using Framework.Photon.Responses.DB;
using UnityEngine;
using Xunit;

namespace Tests
{
	// each runs the host with a setting changed (the in-process application starts once, with the defaults)
	public class ServerAndSignInTests
	{
		[Fact]
		public void ServerOnFailsToReachTheDBServerAndShowsTheFatalErrorWindow()
		{
			var output = HostProcess.Run("wait 2\nshow Canvas\nquit\n", "serverOn", true);
			Assert.Contains("OnStatusChanged: ExceptionOnConnect", output);
			Assert.Contains("Title \"Fatal error\"", output);
			Assert.Contains("Message \"DB server connection failed\"", output);
		}

		// a server that refuses every request: an error code and no data
		class RefusingServer : BasicServerProxy
		{
			public ProtoOperationResponse answer;

			protected override void SendProtoOperationRequest(ProtoOperationRequest protoOpRequest)
			{
				// the response takes the request's id so it is matched to the pending operation,
				// and it is processed at once, so the operation's callback runs inside
				// AddServerOperation
				answer.requestId = protoOpRequest.requestId;
				answer.returnCode = 1;
				ProcessProtoOperationResponse(answer);
			}
		}

		[Fact]
		public void RefusalsWithoutDataFailTheirOperations()
		{
			var server = new GameObject("RefusingServer").AddComponent<RefusingServer>();
			// each response type is tried in turn with no data set; only the error code is filled
			// in
			foreach (var answer in new ProtoOperationResponse[] { new CreatePveBattleOpResponse(), new JoinLobbyRoomOpResponse(), new GetUserDataOpResponse() })
			{
				server.answer = answer;
				// stays null if the callback never runs, and Assert.False fails on null as well as
				// on true
				bool? success = null;
				server.AddServerOperation(new ServerOperation(new GetUserDataOpRequest(), op => success = op.success));
				Assert.False(success);
			}
			Object.Destroy(server.gameObject);
		}

		[Fact]
		public void FacebookSignsInTheStandInUser()
		{
			var output = HostProcess.Run("wait 2\nshow Canvas\nquit\n", "socialPlatform", "fb");
			Assert.Contains("M3WAppUserData id=100000000000001", output);
			Assert.Contains("UserName \"Local User\"", output);
		}

		[Fact]
		public void FacebookConnectedAgainCompletesOnce()
		{
			var model = new GameObject("FBSocialModel").AddComponent<FBSocialModel>();
			int completions = 0;
			model.Connect(() => completions++);
			model.Connect(() => completions++);
			// each Connect call completes on its own, synchronously, so two calls give 2 right
			// away
			Assert.Equal(2, completions);
			Object.Destroy(model.gameObject);
		}

		[Fact]
		public void FacebookThroughTheWebPageSignsInTheSameUser()
		{
			var output = HostProcess.Run("wait 2\nshow Canvas\nquit\n", "socialPlatform", "fbjs");
			Assert.Contains("M3WAppUserData id=100000000000001", output);
			Assert.Contains("UserName \"Local User\"", output);
		}

		[Fact]
		public void WebPageRefusalsFailTheSignIn()
		{
			var model = new GameObject("FBJSSocialModel").AddComponent<FBJSSocialModel>();
			int completions = 0, fails = 0;
			model.Connect(() => completions++, () => fails++);
			// an empty JSON object as the login result counts as a failure
			model.OnFBLoginComplete("{}");
			Assert.Equal(1, fails);

			model.RequestAppUserData(data => completions++, () => fails++);
			model.OnFBGetUserDataComplete("{\"error\":{\"message\":\"An active access token must be used\"}}");
			Assert.Equal(2, fails);
			model.RequestAppUserData(data => completions++, () => fails++);
			// after a failed user-data reply, a new request does not complete synchronously
			Assert.Equal(0, completions);
			Object.Destroy(model.gameObject);
		}
	}
}
