/*
 * Drives the in-game debug bar through the host session's text commands and checks the shared save
 * PlayerData.psavedata and the on-screen readouts. The Game helper starts the main scene after
 * setting DebugPanel.IsDebugForceEvent in the save callback, so the flag is already in place when
 * the scene is built. Each test clicks buttons with Session.Run, reads UI text with TextOf, and
 * ends with Play.NoErrors.
 */
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>The in-game debug bar.</summary>
	public class DebugTests
	{
		/// <summary>The game scene, with the force-event flag of the home debug menu set as asked.</summary>
		static Session Game(bool forceEvent) => Play.Game(null, save => DebugPanel.IsDebugForceEvent = forceEvent);

		/// <summary>
		/// Session.Find throws ArgumentException when no object matches the path, as other tests in
		/// this document rely on, so a missing label fails here and not with a null reference.
		/// </summary>
		static string TextOf(string path) => Session.Find(path).GetComponent<Text>().text;
		/// <summary>
		/// Counts Pocha components anywhere under PochaGroups, nested ones included, so a count
		/// taken before throwing can be compared with one taken after.
		/// </summary>
		static int Pochas => Session.Find("PochaGroups").GetComponentsInChildren<Pocha>().Length;

		[Fact]
		public void TheDebugBarIsKeptOnlyWithTheForceEventToggleOn()
		{
			// With the flag off, the bar is removed from the scene entirely rather than hidden, so
			// no scene object keeps its name.
			Game(false);
			Assert.DoesNotContain(Engine.AllSceneObjects(), g => g.name == "MainDebugUI");
			Play.NoErrors();
			Game(true);
			Assert.Equal("オート:OFF", TextOf("MainDebugUI/BtnAuto/Text"));
			// The first line is the exp held over the exp needed for the next level, and the
			// second line is the running total; a fresh save at level 0 needs 10.
			Assert.Equal("0/10\n0", TextOf("MainDebugUI/DebugEXP"));
			Play.NoErrors();
		}

		[Fact]
		public void TheDebugBarThrowsDropsChangesTheStatusQueuesBonusesAndHides()
		{
			var s = Game(true);
			var save = PlayerData.psavedata;
			int pochas = Pochas;
			s.Run("click BtnAuto");
			Assert.Equal("オート:ON", TextOf("MainDebugUI/BtnAuto/Text"));
			// Splitting the log on SE_Shoot gives one more piece than there are shots, so 5 throws
			// in one second of auto mode yield 6 pieces.
			Assert.Equal(5, s.Run("wait 1").Split("SE_Shoot").Length - 1);
			s.Run("click BtnAuto");
			// Once auto is toggled off, two more seconds pass without a single throw.
			Assert.DoesNotContain("SE_Shoot", s.Run("wait 2"));
			// The five auto throws stay in the scene as new pochas.
			Assert.Equal(pochas + 5, Pochas);

			s.Run("click BtnDropPocha");
			// Choosing the drop by its display name resolves the matching CharaID in the panel.
			Assert.Contains("CharaID: \"ID_POCHA_0039\"", s.Run("set DropCharaName ぽちゃ39"));
			s.Run("click BtnCreate");
			s.Run("click PanelDebugDropPocha/BtnClose");
			// 0.6 s is longer than the half-second drop tick, so the queued pocha has fallen in
			// and is still flying.
			s.Run("wait 0.6");
			Assert.Equal(Pocha.PlayerState.Flying, Session.Find("PochaGroups/ID_POCHA_0039").GetComponent<Pocha>().NowState);

			s.Run("click BtnStatus");
			int coins = save.Coin;
			s.Run("click BtnCoin+10000");
			s.Run("click BtnCoin-100");
			s.Run("click BtnCandy+10");
			s.Run("click BtnCandy-1");
			Assert.Contains("sound: SE_LevelUp", s.Run("click BtnLevelUp"));
			// Worked numbers: coins +10000 then −100 gives +9900; candy from 0 +10 then −1 gives
			// 9; one level up from 0 gives level 1.
			Assert.Equal((coins + 9900, 9, 1), (save.Coin, save.MagicalCandy, save.PlayerLevel));
			Assert.Equal("9", TextOf("PanelDebugStatu/Candy"));
			// After the level up the need rises from 10 to 20 and the held exp restarts at 0.
			Assert.Equal("0/20\n0", TextOf("MainDebugUI/DebugEXP"));
			s.Run("click PanelDebugStatu/BtnClose");

			s.Run("click BtnBonus");
			// Every child of the bonus panel except BtnClose counts as a bonus button; its name
			// minus the three-letter "Btn" prefix must equal a PBonusType name.
			var buttons = Session.Find("PanelDebugBonus").transform.Cast<Transform>().Select(t => t.name).Where(n => n != "BtnClose").ToList();
			foreach (var b in buttons) s.Run("click " + b);
			// The stock keeps click order, so each queued bonus is appended at the end.
			Assert.Equal(buttons.Select(b => b.Substring(3)), save.PBonusStock.Select(b => b.ToString()));
			// The panel offers ten distinct bonus types, and none is queued twice.
			Assert.Equal(10, save.PBonusStock.Distinct().Count());

			s.Run("click BtnHide");
			// Hide toggles the bar's CanvasGroup alpha between 0 and 1 instead of deactivating it.
			Assert.Equal(0f, Session.Find("MainDebugUI").GetComponent<CanvasGroup>().alpha);
			s.Run("click BtnHide");
			Assert.Equal(1f, Session.Find("MainDebugUI").GetComponent<CanvasGroup>().alpha);
			Play.NoErrors();
		}

		[Fact]
		public void StatusChangesAreClampedAndTheExpReadoutStopsAtTheLastLevel()
		{
			var s = Game(true);
			var save = PlayerData.psavedata;
			s.Run("click BtnStatus");
			// Subtracting 10 from an empty candy count clamps at 0 rather than going negative.
			s.Run("click BtnCandy-10");
			Assert.Equal(0, save.MagicalCandy);
			save.Coin = 99999990;
			s.Run("click BtnCoin+100");
			// 99999990 + 100 is clamped to 99999999, the largest value that fits in the
			// eight-digit coin readout.
			Assert.Equal(99999999, save.Coin);
			// Placing the player at the last level shows that level up refuses to go beyond the
			// table length.
			save.PlayerLevel = GlobalDB.levelListData.Length;
			save.PlayerToltaExp = 1234;
			s.Run("click BtnLevelUp");
			Assert.Equal(GlobalDB.levelListData.Length, save.PlayerLevel);
			// At the last level there is no next need, so the readout shows 0/0 above the
			// unchanged total of 1234.
			Assert.Equal("0/0\n1234", TextOf("MainDebugUI/DebugEXP"));
			Play.NoErrors();
		}
	}
}
