/*
 * Runs the built host as a separate dotnet process, with the given text as its whole standard
 * input, and returns everything it printed. When a setting is given, the host's output folder is
 * first copied to a fresh temporary folder and that one key is rewritten in the copy's
 * AppSettings.json. Either way the run must exit with code 0 within 30 seconds and print no
 * "Error:".
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.Json.Nodes;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The host program run in a subprocess, as a user runs it, from a copy of its output folder whose
	/// Resources/Json/AppSettings.json has the given setting changed; it must end by itself, cleanly
	/// </summary>
	public static class HostProcess
	{
		public static string Run(string input, string setting = null, JsonNode value = null)
		{
			string folder = Path.GetDirectoryName(typeof(Host.Player).Assembly.Location);
			if (setting != null)
			{
				// A new GUID per run keeps parallel or repeated copies apart and leaves the built
				// folder untouched.
				string copy = Path.Combine(Path.GetTempPath(), "m3w-host-" + Guid.NewGuid().ToString("N"));
				foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
				{
					string target = Path.Combine(copy, Path.GetRelativePath(folder, file));
					Directory.CreateDirectory(Path.GetDirectoryName(target));
					File.Copy(file, target);
				}
				folder = copy;
				string settingsPath = Path.Combine(folder, "Resources", "Json", "AppSettings.json");
				JsonNode settings = JsonNode.Parse(File.ReadAllText(settingsPath));
				// The root of the settings file must be a JSON object, and the key is added if it
				// is absent.
				settings[setting] = value;
				File.WriteAllText(settingsPath, settings.ToJsonString());
			}
			var start = new ProcessStartInfo("dotnet", "Host.dll")
			{
				WorkingDirectory = folder,
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
			};
			using (var host = Process.Start(start))
			{
				host.StandardInput.Write(input);
				// Closing standard input gives the host end of input, so it can finish by itself.
				host.StandardInput.Close();
				// Reading starts before the wait, so a host that fills the output pipe does not
				// stall waiting for a reader.
				var output = host.StandardOutput.ReadToEndAsync();
				if (!host.WaitForExit(30000))
				{
					host.Kill();
				}
				Assert.True(host.HasExited && host.ExitCode == 0, "the host did not end cleanly:\n" + output.Result);
				Assert.DoesNotContain("Error:", output.Result);
				if (setting != null)
				{
					Directory.Delete(folder, true);
				}
				return output.Result;
			}
		}
	}
}
