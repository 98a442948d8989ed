// The example that does the engine's part: builds the "main" scene as its scene file would hold it.
using UnityEngine;

namespace Host
{
	static class MainScene
	{
		public static void Build()
		{
		}
	}
}
