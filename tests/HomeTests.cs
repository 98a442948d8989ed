/*
 * Plays the home scene through the host: the radial menu, options, language, help, app info, home
 * characters, reserve gifts, data transfer, the loading panel and its NCMB account calls, and the
 * debug menu. Every test waits 6 s first so the home intro has finished before any input. Results
 * are read from the live save PlayerData.psavedata, from the copy written to disk (Play.Saved),
 * and from the log text that Session.Run returns. Tests that set environment variables or console
 * output restore them in finally blocks, because that state outlives the test.
 */
using System;
using System.IO;
using System.Linq;
using AutoLocalization;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class HomeTests
	{
		static GameObject Find(string path) => Session.Find(path);
		static string Text(string path) => Find(path).GetComponent<Text>().text;
		/// <summary>
		/// Unity reports eulerAngles in the range 0 to 360, so the expected menu angles are given
		/// in that range.
		/// </summary>
		static float Angle(string path) => Find(path).transform.eulerAngles.z;

		[Fact]
		public void RadialMenuOpensAndClosesWithItsIconsUpright()
		{
			var s = Play.Home();
			s.Run("wait 6");
			var ui = Find("Canvas/UI").GetComponent<CanvasGroup>();
			s.Run("click BtnMenu");
			// While the menu animates, the home UI stops taking raycasts; it takes them again once
			// the animation ends.
			Assert.False(ui.blocksRaycasts);
			s.Run("wait 1");
			// Opened, the three icons fan out at 310, 270 and 230 degrees; rounding absorbs small
			// float drift from the tween.
			Assert.Equal(new[] { 310f, 270f, 230f }, new[] { "Option", "Help", "AppInfo" }.Select(n => (float)Math.Round(Angle("HomeMenu/" + n))));
			Assert.True(ui.blocksRaycasts);
			// The help icon counter-rotates against its arm, so it stays within 15 degrees of
			// upright.
			Assert.InRange(Angle("Help/BtnHelp"), 0f, 15f);
			s.Run("click BtnMenu");
			s.Run("wait 1.1");
			// Closed, the arm rests at 15 degrees, and the UI takes input again.
			Assert.Equal(15f, (float)Math.Round(Angle("HomeMenu/AppInfo")));
			Assert.True(ui.blocksRaycasts);
			Play.NoErrors();
		}

		[Fact]
		public void OptionsSetVolumesHelpAndResetThenSaveOnClose()
		{
			var s = Play.Home();
			s.Run("wait 6");
			s.Run("click BtnOption");
			s.Run("set SliderBGM 0.3");
			s.Run("set SliderSE 0.5");
			var sources = SoundManager.Instance.gameObject.GetComponents<AudioSource>();
			// The looping AudioSource carries the BGM and the non-looping one carries the sound
			// effects, so each slider is checked against its own source.
			Assert.Equal((0.3f, 0.5f), (sources.First(a => a.loop).volume, sources.First(a => !a.loop).volume));
			// Clearing the log first means only the preview sound from touching the SE slider is
			// recorded.
			AudioSource.Played.Clear();
			s.Run("click SliderSE");
			Assert.Equal(new[] { "SE_Shoot" }, AudioSource.Played);
			// Turning help off changes the button label and clears IsHelpMessage in the live save.
			Assert.Contains("BtnHelp/Label: \"オフ\"", s.Run("click PanelOption/BtnHelp"));
			Assert.False(PlayerData.psavedata.IsHelpMessage);
			// Emptying the stage data first makes the reset visible: No leaves it empty, Yes fills
			// it with 12 entries.
			PlayerData.psavedata.PLastStageData.Clear();
			s.Run("click BtnReset");
			s.Run("click BtnNo");
			s.Run("wait 0.5");
			Assert.Empty(PlayerData.psavedata.PLastStageData);
			s.Run("click BtnReset");
			s.Run("click BtnYes");
			Assert.Contains("\"リセットできました\"", s.Run("wait 0.5"));
			Assert.Equal(12, PlayerData.psavedata.PLastStageData.Count);
			s.Run("click BtnOk");
			s.Run("click PanelOption/BtnClose");
			s.Run("wait 0.5");
			// Volumes and the help flag reach the disk only when the panel closes; the BGM volume
			// is rounded because the float 0.3 does not equal the double 0.3.
			Assert.Equal((0.3, 0.5, false), (Math.Round(Play.Saved().VolumeBGM, 2), Play.Saved().VolumeSE, Play.Saved().IsHelpMessage));
			Play.NoErrors();
		}

		[Fact]
		public void LanguageTogglesSwitchTheLanguageAndPochaTexts()
		{
			var s = Play.Home();
			s.Run("wait 6");
			// The first catalogue entry is compared against both of its localized name and
			// description fields.
			var pocha = GlobalDB.pochadbdatas[0];
			s.Run("click BtnOption");
			s.Run("click BtnLang");
			s.Run("click ToggleEnglish");
			Assert.Equal(AvailableLanguage.English, LocalizationData.Entity.CurrentLanguage);
			Assert.Equal((pocha.Name_en, pocha.Description_en), (GlobalDB.GetLocalizePochaName(pocha), GlobalDB.GetLocalizePochaDescription(pocha)));
			s.Run("click ToggleJapanese");
			Assert.Equal(AvailableLanguage.Japanese, LocalizationData.Entity.CurrentLanguage);
			Assert.Equal((pocha.Name_jp, pocha.Description_jp), (GlobalDB.GetLocalizePochaName(pocha), GlobalDB.GetLocalizePochaDescription(pocha)));
			s.Run("click PanelLang/BtnClose");
			s.Run("wait 0.5");
			// After switching back, the language button label reads "Japanese".
			Assert.Equal("Japanese", Text("BtnLang/Label"));
			Play.NoErrors();
		}

		[Fact]
		public void HelpPagesStepForwardAndBackThenClose()
		{
			var s = Play.Home();
			s.Run("wait 6");
			s.Run("click Help/BtnHelp");
			// Help opens on page 1 of 4 with Back hidden, since there is no earlier page.
			Assert.Equal(("1/4", "基本ルール"), (Text("textPangeNo"), Text("textTitle")));
			Assert.False(Find("BtnBack").activeInHierarchy);
			s.Run("click BtnNext");
			s.Run("click BtnNext");
			s.Run("click BtnNext");
			Assert.Equal(("4/4", "パーティータイムとは？"), (Text("textPangeNo"), Text("textTitle")));
			// Next is hidden on the last page.
			Assert.False(Find("BtnNext").activeInHierarchy);
			s.Run("click BtnBack");
			Assert.Equal("3/4", Text("textPangeNo"));
			// The removal log line can appear in the click output or in the wait output, so the
			// two are joined before searching.
			Assert.Contains("(gone) Canvas/PanelHelp(Clone)/textTitle", s.Run("click PanelHelp/BtnClose") + s.Run("wait 0.5"));
			Play.NoErrors();
		}

		[Fact]
		public void AppInfoShowsTheVersionLegalPagesAndLinks()
		{
			var s = Play.Home();
			s.Run("wait 6");
			// The version shown is Application.version prefixed with "Ver".
			Assert.Contains("textAppVersion: \"Ver" + Application.version + "\"", s.Run("click BtnAppInfo"));
			foreach (var page in new[] { "Terms", "Privacy", "Credit", "Commercial" })
			{
				// Each legal page opens as a clone and is destroyed when its own close button is
				// used.
				Assert.Contains("PanelAppInfo" + page + "(Clone)/BtnClose", s.Run("click Btn" + page));
				Assert.Contains("(gone) Canvas/PanelAppInfo" + page, s.Run("click PanelAppInfo" + page + "/BtnClose") + s.Run("wait 0.5"));
			}
			// The mailer opens a mailto URL that carries a subject parameter.
			Assert.Contains("OpenURL: mailto:support@company.example?subject=", s.Run("click BtnMailer"));
			Assert.Contains("OpenURL: http://img.au-market.com/", s.Run("click BtnPrivacyAu"));
			s.Run("click PanelAppInfo/BtnClose");
			s.Run("wait 0.5");
			// The data transfer button opens its panel only after App Info is closed.
			Assert.Contains("PanelDataTransfer/Message", s.Run("click BtnDataTransfer"));
			Play.NoErrors();
		}

		[Fact]
		public void TappingAHomeCharacterMakesItHopWithASound()
		{
			var s = Play.Home();
			s.Run("wait 6");
			AudioSource.Played.Clear();
			// Two quick taps play the sound once, so a tap during a hop does not start another.
			s.Run("click Chara2");
			s.Run("click Chara2");
			s.Run("wait 0.1");
			Assert.True(Find("Chara2").transform.localPosition.y > 10);
			Assert.Equal(new[] { "SE_MenuButton" }, AudioSource.Played);
			s.Run("wait 0.5");
			// Within 0.6 s the character has landed back at y 0, to three decimal places.
			Assert.Equal(0f, Find("Chara2").transform.localPosition.y, 3);
			Play.NoErrors();
		}

		[Fact]
		public void AReserveGiftKeyIsRecordedOnce()
		{
			// A fresh data directory is used so that the gift key is recorded in this test's save
			// alone.
			var data = Play.NewData();
			// The gift key reaches the game through LAUNCH_URL_QUERY; the finally clears it so
			// later tests start without it.
			Environment.SetEnvironmentVariable("LAUNCH_URL_QUERY", GlobalDB.RESERVE_GIFT_3000);
			try
			{
				for (int visit = 0; visit < 2; visit++)
				{
					var shown = Play.Home(data).Run("wait 6");
					// Only the first visit shows the gift message; the second finds the key
					// already recorded in UsedExItemID and stays silent.
					Assert.Equal(visit == 0, shown.Contains("Message: \"予約特典が\\n反映されました\""));
					Assert.True(Play.Saved().UsedExItemID.ContainsKey(GlobalDB.RESERVE_GIFT_3000));
				}
			}
			finally { Environment.SetEnvironmentVariable("LAUNCH_URL_QUERY", null); }
			Play.NoErrors();
		}

		[Fact]
		public void APendingDataTransferShowsAndSkipsTheGiftCheck()
		{
			var s = Play.Home();
			// Setting DataTransform before the intro finishes makes the pending transfer panel
			// take precedence, and the gift query is then never read.
			PlayerPrefs.SetInt("DataTransform", 1);
			Environment.SetEnvironmentVariable("LAUNCH_URL_QUERY", GlobalDB.RESERVE_GIFT_5000);
			string shown;
			try { shown = s.Run("wait 6"); }
			finally { Environment.SetEnvironmentVariable("LAUNCH_URL_QUERY", null); }
			Assert.Contains("PanelDataTransfer/Message", shown);
			Assert.DoesNotContain("予約特典", shown);
			// Showing the panel consumes the flag by resetting it to 0.
			Assert.Equal(0, PlayerPrefs.GetInt("DataTransform"));
			Assert.Contains("(gone) Canvas/DataTransfer/PanelDataTransfer/Message", s.Run("click PanelDataTransfer/BtnClose"));
			Play.NoErrors();
		}

		[Fact]
		public void LoadingPanelWaitsForTheLicenceAndDownloadsTheBundle()
		{
			var s = Play.Home();
			s.Run("wait 6");
			s.Run("open Home/Loading Canvas");
			s.Run("send Loading StartCheckLicense");
			// The host refuses the licence callback when it is sent from a script, so the licence
			// never arrives.
			Assert.Contains("refused: only the au SDK gives the licence", s.Run("send PlayerData CallBackAuLicense"));
			s.Run("wait 10");
			// After 10 s the panel is still waiting on the licence and IsAuLicense stays false.
			Assert.Equal("ライセンス認証中", Text("Loading/Message"));
			Assert.False(PlayerData.IsAuLicense);
			s.Run("open Home/Loading Canvas");
			var failed = Find("Loading");
			s.Run("send Loading LoadAssetBundle");
			s.Run("wait 1");
			// Loading the bundle without a licence destroys the panel; Unity's overloaded == makes
			// a destroyed object compare equal to null.
			Assert.True(failed == null);
			s.Run("open Home/Loading Canvas");
			// Starting the download reports 25% at once; 0.2 s later the check is complete, and by
			// 1.5 s the panel is gone.
			Assert.Contains("ダウンロード中\\n25%", s.Run("send Loading StartDownload"));
			var loading = Find("Loading");
			s.Run("wait 0.2");
			Assert.Equal("チェック完了", loading.GetComponentInChildren<Text>().text);
			s.Run("wait 1.3");
			Assert.True(loading == null);
			Play.NoErrors();
		}

		[Fact]
		public void NcmbSignUpLogInStoreAndLogOut()
		{
			var data = Play.NewData();
			var s = Play.Home(data);
			s.Run("wait 6");
			s.Run("open Home/Loading Canvas");
			// On a fresh data directory Signin first registers the account and then logs in.
			Assert.Contains("新規登録に成功\nログインに成功！", s.Run("send Loading Signin"));
			var id = Play.Saved().NcmbAccountData["ID"];
			Assert.Equal(id, NCMB.NCMBUser.CurrentUser.UserName);
			s.Run("open Home/Loading Canvas");
			// A second Signin fails because the saved ID is already taken as a user name.
			Assert.Contains("新規登録に失敗: The user name '" + id + "' is already taken.", s.Run("send Loading Signin"));
			Assert.Contains("保存成功", s.Run("send Loading StoreObject"));
			// StoreObject writes the save to ncmb.json as an escaped JSON string inside the
			// SaveData field.
			Assert.Contains("\"SaveData\":\"{\\u0022IsDataInitialize", File.ReadAllText(Path.Combine(data, "ncmb.json")));
			Assert.Contains("ログアウトに成功", s.Run("send Loading Logout_user"));
			Assert.Null(NCMB.NCMBUser.CurrentUser);
			// Logging out leaves exactly one engine error mentioning Loginsignin; because of it
			// this test ends without Play.NoErrors.
			Assert.Contains("Loginsignin", Assert.Single(Engine.Errors));
			Assert.Contains("ログインに成功！", s.Run("send Loading Login"));
			Assert.Equal(id, NCMB.NCMBUser.CurrentUser.UserName);
		}

		[Fact]
		public void HomeButtonAsksThenReturnsHomeWithoutTheIntro()
		{
			var s = Play.Game();
			s.Run("click BtnHome");
			// No leaves the main scene active.
			s.Run("click BtnNo");
			s.Run("wait 0.5");
			Assert.Equal(Scenes.Main, Engine.ActiveScene);
			// The coin value changed in memory must be saved by the trip home, not only kept in
			// memory.
			PlayerData.psavedata.Coin = 55;
			Assert.Contains("SelectMessage(Clone)/Message: \"ホームに戻りますか？\"", s.Run("click BtnHome"));
			s.Run("click BtnYes");
			s.Run("wait 0.5");
			Assert.Equal(Scenes.Home, Engine.ActiveScene);
			// Returning from a game skips the intro: the camera is already at size 560, the UI
			// takes input, and the normal BGM is playing.
			Assert.Equal(560f, Find("Main Camera").GetComponent<Camera>().orthographicSize);
			Assert.True(Find("Canvas/UI").GetComponent<CanvasGroup>().blocksRaycasts);
			Assert.True(SoundManager.Instance.IsPlaying(AudioKey.BGM_Normal));
			Assert.Equal(55, Play.Saved().Coin);
			Play.NoErrors();
		}

		[Fact]
		public void SmallPartsOnAnEnglishSystem()
		{
			var console = Console.Out;
			var printed = new StringWriter();
			Console.SetOut(printed);
			Session s;
			// Console output is captured only while the home scene starts with an English system
			// language, and the original writer is put back even if the start throws.
			try { s = Play.Home(null, SystemLanguage.English); }
			finally { Console.SetOut(console); }
			s.Run("wait 6");
			Assert.Contains("Partytrack: session start", printed.ToString());
			// Startup sets 30 fps, vsync 1 and portrait-only rotation.
			Assert.Equal((30, 1, true, false), (Application.targetFrameRate, QualitySettings.vSyncCount, Screen.autorotateToPortrait, Screen.autorotateToLandscapeLeft));
			Assert.Equal(("Start", "Options"), (Text("BtnStart/Label"), Text("BtnOption/Label")));
			AudioSource.Played.Clear();
			s.Run("click BtnMenu");
			Assert.Equal(new[] { "SE_MenuButton" }, AudioSource.Played);
			// The reward manager's send messages only print log lines in the host.
			Assert.Contains("GreeAdsReward: app info site 0000", s.Run("send GreeAdsRewardManager SendID"));
			Assert.Contains("GreeAdsReward: action for campaign campaign", s.Run("send GreeAdsRewardManager SendCV"));
			Play.NoErrors();
		}

		[Fact]
		public void DebugMenuWritesTheChosenSaveAfterAYes()
		{
			var s = Play.Home();
			s.Run("wait 6");
			s.Run("click BtnDebug");
			s.Run("click ToggleForceEvent");
			Assert.True(DebugPanel.IsDebugForceEvent);
			// Each debug save pairs a level with a coin count: all open gives the last level and
			// 100000 coins, V1 gives level 100 and 100 coins, and init gives level 0 and 100
			// coins.
			foreach (var (button, level, coins) in new[] { ("BtnAllOpenData", GlobalDB.levelListData.Length, 100000), ("BtnV1OpenData", 100, 100), ("BtnInitData", 0, 100) })
			{
				s.Run("click " + button);
				s.Run("click BtnNo");
				s.Run("wait 0.5");
				// Answering No writes nothing, so the saved level differs from the target.
				Assert.NotEqual(level, Play.Saved().PlayerLevel);
				s.Run("click " + button);
				s.Run("click BtnYes");
				s.Run("wait 0.5");
				Assert.Equal((level, coins), (Play.Saved().PlayerLevel, Play.Saved().Coin));
			}
			s.Run("click PanelDebug/BtnClose");
			s.Run("wait 0.5");
			// Closing the debug panel gives input back to the home UI.
			Assert.True(Find("Canvas/UI").GetComponent<CanvasGroup>().blocksRaycasts);
			Play.NoErrors();
		}
	}
}
