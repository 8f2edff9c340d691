// Stand-in for the SimpleJSON library (SimpleJSON): a JSON object, keys kept in insertion order.
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
	public class JSONClass : JSONNode
	{
		private readonly List<string> keys = new List<string>();
		private readonly Dictionary<string, JSONNode> items = new Dictionary<string, JSONNode>();

		public override JSONNode this[string aKey]
		{
			get
			{
				JSONNode node;
				if (aKey != null && items.TryGetValue(aKey, out node))
				{
					return node;
				}
				return new JSONLazyCreator(this, aKey);
			}
			set { Add(aKey, value); }
		}

		public override int Count
		{
			get { return keys.Count; }
		}

		public override void Add(string aKey, JSONNode aItem)
		{
			if (aKey == null)
			{
				aKey = string.Empty;
			}
			if (!items.ContainsKey(aKey))
			{
				keys.Add(aKey);
			}
			items[aKey] = aItem;
		}

		internal override void WriteTo(StringBuilder sb)
		{
			sb.Append('{');
			for (int i = 0; i < keys.Count; i++)
			{
				if (i > 0)
				{
					sb.Append(',');
				}
				WriteString(sb, keys[i]);
				sb.Append(':');
				WriteNode(sb, items[keys[i]]);
			}
			sb.Append('}');
		}

		internal static void WriteNode(StringBuilder sb, JSONNode node)
		{
			if (ReferenceEquals(node, null))
			{
				sb.Append("null");
			}
			else
			{
				node.WriteTo(sb);
			}
		}
	}
}
