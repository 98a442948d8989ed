// The example that does the engine's part: registers the game stage's prefabs (Resources/Pochas/<id>,
// Effects/..., Help/PanelTutorial).
using System;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
	static class GamePrefabs
	{
		public static void Register()
		{
			// One pocha a row of the table; the rare ones are the heavy ones.
			var table = JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "pochadb.json")));
			// Reads pochadb.json again as raw JsonData, separately from Data.Rows, because only
			// the ID and PRARETYPE fields are needed here.
			for (int i = 0; i < table.Count; i++)
			{
				// id and rare are declared inside the loop, so each builder lambda captures its
				// own row.
				string id = (string)table[i]["ID"], rare = (string)table[i]["PRARETYPE"];
				// The mass is 30 for "Rare", 10 for "SP" and 5 for any other value, including a
				// missing one.
				Prefab("Pochas/" + id, () => Pocha(id, rare == "Rare" ? 30f : rare == "SP" ? 10f : 5f));
			}

			Prefab("Effects/CoinEffect", () =>
			{
				var go = Ui("CoinEffect", null);
				var text = Text("TextPoint", go);
				text.gameObject.AddComponent<CircleOutline>();
				var coin = Add<CoinEffect>(go);
				Set(coin, "textPoint", text);
				Set(coin, "smallPointTextColor", Color.white);
				Set(coin, "smallPointOutlineColor", new Color(1f, 0.5f, 0f));
				Set(coin, "bigPointTextColor", Color.yellow);
				// The result of Set is used for its gameObject, so this last call both sets the
				// colour and yields the root to return.
				return Set(coin, "bigPointOutlineColor", Color.red).gameObject;
			});
			Prefab("Effects/BonusEffect", () => Add<BonusEffect>(Ui("BonusEffect", null)).gameObject);
			Prefab("Effects/TexLevelUp", () => Ui("TexLevelUp", null, typeof(Image)));
			// Each of these effects is just a named object with a ParticleSystem, with no script
			// and no children.
			foreach (var name in new[] { "DropInEffect", "DropInRareEffect", "SkillDuplicationSmoke", "SkillBomReady", "SkillBom", "DoubleTimeMainEffect",
				"DoubleTimeStartEffect", "PochaBoostEffect", "PBoxTrueEffect", "PBoxFalseEffect" })
				Prefab("Effects/" + name, () => Obj(name, (Transform)null, typeof(ParticleSystem)));

			Prefab("Help/PanelTutorial", () =>
			{
				var go = Ui("PanelTutorial", null, typeof(Image));
				var tutorial = Add<PanelTutorial>(go);
				Set(tutorial, "imgTutorial", Ui("Image", go, typeof(Image)).GetComponent<Image>());
				Set(tutorial, "textTitle", Text("Title", go));
				Button("BtnClose", go, tutorial, "BtnClose");
				return go;
			});
		}

		/// <summary>A pocha: BottomPoint/CenterPoint/Model, physics, trail, tag and its script.</summary>
		static GameObject Pocha(string id, float mass)
		{
			// The root carries the physics, the trail and the collider. The script and its
			// children are added below.
			var go = Obj(id, (Transform)null, typeof(Rigidbody), typeof(TrailRenderer), typeof(SphereCollider));
			go.tag = "Pocha";
			var body = go.GetComponent<Rigidbody>();
			body.mass = mass;
			// Rotation is frozen, so the physics moves the object without turning it.
			body.constraints = RigidbodyConstraints.FreezeRotation;
			// Nests the calls so that Model sits under CenterPoint, which sits under BottomPoint,
			// which sits under the root. PochaEffectEvent goes on Model only.
			Add<PochaEffectEvent>(Obj("Model", Obj("CenterPoint", Obj("BottomPoint", go)), typeof(MeshRenderer)));
			Add<Pocha>(go);
			// Set's result is discarded here, so this line only sets targetScale.
			Set(Add<LibraryPochaAdjustment>(go), "targetScale", 100f); // its size in the library detail
			return go;
		}
	}
}
