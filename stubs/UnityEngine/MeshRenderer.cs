// Stand-in for Unity's engine (UnityEngine): draws a mesh in the world (nothing is drawn).
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
