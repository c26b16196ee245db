using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Fills CustomisationMgr from the catalogue data file (Resources "Customisation/Catalogue", a JSON
/// object): each property names one of the manager's Add* methods (or, where it has none, one of its
/// public lists, made empty first where the manager leaves one null, as Unity's serializer would) and holds its rows, in the order they are to be added; a row's fields are the
/// method's parameter names or the list element's fields (missing ones take empty or zero values). A consumable row may give its "slot" alone: the effect and weapon come from it.
/// Afterwards the max weapon stats are generated and the dojo items finalised, as the Add* API asks.
/// Call it before the manager wakes (on an inactive object), as Unity would have the data serialized.
/// </summary>
public static class CustomisationLoader
{
	public const string CataloguePath = "Customisation/Catalogue";

	public static bool Load(CustomisationMgr mgr)
	{
		TextAsset text = Resources.Load(CataloguePath, typeof(TextAsset)) as TextAsset;
		if (text == null)
		{
			NTExtensions.LogErrorTime("No customisation catalogue at Resources/" + CataloguePath);
			return false;
		}
		Load(mgr, text.text);
		return true;
	}

	public static void Load(CustomisationMgr mgr, string json)
	{
		using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
		{
			foreach (JsonProperty table in doc.RootElement.EnumerateObject())
			{
				MethodInfo method = typeof(CustomisationMgr).GetMethod(table.Name, BindingFlags.Instance | BindingFlags.Public);
				FieldInfo list = typeof(CustomisationMgr).GetField(table.Name, BindingFlags.Instance | BindingFlags.Public);
				if (method == null && list == null)
				{
					NTExtensions.LogErrorTime("The customisation catalogue names no CustomisationMgr method " + table.Name);
					continue;
				}
				foreach (JsonElement row in table.Value.EnumerateArray())
				{
					if (method != null) method.Invoke(mgr, Arguments(method, row));
					else
					{
						if (list.GetValue(mgr) == null) list.SetValue(mgr, Activator.CreateInstance(list.FieldType));
						((IList)list.GetValue(mgr)).Add(Convert(row, list.FieldType.GetGenericArguments()[0]));
					}
				}
			}
		}
		mgr.GenerateMaxWeaponStats();
		mgr.FinaliseDojoItems();
	}

	static object[] Arguments(MethodInfo method, JsonElement row)
	{
		ParameterInfo[] parameters = method.GetParameters();
		object[] args = new object[parameters.Length];
		string weaponFromSlot = null;
		for (int i = 0; i < parameters.Length; i++)
		{
			ParameterInfo p = parameters[i];
			JsonElement value;
			if (row.TryGetProperty(p.Name, out value))
			{
				args[i] = Convert(value, p.ParameterType);
			}
			else if (p.ParameterType == typeof(CustomisationMgr.ConsumedEffect) && row.TryGetProperty("slot", out value))
			{
				args[i] = CustomisationMgr.ConsumableGroup.GetEffectFromSlot(value.GetString(), out weaponFromSlot);
			}
			else if (p.ParameterType == typeof(string))
			{
				args[i] = p.Name == "weaponName" && weaponFromSlot != null ? weaponFromSlot : string.Empty;
			}
			else
			{
				args[i] = p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null;
			}
		}
		return args;
	}

	static object Convert(JsonElement e, Type type)
	{
		if (e.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
		if (type == typeof(string)) return e.GetString();
		if (type == typeof(bool)) return e.GetBoolean();
		if (type.IsEnum) return Enum.Parse(type, e.GetString(), true);
		if (type.IsPrimitive) return System.Convert.ChangeType(e.GetDouble(), type, System.Globalization.CultureInfo.InvariantCulture);
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			return Activator.CreateInstance(type, Convert(e, type.GetGenericArguments()[0].MakeArrayType()));
		if (type.IsArray)
		{
			Type element = type.GetElementType();
			Array array = Array.CreateInstance(element, e.GetArrayLength());
			int i = 0;
			foreach (JsonElement item in e.EnumerateArray()) array.SetValue(Convert(item, element), i++);
			return array;
		}
		object o = type.IsValueType ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type);
		foreach (JsonProperty field in e.EnumerateObject())
		{
			FieldInfo f = type.GetField(field.Name, BindingFlags.Instance | BindingFlags.Public);
			if (f != null) f.SetValue(o, Convert(field.Value, f.FieldType));
		}
		return o;
	}
}
