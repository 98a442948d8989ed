// The example that does the engine's part: registers the sub panels (Resources/SubPanel/...) and
// their list items (PShop/Item, PLibrary/..., PTSelect/...) as their prefab files would hold them.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
	static class PanelPrefabs
	{
		public static void Register()
		{
			// Each sub panel and each of its list items is registered as a separate prefab under
			// its own path.
			Prefab("SubPanel/PanelLibrary", Library);
			Prefab("PLibrary/Item", () => Add<LibraryPocha>(Ui("Item", null, typeof(Image), typeof(Button))).gameObject);
			Prefab("PLibrary/ItemDetail", LibraryDetail);
			Prefab("SubPanel/PanelPShop", Shop);
			Prefab("PShop/Item", ShopItem);
			Prefab("SubPanel/PanelPTSelect", PartySelect);
			Prefab("PTSelect/PanelPT", PartyItem);
			Prefab("PTSelect/PanelSortPTSelect", Sorts);
			Prefab("SubPanel/PanelMCTrade", CandyTrade);
			// ItemShop has no script of its own apart from PopMsgAnimation, whose ClosePanel the
			// close button calls.
			Prefab("SubPanel/ItemShop", () =>
			{
				var go = Ui("ItemShop", null, typeof(Image));
				Button("BtnClose", go, Add<PopMsgAnimation>(go), "ClosePanel");
				return go;
			});
			Prefab("SubPanel/ScreenShot", ScreenShot);
		}

		/// <summary>A panel root with its script.</summary>
		static T Root<T>(string name) where T : Component => Add<T>(Ui(name, null, typeof(Image)));

		/// <summary>A scroll view under parent; returns its content, where the list items go.</summary>
		static Transform List<T>(GameObject parent, string name = "ScrollView") where T : ScrollRect
		{
			// The view object carries the scroll script, and its child Content becomes the scroll
			// content that is returned.
			var view = Ui(name, parent);
			var scroll = Add<T>(view);
			scroll.content = (RectTransform)Ui("Content", view).transform;
			// Only a ScrollRectEx gets a click event. It is created new and wired back to the
			// scroll's own OnClicked, so plain ScrollRect lists get no click wiring.
			if (scroll is ScrollRectEx ex)
			{
				ex.onClicked = new ScrollRectExEvent();
				Wire(ex.onClicked, ex, "OnClicked");
			}
			return scroll.content;
		}

		/// <summary>
		/// Place returns its argument, so it can wrap a creation call and still hand back the
		/// object.
		/// </summary>
		static GameObject Place(GameObject go, float x, float y)
		{
			((RectTransform)go.transform).anchoredPosition = new Vector2(x, y);
			return go;
		}

		static GameObject Library()
		{
			var m = Root<LibraryManager>("PanelLibrary");
			// The scroll list goes inside ScrollArea, whose CanvasGroup is handed over separately
			// as scrollAreaGroup.
			var area = Ui("ScrollArea", m.gameObject, typeof(CanvasGroup));
			// itemsParent is the Content transform returned by List.
			Set(m, "itemsParent", List<ScrollRectEx>(area));
			Set(m, "scrollAreaGroup", area.GetComponent<CanvasGroup>());
			// The detail area is a sibling of ScrollArea, so it lies outside the group's
			// CanvasGroup.
			Set(m, "itemsDetailParent", Ui("DetailArea", m.gameObject).transform);
			return m.gameObject;
		}

		static GameObject LibraryDetail()
		{
			var d = Root<LibraryPochaDetail>("ItemDetail");
			// The pocha spot sits at (0, 200). The share and close buttons sit side by side at
			// (-200, -400) and (200, -400).
			Set(d, "pPos", Place(Ui("PochaPos", d.gameObject), 0, 200).transform);
			Place(Button("BtnShare", d.gameObject, d, "PostSNS"), -200, -400);
			Place(Button("BtnClose", d.gameObject, d, "ClosePanel"), 200, -400);
			return d.gameObject;
		}

		static GameObject Shop()
		{
			var m = Root<PShopManager>("PanelPShop");
			// Unlike the library, the shop's list hangs directly under the panel root, with no
			// wrapping group.
			Set(m, "itemsParent", List<ScrollRect>(m.gameObject));
			var soldOut = Text("SoldOut", m.gameObject);
			soldOut.text = "SOLD OUT";
			// soldOutObj is the object of the SOLD OUT text.
			Set(m, "soldOutObj", soldOut.gameObject);
			Button("BtnHelp", m.gameObject, m, "ShowHelp");
			return m.gameObject;
		}

		static GameObject ShopItem()
		{
			var p = Root<PShopPocha>("Item");
			// pCost holds the Text named pCost inside the Cost image.
			Set(p, "pCost", Text("pCost", Ui("Cost", p.gameObject, typeof(Image))));
			// pExchangeBtnObj is the button object, whose click calls PurchasePocha.
			Set(p, "pExchangeBtnObj", Button("BtnExchange", p.gameObject, p, "PurchasePocha"));
			return p.gameObject;
		}

		static GameObject PartySelect()
		{
			var m = Root<PTSelectManager>("PanelPTSelect");
			Set(m, "itemsParent", List<ScrollRect>(m.gameObject));
			var party = Ui("Party", m.gameObject);
			// Slots 1 to 4 are Normal1 to Normal4 and slot 5 is SP1. With x = -300 + 120 * i they
			// sit at -180, -60, 60, 180 and 300, all at y = 300.
			for (int i = 1; i <= 5; i++)
			{
				bool sp = i == 5;
				var slot = Place(Ui(sp ? "SP1" : "Normal" + i, party, typeof(Image)), -300 + 120 * i, 300);
				var drop = Add<DropObject>(slot);
				drop.iconImage = slot.GetComponent<Image>();
				// slotNo counts within its own type, so the SP slot has number 1, not 5.
				Set(drop, "slotNo", sp ? 1 : i);
				Set(drop, "type", sp ? PRareType.SP : PRareType.Normal);
				var cross = Ui("Batu", slot, typeof(Image));
				// The Batu image starts hidden.
				cross.SetActive(false);
				Set(drop, "batuIconObj", cross);
				// A fresh MyIntCallback is wired so that a drop on a normal slot calls
				// ChangeNormal and a drop on the SP slot calls ChangeSP.
				drop.dropEvent = new MyIntCallback();
				Wire(drop.dropEvent, m, sp ? "ChangeSP" : "ChangeNormal");
				((List<GameObject>)Get(m, sp ? "spPTSlot" : "normalPTSlot")).Add(slot);
			}
			Set(m, "textSortName", Text("SortName", m.gameObject));
			Button("BtnSort", m.gameObject, m, "ShowSortlist");
			Button("BtnHelp", m.gameObject, m, "ShowHelp");
			return m.gameObject;
		}

		static GameObject PartyItem()
		{
			var p = Root<PTSelectPocha>("PanelPT");
			// The icon is what the player drags; DropObject reads the PTSelectPocha on its parent.
			Set(p, "pImg", Ui("pImg", p.gameObject, typeof(Image), typeof(EventTrigger)).GetComponent<Image>());
			return p.gameObject;
		}

		static GameObject Sorts()
		{
			// The sort panel's root has a CanvasGroup as well as an Image, so it does not use
			// Root.
			var s = Add<PTSelectSort>(Ui("PanelSortPTSelect", null, typeof(Image), typeof(CanvasGroup)));
			// Five sort buttons pass 0 to 4 as the BtnSortType argument.
			for (int i = 0; i < 5; i++) Button("BtnSortType" + i, s.gameObject, s, "BtnSortType", i);
			Button("BtnClose", s.gameObject, s, "BtnClose");
			return s.gameObject;
		}

		static GameObject CandyTrade()
		{
			var m = Root<MCTradeManager>("PanelMCTrade");
			// Each trade button calls the MCTradeManager method of the same name, without the Btn
			// prefix.
			Button("BtnTradePCoin", m.gameObject, m, "TradePCoin");
			Button("BtnTradePBoost", m.gameObject, m, "TradePBoost");
			Button("BtnItemShop", m.gameObject, m, "ShowItemShop");
			return m.gameObject;
		}

		static GameObject ScreenShot()
		{
			// The screenshot root has a CanvasGroup instead of the Image that Root panels get.
			var c = Add<ScreenCaptureController>(Ui("ScreenShot", null, typeof(CanvasGroup)));
			var sub = Ui("SubPanel", c.gameObject);
			Set(c, "subPanel", sub);
			// The captured picture is shown in an Image under SubPanel.
			Set(c, "ssTex", Ui("SSImage", sub, typeof(Image)).GetComponent<Image>());
			// The three buttons sit on the root, not under SubPanel.
			Button("BtnShare", c.gameObject, c, "ShareImage");
			Button("BtnSave", c.gameObject, c, "SaveImage");
			Button("BtnClose", c.gameObject, c, "ClosePanel");
			return c.gameObject;
		}
	}
}
