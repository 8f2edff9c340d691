// Stand-in for Unity's engine (UnityEngine): draws a sprite in the world, kept as plain state.
namespace UnityEngine
{
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
}
