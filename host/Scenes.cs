// The example that does the engine's part: the two scenes, registered by name as a build's scene
// list would hold them.
using UnityEngine;

namespace Host
{
	static class Scenes
	{
		public const string Home = "home";
		public const string Main = "main";

		public static void Register()
		{
			Engine.RegisterScene(Home, HomeScene.Build);
			Engine.RegisterScene(Main, MainScene.Build);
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
		}
	}
}
