// The example that does the engine's part: builds the home scene as its scene file would hold it.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
	static class HomeScene
	{
		public static void Build()
		{
			// GlobalDB is filled from the data tables as soon as it is added, before any other
			// home object is created.
			Data.Fill(Add<GlobalDB>(Obj("GlobalDB")));
			Add<SoundManager>(Obj("SoundManager"));
			Add<PlayerData>(Obj("PlayerData"));
			// A single AccountInfo instance is assigned to all three platform fields, so they
			// share it.
			var account = new GreeAdsRewardManager.AccountInfo { siteId = " 0000 ", siteKey = "site-key", campaignID = "campaign", advertisement = "home", url_scheme = "app-scheme://" };
			// Each Set's result feeds the next one, so all three fields are set on the same
			// GreeAdsRewardManager.
			Set(Set(Set(Add<GreeAdsRewardManager>(Obj("GreeAdsRewardManager")), "accountInfoAndroid", account), "accounInfoIOS", account), "accountInfoAuSmartPass", account);
			var camera = Obj("Main Camera", (Transform)null, typeof(Camera));
			camera.tag = "MainCamera";
			camera.transform.position = new Vector3(0, 0, -481);
			camera.GetComponent<Camera>().orthographicSize = 560;
			// LockScreenOrientation sits on the camera object itself.
			Add<LockScreenOrientation>(camera);

			var canvas = Ui("Canvas", null, typeof(Canvas));
			var ui = Ui("UI", canvas, typeof(CanvasGroup));
			// HomeManeger lives on the Canvas, while its buttons sit under UI. Its cGroup is UI's
			// CanvasGroup.
			var home = Add<HomeManeger>(canvas);
			Set(home, "cGroup", ui.GetComponent<CanvasGroup>());
			Set(home, "cameraObj", camera);
			Set(home, "imgTitle", Ui("Title", ui, typeof(Image)).GetComponent<Image>());
			Set(home, "btnStart", Labelled(Button("BtnStart", ui, home, "GameStart"), "スタート", "Start"));
			// Chara1 to Chara5 sit directly under the canvas, outside UI, so UI's CanvasGroup
			// settings do not reach them.
			Set(home, "charaObjs", Enumerable.Range(1, 5).Select(i => Ui("Chara" + i, canvas, typeof(Image), typeof(HomePochaAction))).ToList());

			var menu = Add<HomeMenu>(Ui("HomeMenu", ui));
			Set(menu, "cGroup", ui);
			Labelled(Button("BtnMenu", menu.gameObject, menu, "ChangeMenu"), "メニュー", "Menu");
			foreach (var (name, method, jp, en) in new[] { ("Option", "OpenOption", "オプション", "Options"), ("Help", "OpenHelp", "ヘルプ", "Help"), ("AppInfo", "OpenAppInfo", "アプリ情報", "App info") })
			{
				// Each menu item is a holder under HomeMenu, tilted 15 degrees about z. The items
				// are listed in menulist in the order Option, Help, AppInfo.
				var item = Ui(name, menu.gameObject);
				item.transform.localEulerAngles = Vector3.forward * 15f;
				menu.menulist.Add(item);
				// MenuKeepRotation goes on the button inside the tilted holder.
				Labelled(Button("Btn" + name, item, menu, method), jp, en).AddComponent<MenuKeepRotation>();
			}
			Labelled(Button("BtnDataTransfer", ui, menu, "OpenDataTransfer"), "データ引き継ぎ", "Data transfer");
			// The debug button is created with no target and is then wired to the HomeDebugBtn
			// added on the button itself.
			var debug = Button("BtnDebug", ui, null, null);
			Wire(debug.GetComponent<Button>().onClick, Add<HomeDebugBtn>(debug), "ShowDebug");

			var transfer = Add<DataTransfer>(Ui("DataTransfer", canvas));
			// The transfer panel is a child of DataTransfer, starts hidden, and is handed over as
			// panelObj.
			var panel = Ui("PanelDataTransfer", transfer.gameObject, typeof(Image));
			Text("Message", panel).text = "データ引き継ぎ";
			Button("BtnClose", panel, transfer, "BtnClose");
			panel.SetActive(false);
			Set(transfer, "panelObj", panel);
		}

		/// <summary>A button's label: Japanese text, English on a non-Japanese system; the button clicks with a sound.</summary>
		static GameObject Labelled(GameObject button, string jp, string en)
		{
			// Every labelled button also gets the menu click sound.
			button.AddComponent<UISound>().audioKey = AudioKey.SE_MenuButton;
			// Labelled returns the button, not the label, so callers can keep working with the
			// button object.
			var label = Text("Label", button);
			label.text = jp;
			// The Text starts with the Japanese string, and UGuiLocalizer holds the English one.
			label.gameObject.AddComponent<UGuiLocalizer>().englishText = en;
			return button;
		}
	}
}
