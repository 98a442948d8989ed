// The example that does the engine's part: registers the in-game debug panels (Resources/Debug/...).
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
	static class DebugPrefabs
	{
		public static void Register()
		{
			// Each Prefab call receives a path and a function that builds the object from scratch.
			Prefab("Debug/PanelDebugStatu", () =>
			{
				var go = Ui("PanelDebugStatu", null, typeof(Image));
				var status = Add<DebugStatus>(go);
				Set(status, "textCurretCoin", Text("Coin", go));
				Set(status, "textCurretMC", Text("Candy", go));
				Set(status, "textCurretLevel", Text("Level", go));
				// The format "+0;-0" always writes a sign, so 100 gives BtnCoin+100 and -10000
				// gives BtnCoin-10000. The step n is handed to Button as the argument for
				// ChangeCoin.
				foreach (var n in new[] { 100, 10000, -100, -10000 }) Button("BtnCoin" + n.ToString("+0;-0"), go, status, "ChangeCoin", n);
				// The same applies here: the steps 1, 10, -1 and -10 become the button names and
				// the ChangeMC arguments.
				foreach (var n in new[] { 1, 10, -1, -10 }) Button("BtnCandy" + n.ToString("+0;-0"), go, status, "ChangeMC", n);
				Button("BtnLevelUp", go, status, "ChangeLevel");
				Button("BtnClose", go, status, "BtnClose");
				return go;
			});

			Prefab("Debug/PanelDebugDropPocha", () =>
			{
				var go = Ui("PanelDebugDropPocha", null, typeof(Image));
				var drop = Add<DebugDropPocha>(go);
				// No options are added to the dropdown here.
				Set(drop, "dropCharaName", Ui("DropCharaName", go, typeof(Dropdown)).GetComponent<Dropdown>());
				Set(drop, "textCharaName", Text("CharaID", go));
				Button("BtnCreate", go, drop, "CreatePocha");
				Button("BtnClose", go, drop, "BtnClose");
				return go;
			});

			// One button a bonus type, in TestBonus.SetBonusNo's order.
			Prefab("Debug/PanelDebugBonus", () =>
			{
				var go = Ui("PanelDebugBonus", null, typeof(Image));
				var test = Add<TestBonus>(go);
				var names = new[] { "DoubleTime", "PirtyTime", "SuperPirtyTime", "TargetShooting", "PresentChance1", "PresentChance2",
					"PresentChance3", "PresentChance4", "PresentNoMovie", "PresentMovie" };
				// The loop index is the bonus number passed to SetBonusNo, so reordering the names
				// changes which bonus each button sets.
				for (int i = 0; i < names.Length; i++) Button("Btn" + names[i], go, test, "SetBonusNo", i);
				Button("BtnClose", go, test, "BtnClose");
				return go;
			});
		}
	}
}
