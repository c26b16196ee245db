using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's current challenges: NumActive challenges taken in order from the catalogue's
/// unclaimed ones, fed the gameplay events during a level, claimed once complete and then swapped
/// for the next ones. Claimed references are kept in PlayerPrefs.
/// </summary>
public class ChallengeMgr : SingletonBehaviour<ChallengeMgr>
{
	public delegate void ChallengeSwapDelegate(Challenge newChallenge, string oldReference);

	public int NumActive = 3;
	public Challenge.ChallengeDelegate OnComplete;
	public Challenge.ChallengeDelegate OnPartialComplete;
	public Challenge.ChallengeDelegate OnFail;
	public Challenge.ChallengeDelegate OnMiss;
	public ChallengeSwapDelegate OnChallengeSwap;
	public bool ifsuccessDownLoad;

	const string ClaimedKey = "ChallengesClaimed";
	private List<Challenge> active;

	protected override void Awake()
	{
		base.Awake();
		DontDestroyOnLoad(gameObject);
	}

	List<Challenge> Active
	{
		get
		{
			if (active == null)
			{
				active = new List<Challenge>();
				RefreshChallengeSet();
			}
			return active;
		}
	}

	List<string> Claimed()
	{
		return new List<string>(PlayerPrefs.GetString(ClaimedKey, string.Empty).Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries));
	}

	Challenge NextChallenge()
	{
		CustomisationMgr catalogue = CustomisationMgr.GetFromCustomisationCentral();
		if (catalogue == null)
		{
			return null;
		}
		List<string> claimed = Claimed();
		foreach (CustomisationMgr.ChallengeItem item in catalogue.allChallengeItems)
		{
			if (!claimed.Contains(item.Reference) && !active.Exists(c => c.Reference == item.Reference))
			{
				Challenge challenge = ScriptableObject.CreateInstance<ChallengeFactory>().CreateChallenge(item);
				challenge.OnComplete = c => { if (OnComplete != null) OnComplete(c); };
				challenge.OnPartialComplete = c => { if (OnPartialComplete != null) OnPartialComplete(c); };
				return challenge;
			}
		}
		return null;
	}

	/// <summary>Swaps claimed challenges for the next ones and fills empty slots.</summary>
	public void RefreshChallengeSet()
	{
		List<Challenge> set = Active;
		for (int i = set.Count - 1; i >= 0; i--)
		{
			if (set[i].Claimed)
			{
				string oldReference = set[i].Reference;
				set.RemoveAt(i);
				Challenge next = NextChallenge();
				if (next != null)
				{
					set.Insert(i, next);
				}
				// With the catalogue run out the claimed one goes with no successor (next is null).
				if (OnChallengeSwap != null)
				{
					OnChallengeSwap(next, oldReference);
				}
			}
		}
		while (set.Count < NumActive)
		{
			Challenge next = NextChallenge();
			if (next == null)
			{
				break;
			}
			set.Add(next);
		}
	}

	/// <summary>Drops the whole set for the next challenges.</summary>
	public void ReplaceChallengeSet()
	{
		List<Challenge> old = new List<Challenge>(Active);
		active.Clear();
		RefreshChallengeSet();
		active.RemoveAll(c => old.Exists(o => o.Reference == c.Reference));
		RefreshChallengeSet();
	}

	/// <summary>A level starts: the challenges follow its gameplay events.</summary>
	public void RequestChallengeMode()
	{
		SingletonBehaviour<EventDistributor>.Instance.RegisterDelegate(OnGameplayEvent);
		foreach (Challenge challenge in Active)
		{
			if (challenge.type == ChallengeType.TimeTrial && !challenge.Completed)
			{
				challenge.HardReset();
			}
		}
	}

	void OnGameplayEvent(GameplayEvent e)
	{
		foreach (Challenge challenge in Active.ToArray())
		{
			if (!challenge.Completed && challenge.RecieveEvent(e) == Challenge.CompleteStatus.Failed && OnFail != null)
			{
				OnFail(challenge);
			}
		}
	}

	public bool IsActiveChallenge(Challenge challenge) { return Active.Contains(challenge); }

	public Challenge GetChallengeByIndex(int index)
	{
		return index >= 0 && index < Active.Count ? Active[index] : null;
	}

	public int GetCompletedChallenges()
	{
		return Active.FindAll(c => c.Completed && !c.Claimed).Count;
	}

	public bool ClaimChallenge(Challenge challenge)
	{
		if (challenge == null || !challenge.Completed || challenge.Claimed)
		{
			return false;
		}
		challenge.Claimed = true;
		List<string> claimed = Claimed();
		claimed.Add(challenge.Reference);
		PlayerPrefs.SetString(ClaimedKey, string.Join(";", claimed.ToArray()));
		PlayerPrefs.Save();
		return true;
	}
}
