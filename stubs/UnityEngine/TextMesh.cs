// Stand-in for Unity's engine (UnityEngine): text drawn in the world, kept as plain state.
namespace UnityEngine
{
	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public TextAnchor alignment = TextAnchor.UpperLeft;
		public TextAnchor anchor = TextAnchor.UpperLeft;
		public float characterSize = 1f;
		public Font font;
		public int fontSize;
		public FontStyle fontStyle = FontStyle.Normal;
		public bool richText = true;
		public float tabSize = 4f;
		public float lineSpacing = 1f;
		public float offsetZ;
	}
}
