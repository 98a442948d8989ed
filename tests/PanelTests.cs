/*
 * Opens each sub panel of the game's top menu (library, shop, party select, candy trade) and the
 * screenshot viewer, and checks what they change in the save and the scene. Open starts the main
 * scene with an optional edit of the save, expands the menu, opens the panel and waits for its
 * slide-in to finish. Confirm clicks a button, answers the question box, and acknowledges the
 * result box, returning all log output so that callers can look for the messages shown. Items and
 * Ids build expected and actual pocha ID lists in hierarchy order.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class PanelTests
	{
		/// <summary>Opens a sub panel from the top menu, as a player does.</summary>
		static Session Open(string panel, Action<PlayerSaveData> edit = null)
		{
			// The edit runs on the save before the scene starts, so the panel is built from the
			// edited values.
			var s = Play.Game(null, edit);
			s.Run("click BtnMenu");
			// The menu needs about 1 s to expand and the panel about 3 s to slide in; clicking
			// earlier would miss.
			s.Run("wait 1");
			s.Run("click Btn" + panel);
			s.Run("wait 3");
			return s;
		}

		static GameObject Find(string path) => Session.Find(path);
		static string Text(string path) => Find(path).GetComponent<Text>().text;
		static bool Shown(string path) => Find(path).activeInHierarchy;
		/// <summary>
		/// GetComponentsInChildren returns hierarchy order, which is the order the list shows on
		/// screen.
		/// </summary>
		static string[] Items<T>(string list, Func<T, string> key) => Find(list).GetComponentsInChildren<T>().Select(key).ToArray();
		/// <summary>
		/// "D4" pads to four digits, so 8 becomes ID_POCHA_0008.
		/// </summary>
		static string[] Ids(params int[] n) => n.Select(i => "ID_POCHA_" + i.ToString("D4")).ToArray();

		/// <summary>Answers the message box that asks first, then the one that says how it went.</summary>
		static string Confirm(Session s, string button, string answer = "BtnYes")
		{
			// Each click is followed by a 0.5 s wait so the next message box exists before it is
			// answered.
			var asked = s.Run("click " + button) + s.Run("wait 0.5") + s.Run("click " + answer);
			return asked + s.Run("wait 0.5") + s.Run("click BtnOk") + s.Run("wait 0.5");
		}

		[Fact]
		public void APanelSlidesInWithTimeStoppedAndBackRemovesItAndResumes()
		{
			var s = Open("Library");
			var host = Find("Canvas_Menu/Panel");
			// An open panel stops time, sits at x 0, and swaps the screenshot button for Back.
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(0f, ((RectTransform)host.transform).anchoredPosition.x);
			Assert.True(Shown("RightMenu/BtnBack") && !Shown("RightMenu/BtnSS"));
			// Loading a second panel while one is open is ignored, and the host keeps only the
			// library.
			s.Run("send Canvas_Menu/Panel LoadResource PanelPShop");
			Assert.Equal(new[] { "PanelLibrary(Clone)" }, host.transform.Cast<Transform>().Select(t => t.name));
			s.Run("click BtnBack");
			s.Run("wait 1.5");
			Assert.Equal(1f, Time.timeScale);
			// Back slides the host out to x 640, removes the panel and restores time.
			Assert.Equal(640f, ((RectTransform)host.transform).anchoredPosition.x);
			Assert.Empty(host.transform.Cast<Transform>());
			Assert.True(Shown("RightMenu/BtnSS") && !Shown("RightMenu/BtnBack"));
			// The game takes input again: a tap throws, and the eight-digit coin readout drops
			// from 100 to 99.
			Assert.Contains("textPCoin: \"00000099\"", s.Run("tap 300"));
			Play.NoErrors();
		}

		[Fact]
		public void LibraryListsTheCatalogueAndItsDetailMarksAPochaRead()
		{
			var s = Open("Library");
			var items = Find("PanelLibrary/ScrollArea/ScrollView/Content").GetComponentsInChildren<LibraryPocha>();
			// The library lists only pochas whose Lib_no is not −1 and that are not reserve gifts,
			// ordered by Lib_no.
			Assert.Equal(GlobalDB.pochadbdatas.Where(p => p.Lib_no != -1 && p.POPENCONDITION != POpenCondition.Reserve).OrderBy(p => p.Lib_no).Select(p => p.ID), items.Select(i => i.ID));
			Assert.Equal(("001", "ぽちゃ1"), (Text("Content/Item[0]/pNo"), Text("Content/Item[0]/pName")));
			// Item 10 is not yet owned, so its name is masked and its image is tinted black.
			Assert.Equal(("？？？？", Color.black), (Text("Content/Item[10]/pName"), Find("Content/Item[10]/pImg").GetComponent<Image>().color));
			Assert.True(Shown("Content/Item[0]/newIcon"));

			s.Run("click Content/Item[0]");
			Assert.Equal(("ぽちゃ1", "落とした数 : 0"), (Text("ItemDetail/pName"), Text("ItemDetail/pSource")));
			// Opening a detail marks the pocha as read in the library.
			Assert.True(PlayerData.psavedata.PPochaData["ID_POCHA_0001"].IsCheckLibrary);
			Assert.Equal(Vector3.one * 100, Find("ItemDetail/PochaPos/ID_POCHA_0001").transform.localScale);
			s.Run("drag PochaPos BtnShare");
			// This drag turns the model 100 degrees about the y axis.
			Assert.Equal(100f, Find("ItemDetail/PochaPos").transform.eulerAngles.y, 1);
			Assert.Contains("sound: SE_MenuButton", s.Run("click ItemDetail"));
			var shared = s.Run("click ItemDetail/BtnShare") + s.Run("wait 0.1");
			int captured = shared.IndexOf("Screenshot: ID_POCHA_0001.png");
			// The screenshot file must exist before the share text goes out, so its log line has
			// to come first.
			Assert.True(captured >= 0 && shared.IndexOf("Share: \"#ぽちゃ1 を仲間にしたよ！") > captured);
			Assert.Contains("image ID_POCHA_0001.png", shared);
			s.Run("click ItemDetail/BtnClose");
			// Closing the detail deletes the shared image and gives input back to the list.
			Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "ID_POCHA_0001.png")));
			Assert.True(Find("PanelLibrary/ScrollArea").GetComponent<CanvasGroup>().blocksRaycasts);

			s.Run("click BtnBack");
			s.Run("wait 1.5");
			s.Run("click BtnMenu");
			s.Run("wait 1");
			s.Run("click BtnLibrary");
			s.Run("wait 3");
			// After the pocha is read, the new badge is removed from the item, not merely hidden.
			Assert.Null(Find("Content/Item[0]").transform.Find("newIcon"));
			Play.NoErrors();
		}

		[Fact]
		public void LibraryShowsReleasedReserveGiftsBlocksTheListUnderADetailAndTakesAShortDragAsATap()
		{
			// A reserve gift pocha appears in the library once it is released; pocha 56 stays
			// hidden because it is not.
			var s = Open("Library", d => d.PPochaData["ID_POCHA_0055"].IsReleasePocha = true);
			Assert.Contains("ID_POCHA_0055", Items<LibraryPocha>("Content", i => i.ID));
			Assert.DoesNotContain("ID_POCHA_0056", Items<LibraryPocha>("Content", i => i.ID));
			s.Run("click Content/Item[10]");
			// Clicking a locked item opens no detail.
			Assert.Empty(Find("DetailArea").transform.Cast<Transform>());
			// A drag that starts and ends on the same item is taken as a tap.
			s.Run("drag Content/Item[1] Content/Item[1]");
			Assert.Equal("ぽちゃ2", Text("ItemDetail/pName"));
			// While a detail is open, the list below it rejects clicks.
			Assert.StartsWith("not clickable", s.Run("click Content/Item[2]"));
			Play.NoErrors();
		}

		[Fact]
		public void ShopExchangeAsksThenTakesTheCoinsReleasesThePochaAndUnlocksPartySelect()
		{
			// Level 1 with 120 coins: the shop lists from pocha 8 on, and item 2 needs level 2, so
			// its exchange button is hidden.
			var s = Open("PShop", d => { d.PlayerLevel = 1; d.Coin = 120; d.IsPShopUnLock = true; });
			Assert.Equal(Ids(8, 9, 10, 11, 12), Items<PShopPocha>("Content", i => i.ID).Take(5));
			Assert.Equal(("50", "100", "Lv2"), (Text("Content/Item[0]/Cost/pCost"), Text("Content/Item[1]/Cost/pCost"), Text("Content/Item[2]/pLevel")));
			Assert.False(Shown("Content/Item[2]/BtnExchange"));

			// Exchanging item 0 costs 50 coins, 120 − 50 = 70, and queues pocha 8 as a drop while
			// the panel is open.
			var said = Confirm(s, "Content/Item[0]/BtnExchange");
			Assert.Contains("ぽちゃだまをこうかんしますか？", said);
			Assert.Contains("こうかんできました", said);
			Assert.False(Shown("Content/Item[0]/BtnExchange"));
			Assert.Equal(new[] { "ID_POCHA_0008" }, PlayerData.DropStockList);
			// The first exchange also unlocks party select and shows its New badge.
			Assert.True(Find("BtnPTSelect").GetComponent<Button>().enabled && Shown("BtnPTSelect/New"));
			s.Run("click BtnBack");
			s.Run("wait 1.5");
			// Closing the panel lets the queued drop fall into the stage.
			Assert.Empty(PlayerData.DropStockList);
			Assert.True(Shown("PochaGroups/ID_POCHA_0008"));
			var saved = Play.Saved();
			Assert.Equal(70, saved.Coin);
			Assert.True(saved.PPochaData["ID_POCHA_0008"].IsReleasePocha && saved.IsPTSelectUnLock);
			Play.NoErrors();
		}

		[Fact]
		public void ShopKeepsTheCoinsOnNoOrTooFewAndSaysSoldOutWhenEmpty()
		{
			var s = Open("PShop", d => { d.PlayerLevel = 1; d.Coin = 60; d.IsPShopUnLock = true; });
			Assert.False(Shown("PanelPShop/SoldOut"));
			// Answering No leaves the 60 coins unchanged.
			Assert.Contains("ぽちゃだまをこうかんしますか？", Confirm(s, "Content/Item[0]/BtnExchange", "BtnNo"));
			// Item 1 costs 100, more than the 60 held, so the shop shows the shortage message and
			// asks nothing.
			Assert.Contains("ぽちゃコインが\\n足りません", s.Run("click Content/Item[1]/BtnExchange"));
			s.Run("click BtnOk");
			Assert.Equal(60, PlayerData.psavedata.Coin);
			Assert.False(PlayerData.psavedata.PPochaData["ID_POCHA_0008"].IsReleasePocha);
			Assert.Empty(PlayerData.DropStockList);

			s.Run("click BtnBack");
			s.Run("wait 1.5");
			// Releasing every Purchase pocha leaves nothing to sell, so the list is empty and SOLD
			// OUT is shown.
			foreach (var p in GlobalDB.pochadbdatas.Where(p => p.POPENCONDITION == POpenCondition.Purchase)) PlayerData.psavedata.PPochaData[p.ID].IsReleasePocha = true;
			s.Run("click BtnPShop");
			s.Run("wait 1");
			Assert.Empty(Find("PanelPShop/ScrollView/Content").transform.Cast<Transform>());
			Assert.Equal("SOLD OUT", Text("PanelPShop/SoldOut"));
			Play.NoErrors();
		}

		[Fact]
		public void PartySelectDropPutsAPochaInThePartyAndClosingSavesIt()
		{
			var s = Open("PTSelect", d => d.IsPTSelectUnLock = true);
			Assert.Equal(Ids(1, 2, 3, 4, 6), Items<PTSelectPocha>("Content", i => i.ID));
			// Panel 4 holds pocha 6, and dropping it on slot Normal2 plays the select sound.
			Assert.Contains("sound: SE_PochaSelect", s.Run("drag PanelPT[4]/pImg Normal2"));
			Assert.Equal("ID_POCHA_0006", Find("Party/Normal2").GetComponent<Image>().sprite.name);
			// A pocha already placed in the party turns its panel gray.
			Assert.Equal(Color.gray, Find("PanelPT[4]").GetComponent<Image>().color);
			s.Run("click BtnBack");
			s.Run("wait 1.5");
			Assert.Equal("ID_POCHA_0006", Find("PochaStock/Normal2").GetComponent<Image>().sprite.name);
			// Pocha 6 replaces pocha 2 in the second normal slot, and closing the panel saves the
			// party.
			Assert.Equal(Ids(1, 6, 3, 4), Play.Saved().PPochasPirtys[0].NormalPochas);
			Play.NoErrors();
		}

		[Fact]
		public void PartySelectRefusesAWrongTypeOrAChosenPochaSortsFiveWaysAndShowsHelp()
		{
			var s = Open("PTSelect", d =>
			{
				d.IsPTSelectUnLock = true;
				// An early first-get date makes pocha 7 sort first by date.
				d.PPochaData["ID_POCHA_0007"].FirstGetTimePocha = new DateTime(2000, 1, 1);
			});
			// Pocha 1 is already in the party, so its panel starts gray.
			Assert.Equal(Color.gray, Find("PanelPT[0]").GetComponent<Image>().color);
			var drag = new PointerEventData { pointerDrag = Find("PanelPT[4]/pImg") };
			// A normal pocha hovering over a special slot shows a cross, and dropping it there is
			// refused and clears the cross.
			Find("Party/SP1").GetComponent<DropObject>().OnPointerEnter(drag);
			Assert.True(Shown("SP1/Batu"));
			s.Run("drag PanelPT[4]/pImg SP1");
			Assert.False(Shown("SP1/Batu"));
			// Pochas already in the party (1, and 6 once placed) cannot be dropped again; the
			// party stays 1, 6, 3, 4.
			s.Run("drag PanelPT[0]/pImg Normal2");
			s.Run("drag PanelPT[4]/pImg Normal2");
			s.Run("drag PanelPT[4]/pImg Normal3");
			Assert.Equal(Ids(1, 6, 3, 4), PlayerData.psavedata.PPochasPirtys[0].NormalPochas);
			// Pocha 2, no longer in the party, turns white.
			Assert.Equal(Color.white, Find("PanelPT[1]").GetComponent<Image>().color);
			Assert.Equal(Ids(5), PlayerData.psavedata.PPochasPirtys[0].SpPochas);

			var sorts = new[] { ("タイプ\n(ノーマル)", Ids(1, 2, 3, 4, 6)), ("タイプ\n(スペシャル)", Ids(5, 7)), ("ずかん\n番号", Ids(1, 2, 3, 4, 5, 6, 7)),
				("入手日", Ids(7, 1, 2, 3, 4, 5, 6)), ("シリーズ", Ids(1, 4, 7, 2, 5, 3, 6)) };
			// Sorting from type 4 down to 0 ends on the normal-type filter, which matches the list
			// as it started.
			for (int i = 4; i >= 0; i--)
			{
				s.Run("click BtnSort");
				s.Run("wait 0.5");
				s.Run("click BtnSortType" + i);
				s.Run("wait 0.5");
				Assert.Equal(sorts[i].Item1, Text("PanelPTSelect/SortName"));
				Assert.Equal(sorts[i].Item2, Items<PTSelectPocha>("Content", p => p.ID));
			}
			s.Run("drag PanelPT[4]/pImg Normal3");
			// Sorting does not reset the party rules; pocha 6 is still refused.
			Assert.Equal(Ids(1, 6, 3, 4), PlayerData.psavedata.PPochasPirtys[0].NormalPochas);
			// The tutorial shown on the first open is destroyed on close, and the help button
			// builds it again.
			s.Run("click PanelTutorial/BtnClose");
			s.Run("wait 1");
			Assert.Throws<ArgumentException>(() => Find("PanelTutorial"));
			s.Run("click PanelPTSelect/BtnHelp");
			Assert.Equal("パーティーのへんこう", Text("PanelTutorial/Title"));
			Play.NoErrors();
		}

		[Fact]
		public void CandyTradeGivesCoinsOrBoostTimeAfterAConfirmAndOpensTheItemShop()
		{
			var s = Open("MCTrade", d => { d.PlayerLevel = 1; d.MagicalCandy = 25; });
			// 25 candy held; the coin trade offers 400P and the boost trade offers 10 minutes.
			Assert.Equal(("25", "400P", "10分"), (Text("textMyCandy"), Text("textItemPcoinNumber"), Text("textItemPboostNumber")));
			Confirm(s, "BtnTradePCoin");
			// The coin trade costs 10 candy: coins 100 + 400 = 500 and candy 25 − 10 = 15.
			Assert.Equal((500, 15, "15"), (PlayerData.psavedata.Coin, PlayerData.psavedata.MagicalCandy, Text("textMyCandy")));
			Confirm(s, "BtnTradePBoost");
			// The boost starts at 10 minutes; up to 3 s may have run by the time it is read.
			Assert.InRange(PlayerData.CurrentLastBoostTime, TimeSpan.FromSeconds(597), TimeSpan.FromMinutes(10));
			Assert.Equal((5, "5"), (PlayerData.psavedata.MagicalCandy, Text("textMyCandy")));
			s.Run("click BtnItemShop");
			// Changing candy while the item shop is open shows up in the readout once the shop
			// closes.
			PlayerData.psavedata.MagicalCandy = 7;
			s.Run("wait 0.5");
			s.Run("click ItemShop/BtnClose");
			s.Run("wait 0.5");
			Assert.Equal("7", Text("textMyCandy"));
			// The boost's remaining time is saved as the text 00:10:00.
			Assert.Equal((500, 5, "00:10:00"), (Play.Saved().Coin, PlayerData.psavedata.MagicalCandy, PlayerData.psavedata.LastBoostTime));
			Play.NoErrors();
		}

		[Fact]
		public void CandyTradeWithTooLittleCandySaysSoAndAnsweringNoKeepsIt()
		{
			var s = Open("MCTrade", d => d.MagicalCandy = 9);
			foreach (var trade in new[] { "BtnTradePCoin", "BtnTradePBoost" })
			{
				// With 9 candy both trades, which cost 10, are refused with a message instead of a
				// question.
				Assert.Contains("マジカルキャンディが足りません", s.Run("click " + trade));
				s.Run("click BtnOk");
				s.Run("wait 0.5");
			}
			PlayerData.psavedata.MagicalCandy = 10;
			Confirm(s, "BtnTradePCoin", "BtnNo");
			// Exactly 10 candy and a No keep the coins, the candy and the boost unchanged.
			Assert.Equal((100, 10, TimeSpan.Zero), (PlayerData.psavedata.Coin, PlayerData.psavedata.MagicalCandy, PlayerData.CurrentLastBoostTime));
			Play.NoErrors();
		}

		[Fact]
		public void ScreenshotIsShownWithTimeStoppedSharedSavedAndDeletedOnClose()
		{
			var s = Play.Game();
			// A screenshot stops time and turns off stage touches while it is shown.
			Assert.Contains("Screenshot: ", s.Run("click BtnSS"));
			Assert.Equal(0f, Time.timeScale);
			Assert.False(Find("GameManager").GetComponent<GameManager>().IsTouchable);
			s.Run("wait 1");
			Assert.Equal(1f, Find("ScreenShot").GetComponent<CanvasGroup>().alpha);
			var shot = Find("ScreenShot/SubPanel/SSImage").GetComponent<Image>().sprite;
			Assert.NotNull(shot);
			// The capture is the only png in the data path, and sharing names that file.
			var file = Directory.GetFiles(Application.persistentDataPath, "*.png").Single();
			Assert.Contains("image " + Path.GetFileName(file), s.Run("click ScreenShot/BtnShare"));
			Assert.Contains("保存できました", s.Run("click ScreenShot/BtnSave"));
			// Saving copies the capture into the Gallery folder.
			Assert.Single(Directory.GetFiles(Path.Combine(Application.persistentDataPath, "Gallery")));
			s.Run("click BtnOk");
			s.Run("wait 0.5");
			s.Run("click ScreenShot/BtnClose");
			s.Run("wait 0.5");
			// Closing deletes the capture, restores time and touch, and destroys both the panel
			// and its sprite.
			Assert.False(File.Exists(file));
			Assert.Equal(1f, Time.timeScale);
			Assert.Throws<ArgumentException>(() => Find("ScreenShot"));
			Assert.True(shot == null);
			Assert.True(Find("GameManager").GetComponent<GameManager>().IsTouchable);
			Assert.Contains("textPCoin: \"00000099\"", s.Run("tap 300"));
			Play.NoErrors();
		}
	}
}
