// The example that does the engine's part: registers the home screen's prefabs (Resources/Home/...).
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
	static class HomePrefabs
	{
		public static void Register()
		{
			Prefab("Home/Loading", () =>
			{
				var go = Ui("Loading", null, typeof(Image));
				Set(Add<DataCheck>(go), "textMsg", Text("Message", go));
				return go;
			});
		}
	}
}
