// Stand-in for Unity's engine (UnityEngine): the root of a UI, kept as plain state.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public Camera worldCamera;
	}
}
