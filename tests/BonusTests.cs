/*
 * Drives the game scene through Session commands ("click", "wait", "enter", "show") and checks
 * each bonus by its effects: the save data's bonus stock, the icons under BonusStock, the number
 * of Pocha components and the text each command prints. Every test starts a fresh scene with
 * Game(), queues bonuses with Queue, advances game time with "wait" and ends with Play.NoErrors.
 * Queue opens the debug bonus panel, clicks one button per bonus and closes the panel. PickBoxes
 * and Expect look at running bonus objects and capture baselines, so their checks can be run
 * later. Checks such as "chance == null" depend on Unity's null rules: a destroyed object compares
 * equal to null while the variable still holds it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
	/// <summary>The bonuses, queued through the in-game debug bar's bonus panel.</summary>
	public class BonusTests
	{
		/// <summary>The game scene with the debug bar on and every tutorial image already seen.</summary>
		static Session Game() => Play.Game(null, save =>
		{
			DebugPanel.IsDebugForceEvent = true;
			save.UsedTutorialImgl.AddRange(GlobalDB.helpImgNames);
		});

		/// <summary>Queues bonuses with the bonus panel's buttons; returns what the clicks printed.</summary>
		static string Queue(Session s, params string[] bonuses)
		{
			s.Run("click BtnBonus");
			s.Run("wait 0.5");
			// The close click's output is appended too, so a sound checked on the returned text
			// may have been printed by any of these clicks.
			return string.Concat(bonuses.Select(b => s.Run("click Btn" + b))) + s.Run("click PanelDebugBonus/BtnClose");
		}

		static List<PBonusType> Stock => PlayerData.psavedata.PBonusStock;
		/// <summary>
		/// Counts only the direct children of BonusStock. Transform enumerates a snapshot of its
		/// child list, not deeper descendants.
		/// </summary>
		static int Icons => Session.Find("BonusStock").transform.Cast<Transform>().Count();
		/// <summary>
		/// includeInactive defaults to false, so Pochas on inactive objects are not counted. The
		/// array is in depth-first tree order.
		/// </summary>
		static int Pochas => Session.Find("PochaGroups").GetComponentsInChildren<Pocha>().Length;
		static GameManager Manager => Play.Find<GameManager>();
		/// <summary>
		/// Matches only instantiated copies, because Cloner appends "(Clone)" to their names. An
		/// object placed in the scene under the bare name never counts.
		/// </summary>
		static bool Shown(string name) => Engine.AllSceneObjects().Any(g => g.name == name + "(Clone)" && g.activeInHierarchy);

		/// <summary>Picks the first box of each box round while the bonus runs; returns whether each picked round was a winning one, and adds each round's amount to amounts.</summary>
		static List<bool> PickBoxes(Session s, Func<bool> running, List<int> amounts = null)
		{
			var wins = new List<bool>();
			PresentBoxManager picked = null;
			// At most 400 steps of 0.5 s, which is 200 seconds of game time. The loop leaves as
			// soon as running() turns false, and the assert after it fails if the bonus outlasted
			// the cap.
			for (int i = 0; i < 400 && running(); i++)
			{
				s.Run("wait 0.5");
				var round = Play.Find<PresentBoxManager>();
				var box = round?.GetComponentInChildren<PresentBox>();
				// A round is skipped until its first PresentBox exists and its private isInit
				// flag, read by reflection through Build.Get, is true. Comparing with picked makes
				// sure each round is picked only once.
				if (box == null || round == picked || !(bool)Build.Get(box, "isInit")) continue;
				Assert.DoesNotContain("not clickable", s.Run("click " + Session.PathOf(box.gameObject)));
				wins.Add(round.IsTrueBox);
				// CurrentPBoxItemParam must parse as an int here, or int.Parse throws.
				amounts?.Add(int.Parse(round.CurrentPBoxItemParam));
				picked = round;
			}
			Assert.False(running());
			return wins;
		}

		[Fact]
		public void TheQueueShowsUpToFiveIconsAndRunsOneBonusAtATime()
		{
			var s = Game();
			// Six copies are queued: the stock keeps all six, but only five icons are shown.
			Queue(s, Enumerable.Repeat("PresentChance1", 6).ToArray());
			Assert.Equal(6, Stock.Count);
			Assert.Equal(5, Icons);
			// The head bonus is captured before it ends, so the running check below turns false
			// once it is destroyed.
			var head = Play.Find<PresentChance>();
			Assert.Equal(BonusManager.BonusState.Start, Play.Find<BonusManager>().NowState);
			// PresentChance1 gives exactly one box round.
			Assert.Single(PickBoxes(s, () => head != null));
			// After the head finishes, the stock drops to five and the icon count stays at five,
			// since the sixth bonus now fits.
			Assert.Equal(5, Stock.Count);
			Assert.Equal(5, Icons);
			s.Run("wait 0.5");
			Assert.NotNull(Play.Find<PresentChance>());
			Play.NoErrors();
		}

		[Fact]
		public void DoubleTimeDoublesCoinsForSixtySecondsOnItsIcon()
		{
			var s = Game();
			Assert.Contains("sound: SE_StartDoubleTime", Queue(s, "DoubleTime"));
			Assert.True(Shown("doubletime"));
			s.Run("wait 3");
			Assert.True(PlayerData.IsDoubleTime);
			// Three seconds in, the counter reads "59", so the sixty-second countdown has started.
			Assert.Equal("59", Session.Find("BonusStock/doubletime/Count").GetComponent<UnityEngine.UI.Text>().text);
			var pocha = Session.Find("PochaGroups").GetComponentInChildren<Pocha>();
			int coins = PlayerData.psavedata.Coin;
			s.Run("enter PointArea PochaGroups/" + pocha.name);
			// Coins rise by twice the Pocha's Point; for example, Point 10 adds 20.
			Assert.Equal(coins + 2 * pocha.Pochadata.Point, PlayerData.psavedata.Coin);
			// The countdown's change to "0" is printed during the next 59 seconds.
			Assert.Contains("Count: \"0\"", s.Run("wait 59"));
			s.Run("wait 0.5");
			Assert.False(PlayerData.IsDoubleTime);
			s.Run("wait 2");
			Assert.Empty(Stock);
			Assert.Equal(0, Icons);
			Assert.False(Shown("DoubleTimeMainEffect"));
			Play.NoErrors();
		}

		[Fact]
		public void PresentChanceDropsBoxesAndGivesThePickedOnesItem()
		{
			var s = Game();
			Queue(s, "PresentChance1");
			s.Run("wait 4");
			var chance = Play.Find<PresentChance>();
			// Baselines are taken before any box is picked, so given() can be checked only after
			// the item is handed out.
			var (text, given) = Expect(chance.CurrentPBoxItem, chance.CurrentPBoxItemParam);
			Assert.Equal(3, Session.Find("PlayPresentChance").GetComponentsInChildren<PresentBox>().Length);
			s.Run("click SelectPos2/PBox");
			// The second click, on SelectPos1, must not count. Only one hit effect appears, and it
			// lies three levels below SelectPos2, the first box picked.
			s.Run("click SelectPos1/PBox");
			var shown = s.Run("wait 1.2");
			Assert.Contains("TextSub: \"" + text + "\"", shown);
			Assert.Contains("sound: SE_PresentHit", shown);
			Assert.Single(Engine.AllSceneObjects(), g => g.name == "PBoxTrueEffect(Clone)");
			Assert.Equal("SelectPos2", Session.Find("PBoxTrueEffect").transform.parent.parent.parent.name);
			s.Run("wait 8");
			Assert.True(given());
			Assert.True(chance == null);

			// With item table 0 emptied, the next round draws PBoxItem.None, yet the bonus still
			// ends and leaves the stock empty.
			GlobalDB.presentBoxItemDatas[0] = new PresentBoxItemData[0];
			Queue(s, "PresentChance1");
			s.Run("wait 4");
			chance = Play.Find<PresentChance>();
			Assert.Equal(PBoxItem.None, chance.CurrentPBoxItem);
			s.Run("click SelectPos1/PBox");
			s.Run("wait 10");
			Assert.True(chance == null);
			Assert.Empty(Stock);
			Play.NoErrors();
		}

		/// <summary>The result panel's caption for a box item, and whether the item has been given.</summary>
		static (string text, Func<bool> given) Expect(PBoxItem item, string param)
		{
			var save = PlayerData.psavedata;
			// n is 0 when param is not a number, as for NewFace, whose param is a key into
			// PPochaData.
			int coins = save.Coin, candy = save.MagicalCandy, pochas = Pochas, n = int.TryParse(param, out var v) ? v : 0;
			// For example, with 12 Pochas before and param "3", this becomes true once 15 are
			// counted.
			Func<bool> dropped = () => Pochas == pochas + n;
			switch (item)
			{
				// Captions are compared verbatim with the TextSub text printed by the result
				// panel. The default case covers every item not listed, the plain drop included.
				case PBoxItem.NewFace: return ("新ぽちゃだまGet", () => save.PPochaData[param].IsReleasePocha);
				case PBoxItem.PochaCoin: return ("ぽちゃコインGet", () => save.Coin == coins + n);
				case PBoxItem.MagicalCandy: return ("マジカルキャンディGet", () => save.MagicalCandy == candy + n);
				case PBoxItem.DropPochaRare: return ("レアぽちゃドロップGet", dropped);
				case PBoxItem.BonusDoubleTime: return ("ボーナスGet", () => Stock.Contains(PBonusType.DoubleTime));
				case PBoxItem.BonusPirtyTime: return ("ボーナスGet", () => Stock.Contains(PBonusType.PirtyTime));
				default: return ("ぽちゃドロップGet", dropped);
			}
		}

		[Fact]
		public void PartyTimeRepeatsBoxRoundsOnTheBonusStageUntilABoxLoses()
		{
			var s = Game();
			Queue(s, "PirtyTime");
			var party = Play.Find<PirtyTime>();
			s.Run("wait 3");
			Assert.True(Session.Find("Stage/Bonus_01").activeInHierarchy);
			Assert.False(Session.Find("Stage/Normal_01").activeInHierarchy);
			// During the bonus, the bonus stage is active, the normal stage is hidden and touches
			// are turned off.
			Assert.False(Manager.IsTouchable);
			int before = Pochas;
			var amounts = new List<int>();
			var wins = PickBoxes(s, () => party != null, amounts);
			// For example, [true, true, false] passes: at least two rounds, every one but the last
			// a win, and the last a loss.
			Assert.True(wins.Count > 1);
			Assert.All(wins.Take(wins.Count - 1), Assert.True);
			Assert.False(wins.Last());
			// Each round drops as many Pochas as its amount, so the total rise is the sum of all
			// rounds.
			Assert.Equal(before + amounts.Sum(), Pochas);
			Assert.True(Session.Find("Stage/Normal_01").activeInHierarchy);
			Assert.False(Session.Find("Stage/Bonus_01").activeInHierarchy);
			Assert.True(Manager.IsTouchable);
			Assert.False(PlayerData.IsPirtyTime);
			Assert.Empty(Stock);
			Play.NoErrors();
		}

		[Fact]
		public void SuperPartyTimeRunsItsRoundsInDoubleTime()
		{
			var s = Game();
			Queue(s, "SuperPirtyTime");
			var party = Play.Find<SuperPirtyTime>();
			s.Run("wait 5");
			Assert.True(PlayerData.IsDoubleTime && PlayerData.IsPirtyTime);
			Assert.True(Session.Find("Stage/Bonus_01").activeInHierarchy);
			int before = Pochas;
			var amounts = new List<int>();
			var wins = PickBoxes(s, () => party != null, amounts);
			Assert.False(wins.Last());
			// Unlike the plain party, only the losing last round is checked, plus a net rise in
			// Pochas.
			Assert.True(Pochas > before);
			Assert.Equal(before + amounts.Sum(), Pochas);
			Assert.False(PlayerData.IsDoubleTime || PlayerData.IsPirtyTime);
			Assert.True(Session.Find("Stage/Normal_01").activeInHierarchy);
			Assert.False(Shown("DoubleTimeMainEffect"));
			Play.NoErrors();
		}

		/// <summary>Throws n hits at the target, each after its hit shake; returns what the last shake printed.</summary>
		static string Hit(Session s, int n)
		{
			string shown = "";
			for (int i = 0; i < n; i++)
			{
				// The first Pocha under PochaGroups is looked up again on every hit, because it
				// can change between hits.
				var pocha = "PochaGroups/" + Session.Find("PochaGroups").GetComponentInChildren<Pocha>().name;
				Assert.Contains("sound: SE_TargetShootingHit", s.Run("enter PochaEnemy " + pocha));
				// A second enter straight after a hit prints "collider off", so the target ignores
				// hits until the 2.1 s shake is over.
				Assert.StartsWith("collider off", s.Run("enter PochaEnemy " + pocha));
				shown = s.Run("wait 2.1");
			}
			return shown;
		}

		[Fact]
		public void TargetShootingHitFourTimesDropsThreePrizes()
		{
			var s = Game();
			Assert.Contains("sound: SE_TargetShootingMove", Queue(s, "TargetShooting"));
			// An enter before the 10.2 s entrance ends is ignored in the same way.
			Assert.StartsWith("collider off", s.Run("enter PochaEnemy PochaGroups/ID_POCHA_0001"));
			s.Run("wait 10.2");
			int before = Pochas;
			Hit(s, 3);
			var enemy = Play.Find<TargetShootingEnemy>();
			while ((int)Build.Get(enemy, "appearCount") < 2) s.Run("wait 0.1");
			var last = Hit(s, 1);
			Assert.Contains("sound: SE_TargetShootingClear", last);
			Assert.DoesNotContain("SE_TargetShootingMove", last);
			Assert.Equal("0", Session.Find("PochaEnemy/textCount").GetComponent<TextMesh>().text);
			var shown = s.Run("wait 4");
			Assert.Contains("sound: SE_PresentHit", shown);
			Assert.Contains("TextSub: \"プレゼントボックスGet\"", shown);
			Assert.False(Shown("PochaEnemy"));
			s.Run("wait 6");
			var prizes = GlobalDB.targetShootingPresentDatas.Select(r => r.ID).ToList();
			Assert.Equal(before + 3, Pochas);
			// Skip(before) takes the Pochas that follow those counted earlier in tree order, and
			// each must carry an ID from the prize table.
			Assert.All(Session.Find("PochaGroups").GetComponentsInChildren<Pocha>().Skip(before), p => Assert.Contains(p.name, prizes));
			Assert.Empty(Stock);
			Play.NoErrors();
		}

		[Fact]
		public void TargetShootingNotHitEnoughLeavesAndItsPassesTurnPochasIntoBombs()
		{
			var s = Game();
			Queue(s, "TargetShooting");
			s.Run("wait 10.5");
			// Three hits are not enough, so no clear sound is printed.
			Assert.DoesNotContain("SE_TargetShootingClear", Hit(s, 3));
			s.Run("wait 8");
			// After 8 s at least one Pocha has this ID, and after 60 s more every Pocha has it.
			Assert.Contains(Session.Find("PochaGroups").GetComponentsInChildren<Pocha>(), p => p.Pochadata.ID == "ID_POCHA_0037");
			s.Run("wait 60");
			Assert.False(Shown("PochaEnemy"));
			Assert.False(Shown("PresentItem"));
			Assert.Empty(Stock);
			Assert.All(Session.Find("PochaGroups").GetComponentsInChildren<Pocha>(), p => Assert.Equal("ID_POCHA_0037", p.Pochadata.ID));
			Play.NoErrors();
		}

		[Fact]
		public void TheGiftCharacterComesEvery180SecondsAndItsVideoGivesABonus()
		{
			var s = Game();
			s.Run("wait 175");
			Assert.Empty(Stock);
			s.Run("wait 8");
			// Nothing is queued at 175 s, and the gift is queued by 183 s, which brackets the 180
			// s interval.
			Assert.Equal(new[] { PBonusType.PresentMovie }, Stock);
			Assert.Contains("sound: SE_DropInRare", s.Run("click MovieCharacter"));
			// The private targetBonus, read by reflection, indexes the same pair of bonuses,
			// messages and texts: 0 for DoubleTime and 1 for PirtyTime.
			int target = (int)Build.Get(Play.Find<PresentMovie>(), "targetBonus");
			var bonus = new[] { PBonusType.DoubleTime, PBonusType.PirtyTime }[target];
			Assert.Contains(new[] { "ダブルボーナス", "パーティータイム" }[target], s.Run("show PresentMovieWatchMessage"));
			var shown = s.Run("click BtnYes") + s.Run("wait 1");
			Assert.Contains("Reward video shown and watched to the end", shown);
			Assert.Contains(new[] { "\"ダブルタイムを\\nゲットしました！\"", "\"パーティータイムを\\nゲットしました！\"" }[target], shown);
			// The reward is queued behind the gift while the gift still runs. The gift leaves the
			// stock only after OK is pressed and 4 s pass.
			Assert.Equal(new[] { PBonusType.PresentMovie, bonus }, Stock);
			s.Run("click BtnOk");
			s.Run("wait 4");
			Assert.Equal(new[] { bonus }, Stock);
			s.Run("wait 182");
			// The next gift, 182 s later, is the variant without a video.
			Assert.Equal(PBonusType.PresentNoMovie, Stock.Last());
			Play.NoErrors();
		}

		[Fact]
		public void TheGiftEndsWhenTheVideoIsDeclinedOrTimesOutAndItsTapGivesCoins()
		{
			var s = Game();
			Queue(s, "PresentMovie");
			s.Run("wait 3.5");
			s.Run("click MovieCharacter");
			s.Run("click BtnNo");
			s.Run("wait 3.5");
			Assert.Empty(Stock);
			Assert.False(Shown("presentmovie"));

			Queue(s, "PresentMovie");
			s.Run("wait 3.5");
			s.Run("click MovieCharacter");
			foreach (var status in new[] { AdfurikunMovieRewardUtility.ADF_MovieStatus.StartPlaying, AdfurikunMovieRewardUtility.ADF_MovieStatus.AdClose })
				Play.Find<PresentMovie>().gameObject.SendMessage("MovieRewardCallback", new System.Collections.ArrayList { (int)status, "local", "0" });
			s.Run("wait 3.5");
			Assert.Empty(Stock);
			Assert.False(Shown("presentmovie"));

			// The coin baseline is taken here, so the final assert also requires that the
			// timed-out gift gave no coins.
			int coins = PlayerData.psavedata.Coin;
			Queue(s, "PresentMovie");
			// Left untapped, the character is still shown after 33 s and gone 4 s later.
			s.Run("wait 33");
			Assert.True(Shown("presentmovie"));
			s.Run("wait 4");
			Assert.Empty(Stock);
			Assert.False(Shown("presentmovie"));

			Queue(s, "PresentNoMovie");
			s.Run("wait 3.5");
			s.Run("click MovieCharacter");
			s.Run("wait 1");
			int gift = int.Parse(Session.Find("ItemPanel/Point").GetComponent<TMPro.TextMeshProUGUI>().text);
			Assert.Equal(coins + gift, PlayerData.psavedata.Coin);
			// The coin gift is a multiple of 100 from 100 to 900, and the coin total rises by
			// exactly the amount shown.
			Assert.True(gift >= 100 && gift <= 900 && gift % 100 == 0);
			s.Run("wait 6");
			Assert.Empty(Stock);
			Play.NoErrors();
		}
	}
}
