/*
 * Plays the main stage through the host: throwing from the party stock, landing, skills, scoring
 * areas, rare drops, queued drops, pause and restore, ranking save, level ups, login bonuses, the
 * help banner, boost, and the menus. Helpers read the stage's pochas as the Pocha children of
 * PochaGroups, and Drop queues an ID in PlayerData.DropStockList and waits for the next drop tick.
 * Help banner queues are private statics of HelpMessageManager and are read through reflection.
 * Some tests call GameManager or LoginBonus directly when driving them through the UI would take
 * too long.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
	/// <summary>The game stage, played through the host's "main" scene.</summary>
	public class StageTests
	{
		static Transform Pochas => GameObject.Find("PochaGroups").transform;
		/// <summary>
		/// Only children with a Pocha component count, so effects such as DropInEffect or
		/// SkillDuplicationSmoke placed in the same group are left out.
		/// </summary>
		static List<Transform> All => Pochas.Cast<Transform>().Where(t => t.GetComponent<Pocha>() != null).ToList();
		/// <summary>
		/// The newest pocha is the last child, so a throw or a drop can be found right after it
		/// happens.
		/// </summary>
		static Pocha Last => All.Last().GetComponent<Pocha>();
		/// <summary>
		/// One enabled icon stands for each throw left in the stock.
		/// </summary>
		static int ShotIcons => Session.Find("PochaStock").GetComponent<UIPochaStock>().imgShootIcons.Count(i => i.enabled);
		static string TextOf(string path) => Session.Find(path).GetComponent<Text>().text;

		/// <summary>A queued drop, fallen in (flying) after the next drop tick.</summary>
		static Pocha Drop(Session s, string id)
		{
			PlayerData.DropStockList.Add(id);
			// Drops fall once every half second, so 0.6 s always spans one drop tick.
			s.Run("wait 0.6");
			return Session.Find("PochaGroups/" + id).GetComponent<Pocha>();
		}

		/// <summary>
		/// Reflection ties these readers to the private field names; if a name is absent, GetField
		/// returns null and GetValue throws.
		/// </summary>
		static object Field(string name) => typeof(HelpMessageManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		static List<string> Messages(string stock) => ((List<HelpMessage>)Field(stock)).Select(m => m.Message).ToList();
		static string Help(HelpMessageKey key) => ((Dictionary<HelpMessageKey, HelpMessage>)Field("dicMessage"))[key].Message;

		[Fact]
		public void TapThrowsAPartyPochaFromTheStockWhichRefills()
		{
			var s = Play.Game();
			int coins = PlayerData.psavedata.Coin, count = All.Count;
			Assert.Equal(5, ShotIcons);
			// A tap throws one party pocha from a fixed start point with forward velocity, costs 1
			// coin and uses one stock icon.
			Assert.Contains("sound: SE_Shoot", s.Run("tap 480"));
			var thrown = Last;
			Assert.Equal(count + 1, All.Count);
			Assert.Equal(Pocha.PlayerState.Flying, thrown.NowState);
			Assert.Equal(new Vector3(1, -1.71f, -16.33f), thrown.transform.localPosition);
			Assert.True(thrown.GetComponent<Rigidbody>().velocity.z > 0);
			Assert.Contains(thrown.name, PlayerData.psavedata.PPochasPirtys[0].NormalPochas.Concat(PlayerData.psavedata.PPochasPirtys[0].SpPochas));
			Assert.Equal(coins - 1, PlayerData.psavedata.Coin);
			Assert.Equal(4, ShotIcons);
			s.Run("wait 0.8");
			// The stock refills within 0.8 s.
			Assert.Equal(5, ShotIcons);
			// The sixth tap finds the five icons empty and throws nothing: count + 1 + 5 pochas
			// and coins − 6.
			for (int i = 0; i < 6; i++) s.Run("tap 320");
			Assert.Equal(count + 6, All.Count);
			Assert.Equal(0, ShotIcons);
			Assert.Equal(coins - 6, PlayerData.psavedata.Coin);
			Play.NoErrors();
		}

		[Fact]
		public void ALandingPochaStandsAndAHeavyOneShakesTheCamera()
		{
			var s = Play.Game();
			var camera = Camera.main.transform;
			var at = camera.position;
			s.Run("tap 320");
			var thrown = Last;
			// Landing stands the pocha up, removes its trail and squashes its base into the
			// 0.8–0.99 range, without moving the camera.
			Assert.Contains("sound: SE_Standing", s.Run("land " + thrown.name));
			Assert.Equal(Pocha.PlayerState.Standing, thrown.NowState);
			Assert.Null(thrown.GetComponent<TrailRenderer>());
			s.Run("wait 0.5");
			Assert.InRange(thrown.transform.Find("BottomPoint").localScale.y, 0.8f, 0.99f);
			Assert.Equal(at, camera.position);

			var rare = Drop(s, "ID_POCHA_0039");
			// The rare pocha weighs 30, and its landing shakes the camera until it settles back
			// within a second.
			Assert.Equal(30, rare.GetComponent<Rigidbody>().mass);
			s.Run("land PochaGroups/ID_POCHA_0039 " + Session.PathOf(thrown.gameObject));
			Assert.Equal(Pocha.PlayerState.Standing, rare.NowState);
			s.Run("wait 0.1");
			Assert.NotEqual(at, camera.position);
			s.Run("wait 1");
			Assert.Equal(at, camera.position);
			Play.NoErrors();
		}

		[Fact]
		public void SkillsRunOnceTheirPochaHasLanded()
		{
			var s = Play.Game();
			var jump = Drop(s, "ID_POCHA_0009");
			var twin = Drop(s, "ID_POCHA_0012");
			var bom = Drop(s, "ID_POCHA_0037");
			var near = All[0];
			var far = All[11];
			// The bomb is placed 1 unit to the right of All[0], so its blast pushes that pocha
			// left and up, while All[11] lies out of reach.
			bom.transform.localPosition = near.localPosition + new Vector3(1, 0, 0);
			foreach (var p in new[] { jump, twin, bom }) s.Run("land " + Session.PathOf(p.gameObject));
			Assert.NotNull(bom.transform.Find("BottomPoint/CenterPoint/Model/SkillBomReady(Clone)"));
			// The skills fire only after their pochas have stood for a while; 34 s covers them
			// all.
			s.Run("wait 34");
			Assert.True(jump.GetComponent<Rigidbody>().velocity.y > 0);
			// The twin skill leaves three standing copies and a smoke effect.
			Assert.Equal(3, All.Count(t => t.name == "ID_POCHA_0012"));
			Assert.All(All.Where(t => t.name == "ID_POCHA_0012"), t => Assert.Equal(Pocha.PlayerState.Standing, t.GetComponent<Pocha>().NowState));
			Assert.NotNull(Session.Find("PochaGroups/SkillDuplicationSmoke"));
			Assert.Equal(new Vector3(-10, 10, 0), near.GetComponent<Rigidbody>().velocity);
			Assert.Equal(Vector3.zero, far.GetComponent<Rigidbody>().velocity);
			Assert.NotNull(bom.transform.Find("SkillBom(Clone)"));
			Play.NoErrors();
		}

		[Fact]
		public void PochasScoreInTheNetAndTheCatcherAndSplashOutside()
		{
			var s = Play.Game();
			var save = PlayerData.psavedata;
			int coins = save.Coin, exp = save.PlayerExp, count = All.Count;
			var id = All[0].name;
			int caught = save.PPochaData[id].NumPocha;
			var net = s.Run("enter PointArea PochaGroups/" + id);
			// The net scores +3 in coins and in exp, counts the catch in NumPocha and removes the
			// pocha.
			Assert.Contains("CoinEffect(Clone)/TextPoint: \"+3\"", net);
			Assert.Contains("sound: SE_DropInNet", net);
			Assert.Equal((coins + 3, exp + 3, caught + 1, count - 1), (save.Coin, save.PlayerExp, save.PPochaData[id].NumPocha, All.Count));

			var catcher = s.Run("enter CatcherArea PochaGroups/" + All[0].name);
			Assert.Contains("\"+6\"", catcher);
			Assert.Contains("sound: SE_DropInCago", catcher);
			// The catcher adds +6: 3 + 6 = 9 coins in total, and the non-rare catch counter goes
			// to 1.
			Assert.Equal((coins + 9, 1), (save.Coin, PlayerData.NoRarePochaCounter));
			Assert.NotNull(Session.Find("PochaGroups/DropInEffect"));
			s.Run("wait 0.6");
			// The 0.6 s wait lets the rest settle, so every remaining pocha is standing again.
			Assert.Equal(count - 2, All.Count(t => t.GetComponent<Pocha>().NowState == Pocha.PlayerState.Standing));

			Drop(s, "ID_POCHA_0040");
			s.Run("land PochaGroups/ID_POCHA_0040");
			Assert.Contains("SE_DropInRare", s.Run("enter CatcherArea PochaGroups/ID_POCHA_0040"));
			// Catching a rare pocha in the catcher queues a DoubleTime bonus and shows its icon.
			Assert.Contains(PBonusType.DoubleTime, save.PBonusStock);
			Assert.Equal("icon_doubletime", Session.Find("Effects/BonusEffect/imgBonusIcon").GetComponent<Image>().sprite.name);

			Assert.Contains("sound: SE_DropInWater", s.Run("enter OutSideArea PochaGroups/" + All[0].name));
			s.Run("wait 1");
			// Water costs one more pocha; only the original IDs below 10 are counted, since the
			// rare drop is still present.
			Assert.Equal(count - 3, All.Count(t => t.name.StartsWith("ID_POCHA_000") && t.GetComponent<Pocha>().NowState == Pocha.PlayerState.Standing));
			Play.NoErrors();
		}

		[Fact]
		public void TheRareDropIsForcedAfterFiftyCatches()
		{
			Play.Game();
			var gm = Play.Find<GameManager>();
			PlayerData.DropStockList.Clear();
			// DropInPocha(0) queues one drop; a zero counter gives a non-rare pick.
			gm.DropInPocha(0);
			Assert.NotEqual(PRareType.Rare, GlobalDB.pochadbdatas.First(p => p.ID == PlayerData.DropStockList[0]).PRARETYPE);
			// At 50 non-rare catches the next drop is always rare, and the counter resets to 0.
			PlayerData.NoRarePochaCounter = 50;
			gm.DropInPocha(0);
			Assert.Equal(PRareType.Rare, GlobalDB.pochadbdatas.First(p => p.ID == PlayerData.DropStockList[1]).PRARETYPE);
			Assert.Equal(0, PlayerData.NoRarePochaCounter);
			Play.NoErrors();
		}

		[Fact]
		public void TargetShootingJoinsTheBonusStockFromLevelTenAtMostOnce()
		{
			Play.Game();
			var gm = Play.Find<GameManager>();
			for (int level = 9; level <= 10; level++)
			{
				PlayerData.psavedata.PlayerLevel = level;
				// 600 catcher catches give TargetShooting a chance to be queued; level 9 never
				// queues it, and level 10 queues it once at most.
				for (int i = 0; i < 600; i++) gm.CatcherAreaEvent(gm.CreateSelectPocha("ID_POCHA_0001"));
				Assert.Equal(level == 10 ? 1 : 0, PlayerData.psavedata.PBonusStock.Count(b => b == PBonusType.TargetShooting));
			}
			Play.NoErrors();
		}

		[Fact]
		public void QueuedDropsFallOnePerHalfSecondFromAbove()
		{
			var s = Play.Game();
			var ids = new[] { "ID_POCHA_0006", "ID_POCHA_0005", "ID_POCHA_0007" };
			int count = All.Count;
			PlayerData.DropStockList.AddRange(ids);
			var times = new List<float>();
			// Sampling every 0.03 s for 1.8 s records the time each new pocha first appears.
			for (int frame = 0; frame < 60; frame++)
			{
				s.Run("wait 0.03");
				if (All.Count > count + times.Count) times.Add(Time.time);
			}
			Assert.Equal(3, times.Count);
			// Drops arrive about half a second apart, within ±0.05 s.
			Assert.InRange(times[1] - times[0], 0.45f, 0.55f);
			Assert.InRange(times[2] - times[1], 0.45f, 0.55f);
			var fallen = All.Skip(count).ToList();
			Assert.Equal(ids, fallen.Select(t => t.name));
			Assert.All(fallen, t =>
			{
				// Drops fall from y 13 and z 12 at a random x between −3 and 3, without a trail.
				Assert.Equal((13f, 12f), (t.localPosition.y, t.localPosition.z));
				Assert.InRange(t.localPosition.x, -3f, 3f);
				Assert.Equal(Pocha.PlayerState.Flying, t.GetComponent<Pocha>().NowState);
				Assert.Null(t.GetComponent<TrailRenderer>());
			});
			Assert.Empty(PlayerData.DropStockList);
			Play.NoErrors();
		}

		[Fact]
		public void PauseSavesThePochasOnScreenAndTheNextStartRebuildsThem()
		{
			var data = Play.NewData();
			var s = Play.Game(data);
			s.Run("tap 160");
			// Moving a pocha to y −20 takes it off screen, so the pause leaves it out of the save.
			All[0].localPosition = new Vector3(0, -20, 0);
			var kept = All.Skip(1).Select(t => (t.name, t.localPosition)).ToList();
			// Pausing logs play time to analytics and freezes Time.time.
			var paused = s.Run("pause");
			Assert.Contains("category \"PlayTime\"", paused);
			Assert.Equal(0, Time.timeScale);
			Assert.Contains("(stopped)", s.Run("show"));
			float time = Time.time;
			s.Run("wait 1");
			Assert.Equal(time, Time.time);
			s.Run("resume");
			Assert.Equal(1, Time.timeScale);
			Assert.Equal(kept.Count, PlayerData.psavedata.PLastStageData.Count);

			// Restarting from the same data rebuilds exactly the saved pochas at their positions,
			// all standing.
			Play.Game(data);
			Assert.Equal(kept, All.Select(t => (t.name, t.localPosition)).ToList());
			Assert.All(All, t => Assert.Equal(Pocha.PlayerState.Standing, t.GetComponent<Pocha>().NowState));
			Play.NoErrors();
		}

		[Fact]
		public void WithNcmbLoggedInTheGameStartSavesTheRanking()
		{
			var data = Play.NewData();
			Play.Game(data, save =>
			{
				// Signing in inside the save callback logs in before the stage starts, so the
				// start saves the ranking.
				var loading = (GameObject)Object.Instantiate(Resources.Load("Home/Loading"));
				loading.GetComponent<DataCheck>().Signin();
				Assert.NotNull(NCMB.NCMBUser.CurrentUser);
				save.PPochaData["ID_POCHA_0001"].NumPocha = 7;
				save.PName = "tester";
			});
			var id = PlayerData.psavedata.NcmbRankingObjectID;
			Assert.False(string.IsNullOrEmpty(id));
			// The second start updates the same ranking row and does not add one: one row whose
			// score follows the count change from 7 to 8.
			Play.Game(data, save => save.PPochaData["ID_POCHA_0001"].NumPocha = 8);
			var store = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(Path.Combine(data, "ncmb.json")));
			var rows = store["classes"]["QuickRanking"].AsObject();
			Assert.Single(rows);
			Assert.Equal(("tester", 8), ((string)rows[id]["name"], (int)rows[id]["score"]));
			Play.NoErrors();
		}

		[Fact]
		public void ExpPastTheNeedLevelsUpWithItsItemHintsAndShop()
		{
			var s = Play.Game();
			var save = PlayerData.psavedata;
			save.Coin += 500;
			// The coin readout counts up over about a second rather than jumping to 600.
			s.Run("wait 0.2");
			Assert.NotEqual("00000600", TextOf("Coin/textPCoin"));
			s.Run("wait 1");
			Assert.Equal("00000600", TextOf("Coin/textPCoin"));

			// Exp equal to the need of 10 shows 100% but does not level up, and the shop stays
			// locked.
			save.PlayerExp = 10;
			s.Run("wait 0.1");
			Assert.Equal((0, "100%"), (save.PlayerLevel, TextOf("Level/textExp")));
			var shop = Session.Find("BtnPShop");
			Assert.False(shop.GetComponent<Button>().enabled);

			// 13 goes past 10: level 1 with 3 exp carried, the shop unlocks and two priority hints
			// are queued.
			save.PlayerExp = 13;
			var up = s.Run("wait 0.1");
			Assert.Contains("SE_LevelUp", up);
			Assert.Contains("category \"0-9 Level\", action \"Level Up\", label \"1\"", up);
			Assert.Equal((1, 3, "Lv001"), (save.PlayerLevel, save.PlayerExp, TextOf("Level/textLevel")));
			Assert.NotNull(Session.Find("Effects/TexLevelUp"));
			Assert.True(save.IsPShopUnLock && shop.GetComponent<Button>().enabled && shop.transform.Find("New").gameObject.activeInHierarchy);
			Assert.Equal(new[] { "ぽちゃだまショップが\nオープンしたよ！", "あたらしいぽちゃだまを\nこうかんしよう" }, Messages("priorityMessageStock"));

			foreach (var need in new[] { 20, 40, 60, 80 })
			{
				// Each need + 1 gives exactly one level: 20, 40, 60 and 80 take level 1 to 5.
				save.PlayerExp = need + 1;
				s.Run("wait 0.1");
			}
			Assert.Equal(5, save.PlayerLevel);
			s.Run("wait 3");
			var dropped = All.Select(t => t.name).Concat(PlayerData.DropStockList).ToList();
			// Level rewards drop these pochas; some may still be queued, so the queue is searched
			// as well.
			Assert.All(new[] { "ID_POCHA_0028", "ID_POCHA_0029", "ID_POCHA_0039", "ID_POCHA_0030", "ID_POCHA_0037" }, id => Assert.Contains(id, dropped));
			var normal = Messages("normalMessageStock");
			Assert.Contains("あたらしいぽちゃだまが\nこうかんできるよ", normal);
			Assert.Contains(Help(HelpMessageKey.FirstRare1), normal);
			Assert.Contains(Help(HelpMessageKey.FirstBom), normal);
			Assert.NotNull(Session.Find("LoginBonus/ConfirmationTitleMessage"));
			Play.NoErrors();
		}

		[Fact]
		public void LoginBonusFromLevelTwoGivesFirstThenDailyThenReserveGifts()
		{
			var s = Play.Game(null, save => save.PlayerLevel = 2);
			var save = PlayerData.psavedata;
			// The first login from level 2 gives 10 candy and records today's date.
			Assert.Equal("初回毎日\nプレゼント", TextOf("LoginBonus/ConfirmationTitleMessage/Title"));
			Assert.Equal(10, save.MagicalCandy);
			Assert.Equal(DateTime.Now.ToString("yyyy/MM/dd"), save.LastLoginTime);
			s.Run("click BtnOk");
			s.Run("wait 1");
			Assert.Throws<ArgumentException>(() => Session.Find("ConfirmationTitleMessage"));

			// Yesterday's date, a pending reserve gift and enough exp for the next level queue
			// several panels; at most five are read.
			save.LastLoginTime = DateTime.Now.AddDays(-1).ToString("yyyy/MM/dd");
			save.UsedExItemID[GlobalDB.RESERVE_GIFT_3000] = false;
			save.PlayerExp = 41;
			s.Run("wait 0.5");
			var panels = new List<string>();
			for (int i = 0; i < 5 && GameObject.Find("ConfirmationTitleMessage(Clone)") != null; i++)
			{
				panels.Add(TextOf("ConfirmationTitleMessage/Message"));
				s.Run("click BtnOk");
				s.Run("wait 1");
			}
			Assert.Equal(new[] { "マジカルキャンディ\n1個ゲット", "マジカルキャンディ\n10個ゲット", "マジカルキャンディ\n10個ゲット", GlobalDB.pochadbdatas.First(p => p.ID == "ID_POCHA_0055").Name_jp.Replace(" ", "") + "\nが仲間になりました" }, panels);
			// 10 + 1 + 10 + 10 = 31 candy, and the gift releases pocha 55 and marks its key used.
			Assert.Equal(31, save.MagicalCandy);
			Assert.True(save.PPochaData["ID_POCHA_0055"].IsReleasePocha);
			Assert.True(save.UsedExItemID[GlobalDB.RESERVE_GIFT_3000]);
			save.LastLoginTime = DateTime.Now.AddDays(-1).ToString("yyyy/MM/dd");
			Play.Find<LoginBonus>().CheckLoginBonus();
			Assert.Equal("マジカルキャンディ\n1個ゲット", TextOf("ConfirmationTitleMessage/Message"));
			// A further new day gives the daily 1 candy, 31 + 1 = 32.
			Assert.Equal(32, save.MagicalCandy);
			Play.NoErrors();
		}

		[Fact]
		public void LoginBonusWaitsForLevelTwoAndANewDay()
		{
			Play.Game();
			var bonus = Play.Find<LoginBonus>();
			PlayerData.psavedata.PlayerLevel = 1;
			bonus.CheckLoginBonus();
			// Below level 2 nothing is given, and no date is recorded.
			Assert.Equal(("", 0), (PlayerData.psavedata.LastLoginTime, PlayerData.psavedata.MagicalCandy));
			PlayerData.psavedata.PlayerLevel = 2;
			PlayerData.psavedata.LastLoginTime = DateTime.Now.ToString("yyyy/MM/dd");
			bonus.CheckLoginBonus();
			// At level 2 on the same day no bonus is shown.
			Assert.Throws<ArgumentException>(() => Session.Find("ConfirmationTitleMessage"));
			Assert.Equal(0, PlayerData.psavedata.MagicalCandy);
			Play.NoErrors();
		}

		[Fact]
		public void HelpBannerShowsPriorityFirstClosesByTouchOrTimeAndSkipsSwitchableOnesWhenOff()
		{
			var s = Play.Game();
			var banner = Session.Find("HelpMessage").transform;
			// The start hint shows at y 97 and stays until the first touch.
			Assert.Equal(("画面をタッチして\nぽちゃだまを飛ばそう", 97f), (TextOf("HelpMessage/messageTextBox"), banner.localPosition.y));
			HelpMessageManager.SetNormalMessage(HelpMessageKey.NewPocha);
			HelpMessageManager.SetPriorityMessage(HelpMessageKey.PShopOpen1);
			s.Run("wait 5");
			Assert.Equal(97f, banner.localPosition.y);
			s.Run("tap 320");
			s.Run("wait 1.6");
			// After the tap, the priority message comes before the normal one queued earlier; each
			// is held for about 5 s.
			Assert.Equal("ぽちゃだまショップが\nオープンしたよ！", TextOf("HelpMessage/messageTextBox"));
			s.Run("wait 4");
			Assert.Equal("ぽちゃだまショップが\nオープンしたよ！", TextOf("HelpMessage/messageTextBox"));
			s.Run("wait 1");
			Assert.Equal("あたらしいぽちゃだまが\nこうかんできるよ", TextOf("HelpMessage/messageTextBox"));
			s.Run("wait 5");
			// With both queues empty, the banner hides at y 0.
			Assert.Equal(0f, banner.localPosition.y);

			PlayerData.psavedata.IsHelpMessage = false;
			HelpMessageManager.SetNormalMessage(HelpMessageKey.StartPT);
			HelpMessageManager.SetNormalMessage(HelpMessageKey.StartPBoost1);
			s.Run("wait 1");
			// With help off, StartPT is skipped while StartPBoost1 is still shown.
			Assert.Equal(("ぽちゃブーストスタート！", 97f), (TextOf("HelpMessage/messageTextBox"), banner.localPosition.y));

			Assert.Contains(GlobalDB.helpImgNames[0], PlayerData.psavedata.UsedTutorialImgl);
			// A tutorial image already recorded as used is not shown again.
			HelpMessageManager.ShowTutorialImg(GlobalDB.helpImgNames[0], "");
			Assert.Null(GameObject.Find("PanelTutorial(Clone)"));
			Play.NoErrors();
		}

		[Fact]
		public void BoostCountsDownDoublesCoinsAndCloses()
		{
			var s = Play.Game();
			// Three seconds of boost start as soon as the stage notices them and double the net
			// score, +3 becoming +6.
			PlayerData.CurrentLastBoostTime = TimeSpan.FromSeconds(3);
			var start = s.Run("wait 1");
			Assert.Contains("SE_StartDoubleTime", start);
			Assert.True(PlayerData.IsPochaBoost);
			Assert.Equal(1f, Session.Find("Boost").GetComponent<CanvasGroup>().alpha);
			Assert.NotNull(Session.Find("Panel/PochaBoostEffect"));
			Assert.Contains("00:00:0", TextOf("Boost/textLastTime"));
			Assert.Contains("\"+6\"", s.Run("enter PointArea PochaGroups/" + All[0].name));
			s.Run("wait 3");
			Assert.Equal("00:00:00", TextOf("Boost/textLastTime"));
			Assert.False(PlayerData.IsPochaBoost);
			// When the boost time runs out, the counter stops at zero, the boost flag clears and
			// the panel shrinks to width 0.
			Assert.Equal(0f, Session.Find("Boost").transform.localScale.x);
			s.Run("wait 2.5");
			Assert.Null(GameObject.Find("PochaBoostEffect(Clone)"));
			Play.NoErrors();
		}

		[Fact]
		public void TopMenuExpandsAndCollapsesAndTheRightMenuSlides()
		{
			var s = Play.Game();
			var bg = (RectTransform)Session.Find("Menu/ItemBg").transform;
			Assert.Equal(new Vector2(143, 85), bg.sizeDelta);
			s.Run("click BtnMenu");
			Assert.False(Session.Find("Menu").GetComponent<CanvasGroup>().blocksRaycasts);
			s.Run("wait 1");
			// Expanded, the background grows by 130 for each of the four menu items: 85 + 4 × 130.
			Assert.Equal(new Vector2(143, 4 * 130 + 85), bg.sizeDelta);
			Assert.True(Session.Find("Menu").GetComponent<CanvasGroup>().blocksRaycasts);
			s.Run("click BtnMenu");
			s.Run("wait 1");
			Assert.Equal(new Vector2(143, 85), bg.sizeDelta);

			var right = (RectTransform)Session.Find("RightMenu").transform;
			s.Run("click BtnLibrary");
			s.Run("wait 0.3");
			// 0.3 s in, the right menu is partway through its slide to 0.
			Assert.InRange(right.anchoredPosition.x, 1f, 167f);
			s.Run("wait 1");
			Assert.Equal(0f, right.anchoredPosition.x);
			Assert.True(Session.Find("BtnBack").activeInHierarchy);
			Assert.False(Session.Find("BtnSS").activeInHierarchy);
			s.Run("click BtnBack");
			s.Run("wait 1.5");
			Assert.True(Session.Find("BtnSS").activeInHierarchy);
			Assert.Equal(1, Time.timeScale);
			Play.NoErrors();
		}
	}
}
