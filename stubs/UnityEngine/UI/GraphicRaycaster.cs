// Stand-in for Unity's engine (UnityEngine.UI): lets pointers reach a canvas's graphics while enabled.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class GraphicRaycaster : UIBehaviour
	{
	}
}
