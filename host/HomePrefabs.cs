// The example that does the engine's part: registers the home screen's prefabs (Resources/Home/...)
// and the home debug menu (Resources/Debug/PanelDebug).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
	static class HomePrefabs
	{
		public static void Register()
		{
			// Loading is a plain root, so it does not go through Panel and gets no close button.
			Prefab("Home/Loading", () =>
			{
				var go = Ui("Loading", null, typeof(Image));
				Set(Add<DataCheck>(go), "textMsg", Text("Message", go));
				return go;
			});
			// Panel creates the root and the HomeOption script, runs the code below, and then adds
			// a close button that calls BtnClose.
			Panel<HomeOption>("Home/PanelOption", (go, option) =>
			{
				Set(option, "bgmSlider", Slider("SliderBGM", go, option, "OnChangeBGM"));
				var se = Slider("SliderSE", go, option, "OnChangeSE");
				// HomeOptionCheckSE goes on the SE slider's own object, next to its Slider.
				se.gameObject.AddComponent<HomeOptionCheckSE>();
				Set(option, "seSlider", se);
				var help = Button("BtnHelp", go, option, "ChangeHelpSetting");
				Set(option, "imgHelpBtn", help.GetComponent<Image>());
				// The help label gets a TextLocalizer, and textHelpBtn holds that component rather
				// than the Text.
				Set(option, "textHelpBtn", Text("Label", help).gameObject.AddComponent<AutoLocalization.TextLocalizer>());
				Button("BtnReset", go, option, "ShowResetConfirmationBox");
				// textLangBtn holds the Text of the label inside BtnLang, which is built inline
				// from the button the call returns.
				Set(option, "textLangBtn", Text("Label", Button("BtnLang", go, option, "ShowSelectLang")));
			});
			Panel<HomeLang>("Home/PanelLang", (go, lang) =>
			{
				var group = go.AddComponent<ToggleGroup>();
				// The toggles are created in the order Japanese, English, and toggleLangs keeps
				// that order. They share one ToggleGroup, so switching one on switches the other
				// off.
				Set(lang, "toggleLangs", new[] { "Japanese", "English" }.Select(name =>
				{
					var toggle = Ui("Toggle" + name, go, typeof(Image), typeof(Toggle)).GetComponent<Toggle>();
					toggle.group = group;
					Text("Label", toggle.gameObject).text = name;
					return toggle;
				}).ToArray());
			}, "ClosePanel");
			Panel<HomeHelp>("Home/PanelHelp", (go, help) =>
			{
				// Both buttons call ChangePage, with 1 for next and -1 for back.
				Set(help, "rightBtnObj", Button("BtnNext", go, help, "ChangePage", 1));
				Set(help, "leftBtnObj", Button("BtnBack", go, help, "ChangePage", -1));
			});
			Panel<HomeAppInfo>("Home/PanelAppInfo", (go, info) =>
			{
				foreach (var page in new[] { "Terms", "Privacy", "Credit", "Commercial", "Mailer", "PrivacyAu" })
					Button("Btn" + page, go, info, "Open" + page);
			});
			foreach (var page in new[] { "Terms", "Privacy", "Credit", "Commercial" })
				Panel<HomeAgreement>("Home/PanelAppInfo" + page, (go, agreement) => Text("Text", go).text = page);
			Panel<DebugPanel>("Debug/PanelDebug", (go, debug) =>
			{
				var toggle = Ui("ToggleForceEvent", go, typeof(Image), typeof(Toggle)).GetComponent<Toggle>();
				// A change of the toggle's value calls ChengeForceEventSetting on the DebugPanel.
				Wire(toggle.onValueChanged, debug, "ChengeForceEventSetting");
				Set(debug, "toggleForceEvent", toggle);
				foreach (var action in new[] { "InitData", "AllOpenData", "V1OpenData" })
					Button("Btn" + action, go, debug, action);
			});
		}

		/// <summary>A pop-up panel: its script, what fill adds, and a close button.</summary>
		static void Panel<T>(string path, Action<GameObject, T> fill, string close = "BtnClose") where T : Component => Prefab(path, () =>
		{
			// The root is named after the last path segment, so "Home/PanelOption" gives
			// PanelOption.
			var go = Ui(path.Substring(path.LastIndexOf('/') + 1), null, typeof(Image));
			var script = Add<T>(go);
			fill(go, script);
			// The close button is added after fill runs, so it is the last child of the root.
			Button("BtnClose", go, script, close);
			return go;
		});

		static Slider Slider(string name, GameObject parent, UnityEngine.Object target, string method)
		{
			// Wires onValueChanged so that each new value of the slider reaches the target's
			// method.
			var slider = Ui(name, parent, typeof(Slider)).GetComponent<Slider>();
			Wire(slider.onValueChanged, target, method);
			return slider;
		}
	}
}
