// Stand-in for Unity's engine (UnityEngine): a picture cut from a texture (no pixels are kept).
namespace UnityEngine
{
	public class Sprite : Object
	{
		public Texture2D texture;
	}
}
