// Stand-in for Unity's engine (UnityEngine.UI): lays its children out in a row (nothing is laid out here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class HorizontalLayoutGroup : UIBehaviour
	{
	}
}
