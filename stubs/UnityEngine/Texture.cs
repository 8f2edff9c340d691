// Stand-in for Unity's engine (UnityEngine): the base of images (no pixels are kept).
namespace UnityEngine
{
	public class Texture : Object
	{
	}
}
