// Stand-in for Unity's engine (UnityEngine): a 2D box shape.
namespace UnityEngine
{
	public class BoxCollider2D : Collider2D
	{
	}
}
