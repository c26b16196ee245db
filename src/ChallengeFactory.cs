/*
 * Turns one catalogue ChallengeItem into a Challenge. The type is chosen first, the constructor
 * then takes the item's identity fields and the definition's counts, and each list string in the
 * definition is split and, for events and combos, parsed into the challenge's filter lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds a Challenge from a catalogue ChallengeItem. The item's Category names its ChallengeType when it is
/// one; otherwise a time limit makes it a TimeTrial. Lists in the definition are comma or semicolon separated.
/// </summary>
public class ChallengeFactory : ScriptableObject
{
	public Challenge CreateChallenge(CustomisationMgr.ChallengeItem item)
	{
		CustomisationMgr.ChallengeDefinition def = item.definition;
		ChallengeType type;
		// Enum.TryParse also accepts numeric text that names no member, so IsDefined is checked
		// too. For example, "timetrial" parses case-insensitively to TimeTrial, while an empty or
		// unknown Category with timeLimit 30 gives TimeTrial and with 0 gives Standard.
		if (string.IsNullOrEmpty(item.Category) || !Enum.TryParse(item.Category, true, out type) || !Enum.IsDefined(typeof(ChallengeType), type))
			type = def.timeLimit > 0 ? ChallengeType.TimeTrial : ChallengeType.Standard;

		Challenge challenge = new Challenge(item.Reference, item.swriveID, item.DescriptionLocalisationKey, item.reward, def.successesRequired, def.timeLimit, type);
		challenge.AcceptTypes.AddRange(ParseEvents(def.acceptTypes, item.Reference));
		challenge.NegateTypes.AddRange(ParseEvents(def.negateTypes, item.Reference));
		challenge.SpecificTags.AddRange(Split(def.specificTags));
		challenge.AllowedAttacks.AddRange(Split(def.acceptAttacks));
		challenge.NegateAttacks.AddRange(Split(def.negateAttacks));
		// Combo entries are integer IDs resolved through the InputRecognitionManager instance.
		foreach (string id in Split(def.acceptCombos))
			challenge.AllowedCombos.Add(SingletonBehaviour<InputRecognitionManager>.Instance.GetComboByID(int.Parse(id)));
		return challenge;
	}

	static string[] Split(string list)
	{
		// A null list gives no entries. For example, " a, ;b " splits to "a", " ", "b"; trimming
		// and FindAll then leave "a" and "b".
		string[] parts = (list ?? string.Empty).Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < parts.Length; i++)
			parts[i] = parts[i].Trim();
		return Array.FindAll(parts, p => p.Length > 0);
	}

	static List<GameplayEvent.Type> ParseEvents(string list, string reference)
	{
		List<GameplayEvent.Type> types = new List<GameplayEvent.Type>();
		foreach (string name in Split(list))
		{
			GameplayEvent.Type t;
			// An unknown name is logged and skipped, so the challenge is still built with the
			// other types.
			if (Enum.TryParse(name, true, out t) && Enum.IsDefined(typeof(GameplayEvent.Type), t))
				types.Add(t);
			else
				Debug.LogError("Challenge " + reference + " names an unknown event type: " + name);
		}
		return types;
	}
}
