// The example that does the engine's part: registers the bonus prefabs (Resources/Bonus/...), the
// bonus stock icons and logos (UI/icon/..., UI/logo/...) and the present-box materials.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
	static class BonusPrefabs
	{
		public static void Register()
		{
			// Bonus/<Filename> of each bonusdb row, with its script.
			var bonuses = new (string file, Type script)[] { ("doubletime", typeof(DoubleTime)), ("pirtytime", typeof(PirtyTime)),
				("superpirtytime", typeof(SuperPirtyTime)), ("targetshooting", typeof(TargetShooting)), ("presentchance", typeof(PresentChance)) };
			foreach (var (file, script) in bonuses)
				Prefab("Bonus/" + file, () => Ui(file, null, script));
			// The icons and logos of the rows that use an icon; the icon's text is the bonus counter.
			foreach (var file in new[] { "doubletime", "pirtytime", "superpirtytime", "presentchance" })
			{
				Prefab("UI/icon/" + file, () =>
				{
					var icon = Ui(file, null, typeof(Image));
					Text("Count", icon);
					return icon;
				});
				Prefab("UI/logo/" + file, () => Ui(file, null, typeof(Image)));
			}
			for (int i = 1; i <= 4; i++) Engine.RegisterAsset("Bonus/tex_pbox" + i, new Material { name = "tex_pbox" + i });

			Prefab("Bonus/presentmovie", () =>
			{
				var go = Ui("presentmovie", null);
				var movie = Add<PresentMovie>(go);
				var chara = Button("MovieCharacter", go, movie, "TouchEvent");
				var panel = Ui("ItemPanel", go);
				panel.transform.localScale = Vector3.zero;
				Set(movie, "movieCharacterObj", chara);
				Set(movie, "imgPBox", Ui("PBox", chara, typeof(Image)).GetComponent<Image>());
				Set(movie, "itemPanelObj", panel);
				Set(movie, "imgItem", Ui("Item", panel, typeof(Image)).GetComponent<Image>());
				Set(movie, "textPoint", Ui("Point", panel, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>());
				return go;
			});

			Prefab("Bonus/PlayPresentChance", () =>
			{
				var go = Ui("PlayPresentChance", null);
				var manager = Add<PresentBoxManager>(go);
				Set(manager, "selectPos", new[] { Ui("SelectPos1", go), Ui("SelectPos2", go), Ui("SelectPos3", go) });
				Set(manager, "centerPos", Ui("CenterPos", go));
				return go;
			});

			Prefab("Bonus/PBox", () =>
			{
				var go = Obj("PBox", (Transform)null, typeof(BoxCollider));
				var box = Add<PresentBox>(go);
				Set(box, "boxObj", Obj("Box", go, typeof(MeshRenderer)));
				Set(box, "topObj", Obj("Top", go, typeof(MeshRenderer)));
				return go;
			});

			Prefab("Bonus/PresentItem", () =>
			{
				var go = Ui("PresentItem", null);
				var item = Add<PresentItemController>(go);
				var main = Ui("Main", go);
				Set(item, "mainObj", main);
				Set(item, "imageItem", Ui("ImageItem", main, typeof(Image)));
				Set(item, "imageMainItem", Ui("ImageMainItem", main, typeof(Image)));
				Set(item, "textMain", Ui("TextMain", main, typeof(TextMeshProUGUI)));
				Set(item, "textSub", Ui("TextSub", main, typeof(TextMeshProUGUI)));
				return go;
			});

			// The flying target: its body, propeller, bottom, effects and hit counter are filled in as children.
			Prefab("Bonus/PochaEnemy", () =>
			{
				var go = Obj("PochaEnemy", (Transform)null, typeof(SphereCollider));
				Add<TargetShootingEnemy>(go);
				return go;
			});
		}
	}
}
