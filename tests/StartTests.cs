/*
 * Drives the home scene to check start-up: a first start writes a default save that a second start
 * reloads, and the start button reaches the main scene through a loading panel.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class StartTests
	{
		[Fact]
		public void FirstStartCreatesTheSaveAndASecondStartLoadsIt()
		{
			var data = Play.NewData();
			Play.Home(data).Run("wait 1");
			var save = PlayerData.psavedata;
			Assert.Equal(100, save.Coin);
			Assert.Equal(0, save.PlayerLevel);
			Assert.Equal(new[] { "ID_POCHA_0001", "ID_POCHA_0002", "ID_POCHA_0003", "ID_POCHA_0004" }, save.PPochasPirtys[0].NormalPochas);
			Assert.Equal(new[] { "ID_POCHA_0005" }, save.PPochasPirtys[0].SpPochas);
			// Every pocha in the database gets a save entry, in database order.
			Assert.Equal(GlobalDB.pochadbdatas.Select(p => p.ID), save.PPochaData.Keys);
			Assert.Equal(12, save.PLastStageData.Count);
			Assert.True(ES2.Exists("psavedata?tag=json"));

			save.Coin = 77;
			// Writes the changed coin so the next start must read it back.
			PlayerData.SaveToJson();
			Play.Home(data).Run("wait 1");
			// A new object proves the second start loaded rather than reused the save.
			Assert.NotSame(save, PlayerData.psavedata);
			Assert.Equal(77, PlayerData.psavedata.Coin);
			Assert.Equal(12, PlayerData.psavedata.PLastStageData.Count);
			Play.NoErrors();
		}

		[Fact]
		public void StartButtonLoadsTheGameSceneThroughTheLoadingPanel()
		{
			var s = Play.Home();
			s.Run("wait 6");
			s.Run("click BtnStart");
			// The panel hits 100% while the home scene is still active.
			Assert.Contains("ローディング\\n100%", s.Run("wait 1.5"));
			Assert.Equal(Scenes.Home, Engine.ActiveScene);
			s.Run("wait 2");
			Assert.Equal(Scenes.Main, Engine.ActiveScene);
			Assert.NotNull(Play.Find<GameManager>());
			Play.NoErrors();
		}
	}
}
