/*
 * Load finds the table as a TextAsset and parses it with comments and trailing commas allowed. It
 * rebuilds the character list only when "characters" is present. It then wraps the event rows in
 * the manager's BeginRepopulation and EndRepopulation calls, even when "events" is absent. The
 * helpers S, D, N and B each read one field and fall back when it is missing or of another JSON
 * kind.
 */
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Fills IGMManager from the message table (Resources "InGameMessaging/Events", a JSON object): "characters" holds the
/// speakers (InGameCharacter fields), "events" the rows handed to AddIGMEvent by its parameter names. Call it before
/// the manager's Start, which builds the live events from the rows.
/// </summary>
public static class IGMEventLoader
{
	public const string EventsPath = "InGameMessaging/Events";

	public static bool Load(IGMManager mgr)
	{
		TextAsset text = Resources.Load(EventsPath, typeof(TextAsset)) as TextAsset;
		// Returns false before touching the manager, so its characters and events stay as they
		// were.
		if (text == null)
		{
			NTExtensions.LogErrorTime("No in-game message table at Resources/" + EventsPath);
			return false;
		}
		using (JsonDocument doc = JsonDocument.Parse(text.text, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
		{
			JsonElement root = doc.RootElement, rows;
			if (root.TryGetProperty("characters", out rows))
			{
				mgr.allInGameCharacters.Clear();
				foreach (JsonElement c in rows.EnumerateArray())
				{
					IGMManager.InGameCharacter ch = new IGMManager.InGameCharacter();
					// Each fallback is the new character's own field value, so a missing key keeps
					// the InGameCharacter default.
					ch.uniqueName = S(c, "uniqueName", ch.uniqueName);
					ch.displayNameLocKey = S(c, "displayNameLocKey", ch.displayNameLocKey);
					ch.portraitName = S(c, "portraitName", ch.portraitName);
					ch.okButtonText = S(c, "okButtonText", ch.okButtonText);
					ch.yesButtonText = S(c, "yesButtonText", ch.yesButtonText);
					ch.noButtonText = S(c, "noButtonText", ch.noButtonText);
					mgr.allInGameCharacters.Add(ch);
				}
			}
			mgr.BeginRepopulation();
			if (root.TryGetProperty("events", out rows))
			{
				foreach (JsonElement r in rows.EnumerateArray())
				{
					mgr.AddIGMEvent(S(r, "swrveID", ""), S(r, "conditionName", ""), N(r, "priority"), N(r, "frequency"), N(r, "downtime"), B(r, "canFireMultiple"),
						S(r, "triggerPoint", ""), S(r, "actionName", ""), S(r, "characterID", ""), S(r, "copyText", ""), S(r, "itemReference", ""),
						S(r, "guiMenu", ""), (float)D(r, "goldDiscount"), (float)D(r, "coinDiscount"), B(r, "yesNoButtons"));
				}
			}
			mgr.EndRepopulation();
		}
		return true;
	}

	static string S(JsonElement e, string name, string fallback)
	{
		JsonElement v;
		return e.TryGetProperty(name, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : fallback;
	}

	static double D(JsonElement e, string name)
	{
		JsonElement v;
		return e.TryGetProperty(name, out v) && v.ValueKind == JsonValueKind.Number ? v.GetDouble() : 0;
	}

	/// <summary>
	/// The cast truncates toward zero: 2.9 becomes 2 and -1.5 becomes -1.
	/// </summary>
	static int N(JsonElement e, string name) { return (int)D(e, name); }

	static bool B(JsonElement e, string name)
	{
		JsonElement v;
		// Only a JSON true counts; the string "true" or the number 1 give false.
		return e.TryGetProperty(name, out v) && v.ValueKind == JsonValueKind.True;
	}
}
