using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>Starts the host on a fresh data folder, as a user would, and reads what the game logs.</summary>
	public abstract class HostTest : IDisposable
	{
		protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		private readonly StringWriter log = new StringWriter();
		private readonly TextWriter stdout = Console.Out;

		protected HostTest()
		{
			Console.SetOut(log);
			Start();
		}

		/// <summary>Starts (or starts again) the game on this test's data folder, up to the title screen.</summary>
		protected void Start(SystemLanguage language = SystemLanguage.English, RuntimePlatform platform = RuntimePlatform.LinuxPlayer, bool online = true)
		{
			Game.Start(DataPath, language, platform, online);
			Frames(60);
		}

		protected string Log => log.ToString();
		protected void ClearLog() => log.GetStringBuilder().Clear();
		protected static void Frames(int n) => Engine.Frames(n);
		protected static void Run(params string[] lines) { foreach (var l in lines) Commands.Run(l); }
		protected static GameObject Find(string name) => GameObject.Find(name);
		protected static string Screen() => Commands.Show();

		public void Dispose()
		{
			Console.SetOut(stdout);
			try { Directory.Delete(DataPath, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
		}
	}
}
