/*
 * Keeps the challenge screen's claim buttons and progress bars in step with ChallengeMgr, and
 * carries out the claims those buttons request. On enable, and on each swap or completion event
 * from the manager, ShowChallenges hands slot i's challenge to button i and bar i. A claim goes
 * through RequestClaimChallenge, which checks the challenge and asks the manager to claim it. If
 * the manager accepts, a coroutine credits the reward to the persistent player and then refreshes
 * the challenge set.
 */
using System.Collections;
using UnityEngine;

public class FrontendChallengeMediator : MonoBehaviour
{
	/// <summary>
	/// Set in Start; the reward methods credit coins or gold to this player.
	/// </summary>
	private CustomisationPlayer player;

	/// <summary>
	/// The screen's claim buttons and progress bars, each showing the current challenge of its index.
	/// </summary>
	public FrontendChallengeClaimButton[] claimButtons;
	/// <summary>
	/// Must be at least as long as claimButtons, since ShowChallenges indexes both arrays with the
	/// same i.
	/// </summary>
	public HUDProgressBar[] progressBars;

    private void Start()
    {
        player = CustomisationPlayer.GetPersistentInstance();
        // These subscriptions are paired with the removals in OnDestroy.
        SingletonBehaviour<ChallengeMgr>.Instance.OnChallengeSwap += OnChallengeSwap;
        SingletonBehaviour<ChallengeMgr>.Instance.OnComplete += OnChallengeComplete;
    }

	private void OnEnable()
	{
		ShowChallenges();
	}

	private void OnDestroy()
	{
		SingletonBehaviour<ChallengeMgr>.Instance.OnChallengeSwap -= OnChallengeSwap;
		SingletonBehaviour<ChallengeMgr>.Instance.OnComplete -= OnChallengeComplete;
	}

	private void OnChallengeSwap( Challenge challenge, string oldReference )
	{
		ShowChallenges();
	}

	private void OnChallengeComplete( Challenge challenge )
	{
		ShowChallenges();
	}

	private void ShowChallenges()
	{
		// The slot count follows claimButtons; for example, three buttons query indices 0, 1 and
		// 2.
		for( int i = 0; i < claimButtons.Length; i++ )
		{
			Challenge challenge = SingletonBehaviour<ChallengeMgr>.Instance.GetChallengeByIndex( i );
			claimButtons[i].SetChallenge( challenge );
			progressBars[i].SetChallenge( challenge );
		}
	}

	/// <summary>
	/// Requests that a given challenge be claimed. Returns false if the challenge is missing,
	/// already claimed, not completed or could not be claimed.
	/// </summary>
	public bool RequestClaimChallenge( Challenge challenge )
	{
		if( challenge == null )
		{
			return false;
		}

		// A null or incomplete challenge fails silently, but a repeat claim also logs an error.
		if( challenge.Claimed )
		{
			NTExtensions.LogErrorTime( "Challenge already claimed." );
			return false;
		}

		if( ! challenge.Completed )
		{
			return false;
		}

		// The reward is granted only after the manager accepts the claim, and true is returned
		// while the reward coroutine may still be running.
		if( SingletonBehaviour<ChallengeMgr>.Instance.ClaimChallenge( challenge ) )
		{
			Debug.Log("这里是成就的地方  //所有的应该都走这边的步骤"+challenge.Reference + "  challenge "+ challenge.SwriveID +"      "+challenge.DescriptionLocalisationKey);
			StartCoroutine( AwardChallenageMethod( challenge ));

			return true;
		}

		return false;
	}

	private IEnumerator AwardChallenageMethod (Challenge challenge) 
	{
		string coinOrGold = challenge.reward.type == CustomisationMgr.ChallengeReward.RewardType.Cash ? "coin" : "gold";

		if( challenge == null )
		{
			NTExtensions.LogErrorTime( "We can't award a challenge reward for a challenge that has gone null." );
			yield return null;
		}
		else
		{

			CustomisationMgr.ChallengeReward.RewardType rType = challenge.reward.type;
			int rValue = challenge.reward.rewardValue;

			// A reward of any other type adds nothing, but the set is still refreshed when the
			// player reports no network error.
			if ( rType == CustomisationMgr.ChallengeReward.RewardType.Cash ) {
				// Yielding on the started coroutine waits for the add to finish before the error
				// flag is read.
				yield return StartCoroutine( player.AddCoinEarned( rValue ));
			} else if ( rType == CustomisationMgr.ChallengeReward.RewardType.Gold ) {
				yield return StartCoroutine( player.AddGoldEarned( rValue ));
			} 

			if(!player.IFHaveErrorOnNet){
				SingletonBehaviour<ChallengeMgr>.Instance.RefreshChallengeSet();
			}
		}
	}

	/// <summary>
	/// Credits the reward at once, without the claim checks, the wait or the challenge-set refresh
	/// that the claim path performs.
	/// </summary>
	public void AwardChallengeMoney(Challenge challenge) 
	{
		if (challenge == null)
		{
			NTExtensions.LogErrorTime( "We can't award a challenge reward for a challenge that has gone null." );
			return;
		}
		
		CustomisationMgr.ChallengeReward.RewardType rType = challenge.reward.type;
		int rValue = challenge.reward.rewardValue;
		
		if ( rType == CustomisationMgr.ChallengeReward.RewardType.Cash ) {
			player.AddCoinearn( rValue );
		} else if ( rType == CustomisationMgr.ChallengeReward.RewardType.Gold ) {
			player.AddGoldearn( rValue );
		} 
	}
}
