using System;
using System.IO;
using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>A fresh start of the game with its own save file, driven by the README's commands.</summary>
	public sealed class Play : IDisposable
	{
		public readonly StringWriter Log = new StringWriter();
		public readonly GameHost Game;
		public readonly string SaveFile;

		public Play(string saveFile = null)
		{
			SaveFile = saveFile ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
			Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", SaveFile);
			Game = new GameHost(Log);
			Game.Start();
		}

		/// <summary>Runs the commands, one a line, as typed into the host.</summary>
		public Play Do(params string[] commands)
		{
			foreach (var c in commands) Game.Run(c);
			return this;
		}

		/// <summary>A script's exception is logged by the engine and the game goes on; a test fails on it.</summary>
		public void Dispose()
		{
			Game.Quit();
			Assert.DoesNotContain("Exception:", Log.ToString());
		}
	}
}
