using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One challenge, achievement or objective built by ChallengeFactory from a catalogue ChallengeItem: it counts
/// the gameplay events it accepts down from SuccessesRequired and calls OnPartialComplete/OnComplete.
/// </summary>
public class Challenge
{
	public enum CompleteStatus
	{
		None,
		Partial,
		Complete,
		Failed,
	}

	public delegate void ChallengeDelegate(Challenge challenge);

	public ChallengeDelegate OnComplete;
	public ChallengeDelegate OnPartialComplete;

	public ChallengeType type;
	public CustomisationMgr.ChallengeReward reward;
	public bool ForcesLevelEnd;

	// Events that count, events that reset the count, and the victim tags / attack names that must (or must
	// not) go with a counted event; empty lists accept anything.
	public List<GameplayEvent.Type> AcceptTypes = new List<GameplayEvent.Type>();
	public List<GameplayEvent.Type> NegateTypes = new List<GameplayEvent.Type>();
	public List<string> SpecificTags = new List<string>();
	public List<string> AllowedAttacks = new List<string>();
	public List<string> NegateAttacks = new List<string>();
	public List<Combo> AllowedCombos = new List<Combo>();

	public Challenge(string reference, string swriveID, string descriptionKey, CustomisationMgr.ChallengeReward reward, int successesRequired, int timeLimit, ChallengeType type)
	{
		Reference = reference;
		SwriveID = swriveID;
		DescriptionLocalisationKey = descriptionKey;
		this.reward = reward;
		SuccessesRequired = successesRequired;
		SuccessesLeft = successesRequired;
		TimeLimit = timeLimit;
		this.type = type;
	}

	public string Reference { get; private set; }
	public string SwriveID { get; private set; }
	public string DescriptionLocalisationKey { get; private set; }
	public int SuccessesRequired { get; private set; }
	public int SuccessesLeft { get; private set; }
	public int TimeLimit { get; private set; }
	public float TimeTaken { get; private set; }
	public bool Claimed { get; set; }
	public bool Loaded { get; set; }

	public bool Completed
	{
		get { return SuccessesLeft <= 0; }
	}

	public string Description
	{
		get { return Localization.instance.Get(DescriptionLocalisationKey); }
	}

	public void SetSuccessesLeft(int successesLeft)
	{
		SuccessesLeft = successesLeft;
	}

	public void SetTimeTaken(float timeTaken)
	{
		TimeTaken = timeTaken;
	}

	public void HardReset()
	{
		SuccessesLeft = SuccessesRequired;
		TimeTaken = 0;
		Claimed = false;
		Loaded = false;
	}

	/// <summary>
	/// A negating event starts the count again (Failed); an accepted event that matches the tags and attacks
	/// counts one success, unless a time trial's time is already up.
	/// </summary>
	public CompleteStatus RecieveEvent(GameplayEvent cEvent)
	{
		if (Completed)
			return CompleteStatus.Complete;
		if (NegateTypes.Contains(cEvent.type))
		{
			SuccessesLeft = SuccessesRequired;
			return CompleteStatus.Failed;
		}
		if (!AcceptTypes.Contains(cEvent.type) || !Matches(cEvent))
			return CompleteStatus.None;
		if (type == ChallengeType.TimeTrial && TimeLimit > 0 && TimeTaken > TimeLimit)
			return CompleteStatus.Failed;

		SuccessesLeft--;
		if (Completed)
		{
			if (OnComplete != null)
				OnComplete(this);
			return CompleteStatus.Complete;
		}
		if (OnPartialComplete != null)
			OnPartialComplete(this);
		return CompleteStatus.Partial;
	}

	bool Matches(GameplayEvent cEvent)
	{
		List<string> tags = new List<string>();
		string attack = null;
		CombatContextInterface combat = cEvent.additionalInfo as CombatContextInterface;
		if (combat != null)
		{
			CharacterTagsComponent victimTags = combat.Victim != null ? combat.Victim.GetComponent<CharacterTagsComponent>() : null;
			if (victimTags != null)
				victimTags.Tags.ForEach(t => { if (t != null) tags.Add(t.name); });
			if (combat.Attack != null && combat.Attack.AttackParameters != null)
				attack = combat.Attack.AttackParameters.name;
		}
		else if (cEvent.additionalInfo != null)
		{
			tags.Add(cEvent.additionalInfo.ToString());
		}

		if (SpecificTags.Count > 0 && !SpecificTags.Exists(tags.Contains))
			return false;
		if (AllowedAttacks.Count > 0 && !AllowedAttacks.Contains(attack))
			return false;
		if (AllowedCombos.Count > 0 && !AllowedCombos.Contains(cEvent.additionalInfo as Combo))
			return false;
		return !NegateAttacks.Contains(attack);
	}
}
