// Stand-in for the SimpleJSON library (SimpleJSON): reads JSON text into JSONClass/JSONArray/JSONData nodes.
using System;
using System.Text.Json;

namespace SimpleJSON
{
	internal static class JSONParser
	{
		private static readonly JsonDocumentOptions Options = new JsonDocumentOptions
		{
			AllowTrailingCommas = true,
			CommentHandling = JsonCommentHandling.Skip
		};

		/// <summary>Null for empty text; throws on text that is not JSON.</summary>
		public static JSONNode Parse(string aJSON)
		{
			if (string.IsNullOrEmpty(aJSON) || aJSON.Trim().Length == 0)
			{
				return null;
			}
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(aJSON, Options))
				{
					return Convert(doc.RootElement);
				}
			}
			catch (JsonException e)
			{
				throw new Exception("JSON Parse: " + e.Message, e);
			}
		}

		private static JSONNode Convert(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					JSONClass obj = new JSONClass();
					foreach (JsonProperty property in element.EnumerateObject())
					{
						obj.Add(property.Name, Convert(property.Value));
					}
					return obj;
				case JsonValueKind.Array:
					JSONArray array = new JSONArray();
					foreach (JsonElement item in element.EnumerateArray())
					{
						array.Add(Convert(item));
					}
					return array;
				case JsonValueKind.String:
					return new JSONData(element.GetString());
				default:
					// numbers, true, false and null keep their text
					return new JSONData(element.GetRawText());
			}
		}
	}
}
