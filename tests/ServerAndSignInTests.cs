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

		[Fact]
		public void FacebookSignsInTheStandInUser()
		{
			var output = HostProcess.Run("wait 2\nshow Canvas\nquit\n", "socialPlatform", "fb");
			Assert.Contains("M3WAppUserData id=100000000000001", output);
			Assert.Contains("UserName \"Local User\"", output);
		}

		[Fact]
		public void FacebookThroughTheWebPageSignsInTheSameUser()
		{
			var output = HostProcess.Run("wait 2\nshow Canvas\nquit\n", "socialPlatform", "fbjs");
			Assert.Contains("M3WAppUserData id=100000000000001", output);
			Assert.Contains("UserName \"Local User\"", output);
		}
	}
}
