// Stands in for Prime31's JSON helpers (Prime31.JsonExtensions): parsing is handed on to the MiniJSON stand-in.
using System.Collections.Generic;

namespace Prime31
{
	public static class JsonExtensions
	{
		/// <summary>The JSON object in the text, or null when the text is not one.</summary>
		public static Dictionary<string, object> dictionaryFromJson(this string json)
		{
			return MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
		}
	}
}
