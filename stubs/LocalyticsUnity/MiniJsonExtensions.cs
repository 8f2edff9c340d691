// Stand-in for the Localytics analytics SDK (LocalyticsUnity): its small JSON writer.
using System.Collections.Generic;
using System.Text.Json;

namespace LocalyticsUnity
{
	public static class MiniJsonExtensions
	{
		public static string toJson(this Dictionary<string, string> obj)
		{
			if (obj == null)
			{
				return "null";
			}
			return JsonSerializer.Serialize(obj);
		}
	}
}
