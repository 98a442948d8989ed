// The example that does the engine's part: the two scenes, registered by name as a build's scene
// list would hold them.
using UnityEngine;

namespace Host
{
	public static class Scenes
	{
		public const string Home = "home";
		public const string Main = "main";

		public static void Register()
		{
			Engine.RegisterScene(Home, () => Build.Done(() => { HomeScene.Build(); return 0; }));
			Engine.RegisterScene(Main, () => Build.Done(() => { MainScene.Build(); return 0; }));
		}
	}

	static class Prefabs
	{
		/// <summary>Every Resources path the game loads.</summary>
		public static void Register()
		{
			SystemPrefabs.Register();
			HomePrefabs.Register();
			GamePrefabs.Register();
			PanelPrefabs.Register();
			BonusPrefabs.Register();
			DebugPrefabs.Register();
		}
	}
}
