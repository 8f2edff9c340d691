// Stand-in for Unity's engine (UnityEngine): a 2D image (no pixels are kept).
namespace UnityEngine
{
	public class Texture2D : Texture
	{
	}
}
