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
			Data.Fill(Add<GlobalDB>(Obj("GlobalDB")));
			Add<SoundManager>(Obj("SoundManager"));
			Add<PlayerData>(Obj("PlayerData"));
			var camera = Obj("Main Camera", (Transform)null, typeof(Camera));
			camera.tag = "MainCamera";
			camera.transform.position = new Vector3(0, 0, -481);
			camera.GetComponent<Camera>().orthographicSize = 560;

			var canvas = Ui("Canvas", null, typeof(Canvas));
			var ui = Ui("UI", canvas, typeof(CanvasGroup));
			var home = Add<HomeManeger>(canvas);
			Set(home, "cGroup", ui.GetComponent<CanvasGroup>());
			Set(home, "cameraObj", camera);
			Set(home, "btnStart", Button("BtnStart", ui, home, "GameStart"));
			Set(home, "imgTitle", Ui("Title", ui, typeof(Image)).GetComponent<Image>());
			Set(home, "charaObjs", Enumerable.Range(1, 5).Select(i => Ui("Chara" + i, canvas, typeof(Image))).ToList());
		}
	}
}
