using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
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

		/// <summary>The save files of the runs, which a later run may read; deleted when the tests end.</summary>
		static readonly HashSet<string> saveFiles = new HashSet<string>();

		static Play()
		{
			AppDomain.CurrentDomain.ProcessExit += (s, e) => { foreach (var f in saveFiles) File.Delete(f); };
		}

		public Play(string saveFile = null)
		{
			SaveFile = saveFile ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
			saveFiles.Add(SaveFile);
			Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", SaveFile);
			FreshStatics();
			// The engine seeds its random numbers afresh on each start; a test's start takes the same seed every time.
			UnityEngine.Random.InitState(0);
			Game = new GameHost(Log);
			Game.Start();
		}

		static Dictionary<FieldInfo, object> firstStatics;

		/// <summary>
		/// Each start is a new run of the app, as on the phone: the game's changeable static fields
		/// go back to the values they had before its first run in this process.
		/// </summary>
		static void FreshStatics()
		{
			if (firstStatics == null)
			{
				firstStatics = new Dictionary<FieldInfo, object>();
				foreach (var type in typeof(GameSaveData).Assembly.GetTypes().Where(t => !t.IsEnum && !t.ContainsGenericParameters))
				{
					RuntimeHelpers.RunClassConstructor(type.TypeHandle);
					foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsLiteral && !f.IsInitOnly))
					{
						firstStatics[f] = f.GetValue(null);
					}
				}
			}
			foreach (var first in firstStatics) first.Key.SetValue(null, first.Value);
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
