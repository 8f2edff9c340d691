// Stand-in for Unity's engine (UnityEngine): a 2D physics shape (no contacts are found, so no trigger message is sent).
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
	}
}
