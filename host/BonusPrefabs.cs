// The example that does the engine's part: registers prefabs the game loads from Resources.
using UnityEngine;

namespace Host
{
	static class BonusPrefabs
	{
		public static void Register()
		{
		}
	}
}
