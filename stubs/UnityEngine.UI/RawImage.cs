// Stand-in for UnityEngine.UI.RawImage: nothing is drawn.
namespace UnityEngine.UI
{
	public class RawImage : MaskableGraphic { }
}
