// Stand-in for the SimpleJSON library (SimpleJSON): the JSON.Parse entry.
namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			return JSONNode.Parse(aJSON);
		}
	}
}
