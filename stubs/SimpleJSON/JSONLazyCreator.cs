// Stand-in for the SimpleJSON library (SimpleJSON): what reading a missing key or index gives.
namespace SimpleJSON
{
	/// <summary>
	/// Equals null; adding to it makes it an array of its parent, setting a key on it makes it an object.
	/// </summary>
	internal class JSONLazyCreator : JSONNode
	{
		private JSONNode parent;
		private readonly string key;

		public JSONLazyCreator(JSONNode aParent)
		{
			parent = aParent;
			key = null;
		}

		public JSONLazyCreator(JSONNode aParent, string aKey)
		{
			parent = aParent;
			key = aKey;
		}

		private void Set(JSONNode aVal)
		{
			if (parent == null)
			{
				return;
			}
			if (key == null)
			{
				parent.Add(aVal);
			}
			else
			{
				parent.Add(key, aVal);
			}
			parent = null;
		}

		public override JSONNode this[int aIndex]
		{
			get { return new JSONLazyCreator(this); }
		}

		public override JSONNode this[string aKey]
		{
			get { return new JSONLazyCreator(this, aKey); }
			set
			{
				JSONClass obj = new JSONClass();
				obj.Add(aKey, value);
				Set(obj);
			}
		}

		public override void Add(JSONNode aItem)
		{
			JSONArray array = new JSONArray();
			array.Add(aItem);
			Set(array);
		}

		public override void Add(string aKey, JSONNode aItem)
		{
			JSONClass obj = new JSONClass();
			obj.Add(aKey, aItem);
			Set(obj);
		}

		public override string ToString()
		{
			return string.Empty;
		}
	}
}
