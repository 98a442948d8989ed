// Stand-in for the UnityEngine.Purchasing namespace: the game names it in a using but calls nothing in it.
namespace UnityEngine.Purchasing
{
	internal static class PurchasingPlaceholder { }
}
