// Part of a plain stand-in for the Unity engine's API, written for this build: Resources. Load reads the data
// files that ship with the main code, from the folder that the environment variable UNITY_RESOURCES_DIR names,
// else the "Resources" folder beside the program (AppContext.BaseDirectory):
//   <path>.json holding {"type": "ClassName", "fields": {...}}: an asset of that class (a ScriptableObject, or
//       another UnityEngine.Object such as a placeholder AudioClip), its public and [SerializeField] fields set
//       from "fields" (numbers, strings, bools, enums by name or number, arrays and List<> of those and of
//       [Serializable] classes, nested objects; a string for a field that holds a UnityEngine.Object is the
//       Resources path of that object), named after the file, then Awake/OnEnable as Unity does on load;
//       a .json without "type" is a TextAsset;
//   <path>.txt or <path>.bytes: a TextAsset;
//   no file: null.
// Loaded objects are kept per file (loaded again once destroyed, or after Host.Reset forgot the asset).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>(StringComparer.Ordinal);
		static readonly string[] s_Extensions = { ".json", ".txt", ".bytes" };

		static string Folder
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("UNITY_RESOURCES_DIR");
				return string.IsNullOrEmpty(dir) ? Path.Combine(AppContext.BaseDirectory, "Resources") : dir;
			}
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty(path)) return null;
			Type type = systemTypeInstance ?? typeof(Object);
			foreach (string ext in s_Extensions)
			{
				string file = FindFile(Folder, path.Replace('\\', '/').Trim('/') + ext);
				if (file == null) continue;
				Object o = LoadFile(file);
				if (o != null && type.IsInstanceOfType(o)) return o;
			}
			return null;
		}
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		/// <summary>Every live object of the type, active or not, the ScriptableObjects and the loaded assets.</summary>
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			List<Object> list = new List<Object>(Host.AllObjectsOfType(type, true));
			foreach (Object o in s_Cache.Values)
				if (o != null && type.IsInstanceOfType(o) && !list.Any(x => ReferenceEquals(x, o))) list.Add(o);
			return list.ToArray();
		}

		/// <summary>
		/// Unity frees assets that nothing references, but this unloads nothing: s_Cache keeps
		/// every loaded asset, and the operation returned is already done.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

		// ---- files ----

		/// <summary>The file at the relative path, each part matched exactly or else ignoring case.</summary>
		static string FindFile(string root, string relative)
		{
			string exact = Path.Combine(root, relative);
			if (File.Exists(exact)) return exact;
			string current = root;
			string[] parts = relative.Split('/');
			for (int i = 0; i < parts.Length; i++)
			{
				if (!Directory.Exists(current)) return null;
				bool last = i == parts.Length - 1;
				string next = null;
				foreach (string entry in last ? Directory.EnumerateFiles(current) : Directory.EnumerateDirectories(current))
					if (string.Equals(Path.GetFileName(entry), parts[i], StringComparison.OrdinalIgnoreCase)) { next = entry; break; }
				if (next == null) return null;
				current = next;
			}
			return current;
		}

		static bool StillLoaded(Object o)
		{
			if (o == null) return false;
			if (!(o is ScriptableObject)) return true;
			foreach (Object known in Host.AllObjectsOfType(o.GetType(), true)) if (ReferenceEquals(known, o)) return true;
			return false;
		}

		static Object LoadFile(string file)
		{
			string key = Path.GetFullPath(file);
			if (s_Cache.TryGetValue(key, out Object cached) && StillLoaded(cached)) return cached;
			s_Cache.Remove(key);
			Object o;
			try { o = Read(file); }
			catch (Exception e) { Debug.LogError("Resources.Load: can't read " + file + ": " + e.Message); o = null; }
			if (o != null) s_Cache[key] = o;
			return o;
		}

		static Object Read(string file)
		{
			string name = Path.GetFileNameWithoutExtension(file);
			string ext = Path.GetExtension(file).ToLowerInvariant();
			byte[] bytes = File.ReadAllBytes(file);
			if (ext == ".json")
			{
				string json = Encoding.UTF8.GetString(bytes);
				JsonDocumentOptions opts = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
				using (JsonDocument doc = JsonDocument.Parse(json, opts))
				{
					JsonElement root = doc.RootElement;
					if (root.ValueKind == JsonValueKind.Object && root.TryGetProperty("type", out JsonElement typeName) && typeName.ValueKind == JsonValueKind.String)
						return MakeAsset(file, name, typeName.GetString(), root.TryGetProperty("fields", out JsonElement f) ? f : default(JsonElement));
				}
			}
			return MakeTextAsset(name, bytes);
		}

		static Object MakeTextAsset(string name, byte[] bytes)
		{
			TextAsset t = new TextAsset();
			t.name = name;
			t.bytes = bytes;
			t.text = StripBom(Encoding.UTF8.GetString(bytes));
			return t;
		}

		static string StripBom(string s) { return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s; }

		static Object MakeAsset(string file, string name, string typeName, JsonElement fields)
		{
			Type type;
			try { type = Host.FindType(typeName); }
			catch (ArgumentException) { Debug.LogError("Resources.Load: " + file + " names no known type: " + typeName); return null; }
			if (!typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject) || type.IsAbstract)
			{
				Debug.LogError("Resources.Load: " + file + ": " + typeName + " is not an asset type this stand-in can make");
				return null;
			}
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			if (fields.ValueKind == JsonValueKind.Object) Populate(o, fields, file);
			else if (fields.ValueKind != JsonValueKind.Undefined && fields.ValueKind != JsonValueKind.Null)
				Debug.LogWarning("Resources.Load: " + file + ": \"fields\" is not an object");
			if (o is ScriptableObject so) Host.SendAwakeAndEnable(so);
			return o;
		}

		// ---- fields from JSON ----

		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		static void Populate(object target, JsonElement fields, string where)
		{
			Type type = target.GetType();
			List<FieldInfo> all = Fields(type).ToList();
			foreach (JsonProperty p in fields.EnumerateObject())
			{
				FieldInfo f = all.FirstOrDefault(x => x.Name == p.Name && Serialized(x)) ?? all.FirstOrDefault(x => string.Equals(x.Name, p.Name, StringComparison.OrdinalIgnoreCase) && Serialized(x));
				PropertyInfo prop = null;
				if (f == null)
				{
					prop = type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public);
					if (prop != null && (!prop.CanWrite || prop.GetIndexParameters().Length > 0 || prop.DeclaringType == typeof(Object))) prop = null;
				}
				if (f == null && prop == null)
				{
					Debug.LogWarning("Resources.Load: " + where + ": " + type.Name + " has no serialized field " + p.Name);
					continue;
				}
				string at = where + ": " + type.Name + "." + p.Name;
				try
				{
					object value = Convert(p.Value, f != null ? f.FieldType : prop.PropertyType, at);
					if (f != null) f.SetValue(target, value); else prop.SetValue(target, value);
				}
				catch (Exception e)
				{
					if (e is TargetInvocationException tie && tie.InnerException != null) e = tie.InnerException;
					Debug.LogWarning("Resources.Load: " + at + ": " + e.Message);
				}
			}
		}

		static object Convert(JsonElement e, Type target, string where)
		{
			if (e.ValueKind == JsonValueKind.Null)
				return target.IsValueType ? Activator.CreateInstance(target) : null;
			Type nullable = Nullable.GetUnderlyingType(target);
			if (nullable != null) target = nullable;

			if (target == typeof(string))
				return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			if (target.IsEnum)
			{
				if (e.ValueKind == JsonValueKind.Number) return Enum.ToObject(target, e.GetInt64());
				return Enum.Parse(target, e.GetString(), true);
			}
			if (target == typeof(bool))
			{
				if (e.ValueKind == JsonValueKind.True) return true;
				if (e.ValueKind == JsonValueKind.False) return false;
				if (e.ValueKind == JsonValueKind.Number) return e.GetDouble() != 0;
				return bool.Parse(e.GetString());
			}
			if (target == typeof(char))
			{
				if (e.ValueKind == JsonValueKind.Number) return (char)e.GetInt32();
				string s = e.GetString();
				return s.Length > 0 ? s[0] : '\0';
			}
			if (target.IsPrimitive || target == typeof(decimal))
			{
				if (e.ValueKind == JsonValueKind.String) return System.Convert.ChangeType(e.GetString(), target, CultureInfo.InvariantCulture);
				if (e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False)
					return System.Convert.ChangeType(e.ValueKind == JsonValueKind.True ? 1 : 0, target, CultureInfo.InvariantCulture);
				if (target == typeof(ulong)) return e.GetUInt64();
				if (e.TryGetInt64(out long l)) return System.Convert.ChangeType(l, target, CultureInfo.InvariantCulture);
				if (target == typeof(decimal)) return e.GetDecimal();
				double d = e.GetDouble();
				if (target == typeof(float) || target == typeof(double)) return System.Convert.ChangeType(d, target, CultureInfo.InvariantCulture);
				return System.Convert.ChangeType(Math.Truncate(d), target, CultureInfo.InvariantCulture);
			}
			if (typeof(Object).IsAssignableFrom(target))
			{
				if (e.ValueKind == JsonValueKind.String)
				{
					Object o = Resources.Load(e.GetString(), target);
					if (o == null) Debug.LogWarning("Resources.Load: " + where + ": no " + target.Name + " at Resources path " + e.GetString());
					return o;
				}
				throw new FormatException("a " + target.Name + " is given by its Resources path (a string)");
			}
			if (target.IsArray)
			{
				List<JsonElement> items = Items(e);
				Type elem = target.GetElementType();
				Array a = Array.CreateInstance(elem, items.Count);
				for (int i = 0; i < items.Count; i++) a.SetValue(Convert(items[i], elem, where + "[" + i + "]"), i);
				return a;
			}
			if (target.IsGenericType && target.GetGenericTypeDefinition() == typeof(List<>))
			{
				List<JsonElement> items = Items(e);
				Type elem = target.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(target);
				for (int i = 0; i < items.Count; i++) list.Add(Convert(items[i], elem, where + "[" + i + "]"));
				return list;
			}
			if (e.ValueKind == JsonValueKind.Object && (target.IsValueType || target.IsClass) && target != typeof(object) && !typeof(Delegate).IsAssignableFrom(target))
			{
				object instance = target.IsValueType || target.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(target, true)
					: System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(target);
				Populate(instance, e, where);
				return instance;
			}
			throw new FormatException("can't set a " + target.Name + " from JSON " + e.ValueKind);
		}

		static List<JsonElement> Items(JsonElement e)
		{
			if (e.ValueKind != JsonValueKind.Array) throw new FormatException("an array is expected");
			return e.EnumerateArray().ToList();
		}
	}
}
