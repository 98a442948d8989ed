// The example that does the engine's part: builds the "main" scene (the game stage) as its scene
// file would hold it.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
	static class MainScene
	{
		public static void Build()
		{
			var camera = Obj("Main Camera", (Transform)null, typeof(Camera));
			camera.tag = "MainCamera";
			camera.transform.position = new Vector3(0, 5.5f, -30);
			camera.GetComponent<Camera>().orthographicSize = 8.5f;
			Add<CameraVibration>(camera);
			Add<LockScreenOrientation>(camera);

			// gmObj is kept because UIRightMenu is given the GameObject, not the GameManager
			// component.
			var gmObj = Obj("GameManager");
			var gm = Add<GameManager>(gmObj);
			var stage = Obj("Stage");
			Add<StageController>(stage);
			// Creates Stage/Normal_01/Ground and Stage/Bonus_01/Ground, each with a box collider
			// and a mesh renderer, and returns the two Ground objects in that order.
			var grounds = new[] { "Normal_01", "Bonus_01" }.Select(name => Obj("Ground", Obj(name, stage), typeof(BoxCollider), typeof(MeshRenderer))).ToArray();
			// The "Stage" tag is what Session's land command looks up when no ON path is given.
			foreach (var ground in grounds) ground.tag = "Stage";
			Set(Add<ChangeColorOffset>(stage), "mainObj", grounds);
			// Only the normal ground starts active. Bonus_01 is found by name under Stage and
			// switched off.
			stage.transform.Find("Bonus_01").gameObject.SetActive(false);
			// Each tuple pairs a GameManager field with a trigger area under Stage. The field
			// receives the CollisionEnterCallback added on that area.
			foreach (var (field, name) in new[] { ("pointAreaCallback", "PointArea"), ("catcherAreaCallback", "CatcherArea"), ("outSideAreaCallback", "OutSideArea") })
			{
				var area = Obj(name, stage, typeof(BoxCollider));
				area.GetComponent<BoxCollider>().isTrigger = true;
				Set(gm, field, Add<CollisionEnterCallback>(area));
			}
			var pochas = Obj("PochaGroups");
			Add<PochaGroupController>(pochas);
			Set(gm, "pochagroups", pochas.transform);
			Add<PresentMovieManager>(Obj("PresentMovieManager"));

			// The system canvas: back-home message, help banner, login bonus panels, tutorial images.
			var system = Ui("Canvas_System", null, typeof(Canvas));
			Add<BackHomeMsg>(system);
			// HelpMessage is an image under the system canvas, and that canvas is handed to it as
			// systemPanleObj.
			Set(Add<HelpMessageManager>(Ui("HelpMessage", system, typeof(Image))), "systemPanleObj", system);
			// login is kept until the end, when SubPanelManager receives its object.
			var login = Add<LoginBonus>(Ui("LoginBonus", system));

			// The game canvas: touch area, HUD, level, top menu, bonuses, debug bar.
			var panel = Ui("Panel", Ui("Canvas_Main", null, typeof(Canvas)));
			Add<UVScroll>(Ui("Background", panel, typeof(Image)));
			var touch = Ui("TouchArea", panel, typeof(Image), typeof(EventTrigger));
			// A PointerDown entry on the touch area calls GameManager.OnTouch. This is the object
			// that Session.TouchArea names.
			var down = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown };
			Wire(down.callback, gm, "OnTouch");
			touch.GetComponent<EventTrigger>().triggers.Add(down);
			Set(gm, "uiTouchArea", touch);
			// Effects is one layer shared by GameManager, as effectsLayer, and by UILevel, as
			// effectObj.
			var effects = Ui("Effects", panel);
			Set(gm, "effectsLayer", effects.transform);
			var level = Add<UILevel>(Ui("Level", panel));
			Set(level, "effectObj", effects);

			var stock = Add<UIPochaStock>(Ui("PochaStock", panel, typeof(CanvasGroup)));
			// Icons creates n images named name1 to nameN under PochaStock and returns them in
			// that order. The counts come from GlobalDB's constants.
			System.Collections.Generic.List<Image> Icons(string name, int n) => Enumerable.Range(1, n).Select(i => Ui(name + i, stock.gameObject, typeof(Image)).GetComponent<Image>()).ToList();
			stock.imgNormlIcons = Icons("Normal", GlobalDB.NUMBER_NORMLSLOT);
			stock.imgSpIcons = Icons("Sp", GlobalDB.NUMBER_SPSLOT);
			stock.imgShootIcons = Icons("Shot", GlobalDB.SHOT_MAXNUMBER);
			Set(gm, "uiPochaStock", stock);
			Set(gm, "uiPochaStockGroup", stock.GetComponent<CanvasGroup>());

			var hud = Ui("Hud", panel, typeof(CanvasGroup));
			Set(gm, "uiMenuGroup", hud.GetComponent<CanvasGroup>());
			Add<UIPCoin>(Ui("Coin", hud));
			Add<UIPochaBoost>(Ui("Boost", hud, typeof(CanvasGroup)));
			var home = Button("BtnHome", hud, null, null);
			// UIHome is added on the home button itself. Set's result, that UIHome with the system
			// canvas as systemObj, is the target of the click.
			Wire(home.GetComponent<Button>().onClick, Set(Add<UIHome>(home), "systemObj", system), "OpenHomeMenu");

			var bonus = Add<BonusManager>(Ui("BonusManager", panel));
			// bonusStockPosObj is a public field assigned directly, not through Set.
			bonus.bonusStockPosObj = Ui("BonusStock", bonus.gameObject);

			var debug = Add<MainDebugUI>(Ui("MainDebugUI", panel, typeof(CanvasGroup)));
			// textAutoButton holds the label Text inside BtnAuto.
			Set(debug, "textAutoButton", Text("Text", Btn("BtnAuto", debug.gameObject, debug, "SwitchAutoShot")));
			Btn("BtnDropPocha", debug.gameObject, debug, "ShowCreatePochaPanel");
			Btn("BtnBonus", debug.gameObject, debug, "ShowCreateBonusPanel");
			Btn("BtnStatus", debug.gameObject, debug, "ShowCreateStatuPanel");
			Btn("BtnHide", debug.gameObject, debug, "ChangeVisible");
			var exp = Text("DebugEXP", debug.gameObject);
			// DebugEXP sits on the same Text object that it is given as textExp.
			Set(Add<DebugEXP>(exp.gameObject), "textExp", exp);

			// The menu canvas: the sub panels' host and the right menu above them.
			var menuCanvas = Ui("Canvas_Menu", null, typeof(Canvas));
			// Canvas_Menu also has a child named Panel, so a bare "Panel" path in Session.Find can
			// match either one. Use Canvas_Main/Panel or Canvas_Menu/Panel instead.
			var sub = Add<SubPanelManager>(Ui("Panel", menuCanvas));
			var right = Add<UIRightMenu>(Ui("RightMenu", menuCanvas, typeof(CanvasGroup)));
			Set(right, "btnSS", Btn("BtnSS", right.gameObject, right, "ScreenShot"));
			var back = Btn("BtnBack", right.gameObject, right, "MoveMainMenu");
			// The back button starts hidden.
			back.SetActive(false);
			Set(right, "btnBack", back);
			Set(right, "gameManagerObj", gmObj);
			// mEvent is created here and wired so that invoking it calls
			// SubPanelManager.MovieOutPanel.
			Wire(right.mEvent = new UnityEngine.Events.UnityEvent(), sub, "MovieOutPanel");
			Set(level, "subPanelObj", sub.gameObject);

			// The top menu: it expands to show the panel buttons.
			var menu = Add<UIMenu>(Ui("Menu", hud, typeof(CanvasGroup)));
			Btn("BtnMenu", menu.gameObject, menu, "ChangeMenu");
			menu.itembgObj = Ui("ItemBg", menu.gameObject, typeof(Image));
			// Each item button calls SubPanelManager.LoadResource with a panel name, for example
			// BtnPShop passes "PanelPShop". The buttons are also added to menu.items in this
			// order.
			foreach (var name in new[] { "Library", "PShop", "PTSelect", "MCTrade" })
				menu.items.Add(Btn("Btn" + name, menu.itembgObj, sub, "LoadResource", "Panel" + name));
			foreach (var name in new[] { "PShop", "PTSelect" })
			{
				// Looks the buttons up by name under ItemBg, so the loop above must have created
				// them first.
				var btn = menu.itembgObj.transform.Find("Btn" + name).gameObject;
				// Each of these buttons gets a UIPShop with a hidden-by-default? No: it gets a
				// UIPShop and a child image named New, which UIPShop receives as newIconObj.
				Set(Add<UIPShop>(btn), "newIconObj", Ui("New", btn, typeof(Image)));
			}
			// SubPanelManager's references are set last, once every object they point to exists.
			Set(sub, "mainStageObj", stage);
			Set(sub, "gameUIObj", panel);
			Set(sub, "pochasObj", pochas);
			Set(sub, "rightMenuObj", right.gameObject);
			Set(sub, "pochaStockObj", stock.gameObject);
			Set(sub, "gameManager", gm);
			Set(sub, "pShopBtnObj", menu.itembgObj.transform.Find("BtnPShop").gameObject);
			Set(sub, "ptSelectBtnObj", menu.itembgObj.transform.Find("BtnPTSelect").gameObject);
			Set(sub, "loginBonusObj", login.gameObject);
		}

		/// <summary>A button whose click calls target.method(args), with the menu click sound.</summary>
		static GameObject Btn(string name, GameObject parent, Object target, string method, params object[] args)
		{
			// Btn is Build.Button with the menu click sound added.
			var go = Button(name, parent, target, method, args);
			go.AddComponent<UISound>().audioKey = AudioKey.SE_MenuButton;
			return go;
		}
	}
}
