// Stand-in for Unity's engine (UnityEngine): the keys the game reads.
namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27
	}
}
