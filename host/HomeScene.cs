// The example that does the engine's part: builds the home scene as its scene file would hold it.
using UnityEngine;

namespace Host
{
	static class HomeScene
	{
		public static void Build()
		{
		}
	}
}
