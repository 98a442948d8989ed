using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>Starts the game through the host, in a data folder of the test's own and with a fixed seed.</summary>
	static class Play
	{
		public static string NewData() => Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

		public static Session Home(string data = null, int seed = 1) => Session.Start(data ?? NewData(), seed);

		/// <summary>The home intro, the Start button, the loading panel, then the game scene.</summary>
		public static Session Game(string data = null, int seed = 1)
		{
			var s = Home(data, seed);
			s.Run("wait 6");
			s.Run("click BtnStart");
			s.Run("wait 5");
			Assert.Equal(Scenes.Main, Engine.ActiveScene);
			return s;
		}

		public static void NoErrors() => Assert.Empty(Engine.Errors);
	}
}
