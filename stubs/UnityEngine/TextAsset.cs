// Stand-in for Unity's engine (UnityEngine): a text or binary file loaded from Resources.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] m_Bytes;

		public TextAsset() : this("")
		{
		}

		public TextAsset(string text)
		{
			m_Bytes = System.Text.Encoding.UTF8.GetBytes(text);
		}

		internal TextAsset(byte[] data)
		{
			m_Bytes = data;
		}

		public string text
		{
			get { return System.Text.Encoding.UTF8.GetString(m_Bytes); }
		}

		public byte[] bytes
		{
			get { return m_Bytes; }
		}
	}
}
