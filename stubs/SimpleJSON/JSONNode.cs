// Stand-in for the SimpleJSON library (SimpleJSON): the base node of a parsed or built JSON tree.
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	/// <summary>
	/// A node of a JSON tree: an object (JSONClass), an array (JSONArray) or a value (JSONData).
	/// Reading a key or an index that is not there gives a placeholder that equals null
	/// and turns into a real node of its parent when something is added to it or set on it.
	/// </summary>
	public class JSONNode
	{
		#region Children
		// A value has no children: on a JSONData, reading gives null and setting or adding does nothing.
		public virtual JSONNode this[int aIndex]
		{
			get { return null; }
		}

		public virtual JSONNode this[string aKey]
		{
			get { return null; }
			set { }
		}

		public virtual int Count
		{
			get { return 0; }
		}

		public virtual void Add(string aKey, JSONNode aItem)
		{
		}

		public virtual void Add(JSONNode aItem)
		{
			Add(string.Empty, aItem);
		}
		#endregion

		#region Values
		public virtual string Value
		{
			get { return string.Empty; }
		}

		public virtual int AsInt
		{
			get
			{
				int result;
				if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
				{
					return result;
				}
				return (int)AsDouble;
			}
		}

		public virtual float AsFloat
		{
			get { return (float)AsDouble; }
		}

		public virtual double AsDouble
		{
			get
			{
				double result;
				if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
				{
					return result;
				}
				if (double.TryParse(Value, NumberStyles.Float, CultureInfo.CurrentCulture, out result))
				{
					return result;
				}
				return 0.0;
			}
		}

		public virtual bool AsBool
		{
			get
			{
				bool result;
				if (bool.TryParse(Value, out result))
				{
					return result;
				}
				return AsDouble != 0.0;
			}
		}

		public virtual JSONArray AsArray
		{
			get { return this as JSONArray; }
		}
		#endregion

		#region Conversions and comparison
		public static implicit operator JSONNode(string s)
		{
			return new JSONData(s);
		}

		public static implicit operator string(JSONNode d)
		{
			return (d == null) ? null : d.Value;
		}

		public static bool operator ==(JSONNode a, object b)
		{
			if (b == null && a is JSONLazyCreator)
			{
				return true;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return ReferenceEquals(this, obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion

		#region Parsing and writing
		public static JSONNode Parse(string aJSON)
		{
			return JSONParser.Parse(aJSON);
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			WriteTo(sb);
			return sb.ToString();
		}

		internal virtual void WriteTo(StringBuilder sb)
		{
			sb.Append("null");
		}

		internal static void WriteString(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s ?? string.Empty)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					default:
						if (c < ' ')
						{
							sb.Append("\\u").Append(((int)c).ToString("x4"));
						}
						else
						{
							sb.Append(c);
						}
						break;
				}
			}
			sb.Append('"');
		}
		#endregion
	}
}
