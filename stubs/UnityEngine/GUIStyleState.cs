// Stand-in for Unity's engine (UnityEngine): the look of a debug GUI style in one state.
namespace UnityEngine
{
	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}
}
