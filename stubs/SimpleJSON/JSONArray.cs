// Stand-in for the SimpleJSON library (SimpleJSON): a JSON array.
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
	public class JSONArray : JSONNode, IEnumerable
	{
		private readonly List<JSONNode> list = new List<JSONNode>();

		public override JSONNode this[int aIndex]
		{
			get
			{
				if (aIndex < 0 || aIndex >= list.Count)
				{
					return new JSONLazyCreator(this);
				}
				return list[aIndex];
			}
		}

		public override int Count
		{
			get { return list.Count; }
		}

		public override void Add(string aKey, JSONNode aItem)
		{
			list.Add(aItem);
		}

		public IEnumerator GetEnumerator()
		{
			foreach (JSONNode node in list)
			{
				yield return node;
			}
		}

		internal override void WriteTo(StringBuilder sb)
		{
			sb.Append('[');
			for (int i = 0; i < list.Count; i++)
			{
				if (i > 0)
				{
					sb.Append(',');
				}
				JSONClass.WriteNode(sb, list[i]);
			}
			sb.Append(']');
		}
	}
}
