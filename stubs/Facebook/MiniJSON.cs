// Stands in for the MiniJSON parser that ships with the Facebook SDK (Facebook.MiniJSON.Json) and its global copy
// (MiniJSON.Json): objects become Dictionary<string, object>, arrays List<object>, whole numbers long, other
// numbers double. The work is handed on to System.Text.Json. Deserialize gives null for text that isn't JSON.
using System;
using System.Collections;
using System.Globalization;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json)) return Convert(doc.RootElement);
			}
			catch (JsonException) { return null; }
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var d = new System.Collections.Generic.Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = Convert(p.Value);
					return d;
				case JsonValueKind.Array:
					var l = new System.Collections.Generic.List<object>();
					foreach (JsonElement i in e.EnumerateArray()) l.Add(Convert(i));
					return l;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.TryGetInt64(out long n) ? (object)n : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Serialize(object obj)
		{
			using (var stream = new System.IO.MemoryStream())
			{
				using (var w = new Utf8JsonWriter(stream)) Write(w, obj);
				return System.Text.Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		static void Write(Utf8JsonWriter w, object o)
		{
			switch (o)
			{
				case null: w.WriteNullValue(); break;
				case string s: w.WriteStringValue(s); break;
				case bool b: w.WriteBooleanValue(b); break;
				case char c: w.WriteStringValue(c.ToString()); break;
				case IDictionary d:
					w.WriteStartObject();
					foreach (DictionaryEntry kv in d) { w.WritePropertyName(kv.Key.ToString()); Write(w, kv.Value); }
					w.WriteEndObject();
					break;
				case IEnumerable list:
					w.WriteStartArray();
					foreach (object i in list) Write(w, i);
					w.WriteEndArray();
					break;
				case float or double or decimal: w.WriteNumberValue(System.Convert.ToDouble(o, CultureInfo.InvariantCulture)); break;
				case sbyte or byte or short or ushort or int or uint or long or ulong: w.WriteNumberValue(System.Convert.ToInt64(o, CultureInfo.InvariantCulture)); break;
				default: w.WriteStringValue(o.ToString()); break;
			}
		}
	}
}

namespace Facebook.MiniJSON
{
	public static class Json
	{
		/// <summary>
		/// This copy has only Deserialize, while the SDK's Facebook.MiniJSON.Json also offers
		/// Serialize.
		/// </summary>
		public static object Deserialize(string json) { return global::MiniJSON.Json.Deserialize(json); }
	}
}
