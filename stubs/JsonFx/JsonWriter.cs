// Stand-in for the JsonFx library (JsonFx.Json): writes an object as JSON text.
using System.Text.Json;

namespace JsonFx.Json
{
	public class JsonWriter
	{
		private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

		/// <summary>Dictionaries as objects, lists and arrays as arrays, other objects by their public fields and properties.</summary>
		public static string Serialize(object value)
		{
			if (value == null)
			{
				return "null";
			}
			return JsonSerializer.Serialize(value, value.GetType(), Options);
		}
	}
}
