// Stand-in for Unity's engine (UnityEngine.EventSystems): the base of the UI components.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
	}
}
