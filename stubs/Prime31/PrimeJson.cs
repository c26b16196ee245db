// Stands in for Prime31's Json class (jsonEncode/jsonDecode): handed on to the MiniJSON stand-in.
namespace Prime31
{
	public static class Json
	{
		public static string jsonEncode(object obj) { return global::MiniJSON.Json.Serialize(obj); }
		public static object jsonDecode(string json) { return global::MiniJSON.Json.Deserialize(json); }
	}
}
