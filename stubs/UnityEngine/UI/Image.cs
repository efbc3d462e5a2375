// Stand-in for the Unity engine's UI: an Image only keeps its material; adding one gives its
// object a RectTransform.
namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public Material material { get; set; }
	}
}
