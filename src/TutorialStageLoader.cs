using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Fills TutorialManager.tutorialStages from the stage table (Resources "Tutorial/Stages", a JSON object): "stages" holds
/// the stages in their save order ("name" is the stage's save name, the rest TutorialStage fields by name), each with its
/// "successEvents" (TutorialSuccessEvent fields). Call it before the manager's Awake, which reads the saved progress onto
/// the stages by index.
/// </summary>
public static class TutorialStageLoader
{
	public const string StagesPath = "Tutorial/Stages";

	public static bool Load(TutorialManager mgr)
	{
		TextAsset text = Resources.Load(StagesPath, typeof(TextAsset)) as TextAsset;
		if (text == null)
		{
			NTExtensions.LogErrorTime("No tutorial stage table at Resources/" + StagesPath);
			return false;
		}
		using (JsonDocument doc = JsonDocument.Parse(text.text, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
		{
			JsonElement rows, list;
			if (!doc.RootElement.TryGetProperty("stages", out rows))
			{
				return false;
			}
			mgr.tutorialStages.Clear();
			foreach (JsonElement r in rows.EnumerateArray())
			{
				TutorialStage stage = ScriptableObject.CreateInstance<TutorialStage>();
				stage.Name = S(r, "name", "");
				stage.BindToLevel = S(r, "BindToLevel", "");
				stage.startEvent = E(r, "startEvent", stage.startEvent);
				stage.Timeout = (float)D(r, "Timeout", stage.Timeout);
				// A stage without clips or effects has empty lists, as Unity's serializer gives them.
				stage.TutorialAudio = new AudioClip[0];
				stage.effectsToSpawn = new List<GameObject>();
				stage.successEvents = new List<TutorialSuccessEvent>();
				foreach (JsonElement e in r.GetProperty("successEvents").EnumerateArray())
				{
					TutorialSuccessEvent success = ScriptableObject.CreateInstance<TutorialSuccessEvent>();
					success.eventType = E(e, "eventType", success.eventType);
					success.facing = E(e, "facing", success.facing);
					success.swipeTypes = new List<TutorialStage.TutorialSwipeType>();
					if (e.TryGetProperty("swipeTypes", out list))
					{
						foreach (JsonElement t in list.EnumerateArray())
						{
							success.swipeTypes.Add((TutorialStage.TutorialSwipeType)Enum.Parse(typeof(TutorialStage.TutorialSwipeType), t.GetString()));
						}
					}
					stage.successEvents.Add(success);
				}
				mgr.tutorialStages.Add(stage);
			}
		}
		return true;
	}

	static string S(JsonElement e, string name, string fallback)
	{
		JsonElement v;
		return e.TryGetProperty(name, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : fallback;
	}

	static double D(JsonElement e, string name, double fallback)
	{
		JsonElement v;
		return e.TryGetProperty(name, out v) && v.ValueKind == JsonValueKind.Number ? v.GetDouble() : fallback;
	}

	static T E<T>(JsonElement e, string name, T fallback) where T : struct
	{
		JsonElement v;
		return e.TryGetProperty(name, out v) && v.ValueKind == JsonValueKind.String ? (T)Enum.Parse(typeof(T), v.GetString()) : fallback;
	}
}
