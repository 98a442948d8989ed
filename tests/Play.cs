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

		public static Session Home(string data = null, SystemLanguage language = SystemLanguage.Japanese) => Session.Start(data ?? NewData(), 1, language);

		/// <summary>The home intro (edit changes the save one second in), the Start button, the loading panel, then the game scene with the first tutorial closed.</summary>
		public static Session Game(string data = null, Action<PlayerSaveData> edit = null)
		{
			var s = Home(data);
			s.Run("wait 1");
			edit?.Invoke(PlayerData.psavedata);
			s.Run("wait 5");
			s.Run("click BtnStart");
			s.Run("wait 5");
			Assert.Equal(Scenes.Main, Engine.ActiveScene);
			if (GameObject.Find("PanelTutorial(Clone)") != null) s.Run("click PanelTutorial/BtnClose");
			s.Run("wait 0.5");
			return s;
		}

		/// <summary>Reads the save file back.</summary>
		public static PlayerSaveData Saved()
		{
			PlayerData.LoadFromJson();
			return PlayerData.psavedata;
		}

		public static T Find<T>() where T : UnityEngine.Object => (T)UnityEngine.Object.FindObjectOfType(typeof(T));

		public static void NoErrors() => Assert.Empty(Engine.Errors);
	}
}
