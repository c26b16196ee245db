// Part of a plain stand-in for the Unity engine's API, written for this build: the base object with Unity's
// "destroyed equals null" rule, Instantiate, Destroy, DontDestroyOnLoad and FindObjectOfType(s).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Only two of Unity's HideFlags members exist here, and HideAndDontSave is 13, whereas Unity's
	/// enum has more flags and gives HideAndDontSave the value 61; the hideFlags property in this
	/// stub only stores the value it is given.
	/// </summary>
	public enum HideFlags { None = 0, HideAndDontSave = 13 }

	public class Object
	{
		static int s_NextId = 1;
		internal bool m_Destroyed;
		readonly int m_Id = s_NextId++;
		string m_Name = "";

		public virtual string name { get { return m_Name; } set { m_Name = value ?? ""; } }
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() { return m_Id; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return other is Object o ? this == o : (other == null && IsNull(this)); }
		public override int GetHashCode() { return m_Id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			if (t > 0f) Host.DestroyLater(obj, Time.time + t);
			else Host.QueueDestroy(obj);
		}
		public static void DestroyObject(Object obj) { Destroy(obj); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Host.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.m_DontDestroy = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, position, rotation); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Host.AllObjectsOfType(type, false)) return o;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>(Host.AllObjectsOfType(type, false));
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in Host.AllObjectsOfType(typeof(T), false)) list.Add((T)o);
			return list.ToArray();
		}
	}

	/// <summary>Instantiate: a deep copy of a GameObject's hierarchy and its components' serialized fields,
	/// references inside the copied hierarchy pointing at their copies, as Unity does.</summary>
	static class Cloner
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject sourceGo = original as GameObject ?? (original as Component)?.gameObject;
			if (sourceGo == null)
			{
				Object copy = (Object)CopyPlain(original, new Dictionary<object, object>());
				copy.name = original.name + "(Clone)";
				if (copy is ScriptableObject so) Host.SendAwakeAndEnable(so);
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneHierarchy(sourceGo, null, map);
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component src && !(src is Transform)) CopyFields(src, pair.Value, map);
			clone.name = sourceGo.name + "(Clone)";
			Transform t = clone.transform;
			t.m_LocalPosition = sourceGo.transform.m_LocalPosition;
			t.m_LocalRotation = sourceGo.transform.m_LocalRotation;
			t.m_LocalScale = sourceGo.transform.m_LocalScale;
			if (position.HasValue) t.position = position.Value;
			if (rotation.HasValue) t.rotation = rotation.Value;
			Host.Register(clone);
			if (clone.activeInHierarchy) Host.Activate(clone);
			return original is Component c ? (Object)map[c] : clone;
		}

		static GameObject CloneHierarchy(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name, true);
			go.tag = src.tag; go.layer = src.layer; go.m_ActiveSelf = src.m_ActiveSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent != null) { go.transform.m_Parent = parent; parent.m_Children.Add(go.transform); }
			Transform t = go.transform, st = src.transform;
			t.m_LocalPosition = st.m_LocalPosition; t.m_LocalRotation = st.m_LocalRotation; t.m_LocalScale = st.m_LocalScale;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform) continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.m_GameObject = go;
				if (nc is Behaviour nb) nb.m_Enabled = ((Behaviour)c).m_Enabled;
				go.m_Components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in st.m_Children) CloneHierarchy(child.gameObject, t, map);
			return go;
		}

		/// <summary>Unity's serializer never leaves a serialized field of a [Serializable] class, an array or a
		/// List null on a component or asset: new ones get empty values.</summary>
		internal static void InitSerialized(object o)
		{
			foreach (FieldInfo f in Fields(o.GetType(), typeof(Behaviour)))
			{
				if (!Serialized(f) || f.GetValue(o) != null) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(o, "");
				else if (t.IsArray && t.GetArrayRank() == 1) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(t));
				else if (t.IsClass && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
					&& !t.IsAbstract && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
					f.SetValue(o, Activator.CreateInstance(t, true));
			}
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField));
		}

		internal static IEnumerable<FieldInfo> Fields(Type type, Type stop)
		{
			for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(src.GetType(), typeof(Behaviour)))
				if (Serialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map));
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (v is Object uo) return map.TryGetValue(uo, out object mapped) ? mapped : uo;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType && !HasReferences(t)) return v;
			if (t.IsArray)
			{
				Array a = (Array)v;
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v) list.Add(CopyValue(item, map));
				return list;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate)) return CopyPlain(v, map);
			// Unity does not serialize a field whose type it cannot serialize, such as a
			// Dictionary or a class without [Serializable], so its Instantiate leaves that field
			// on the clone as the clone's constructor set it; this stub instead hands the clone
			// the original's same instance for any such reference type.
			return v;
		}

		static bool HasReferences(Type t)
		{
			foreach (FieldInfo f in Fields(t, null)) if (!f.FieldType.IsPrimitive && !f.FieldType.IsEnum) return true;
			return false;
		}

		static object CopyPlain(object v, Dictionary<object, object> map)
		{
			Type t = v.GetType();
			object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			bool unityObject = v is Object;
			foreach (FieldInfo f in Fields(t, typeof(Object)))
			{
				if (f.IsStatic || f.IsInitOnly) continue;
				// For a plain [Serializable] class this stub copies every instance field that is
				// not readonly, private ones included; Unity copies only the public and
				// [SerializeField] fields of such a class, so in Unity its other fields keep the
				// values its constructor gave.
				if (unityObject && !Serialized(f)) continue;
				f.SetValue(copy, CopyValue(f.GetValue(v), map));
			}
			return copy;
		}
	}
}
