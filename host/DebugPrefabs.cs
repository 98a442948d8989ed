// The example that does the engine's part: registers prefabs the game loads from Resources.
using UnityEngine;

namespace Host
{
	static class DebugPrefabs
	{
		public static void Register()
		{
		}
	}
}
