// Stand-in for the SimpleJSON library (SimpleJSON): a JSON value, held as its text and written as a string.
using System.Text;

namespace SimpleJSON
{
	public class JSONData : JSONNode
	{
		private readonly string data;

		public JSONData(string aData)
		{
			data = aData;
		}

		public override string Value
		{
			get { return data; }
		}

		internal override void WriteTo(StringBuilder sb)
		{
			WriteString(sb, data);
		}
	}
}
