/*
 * Shows the number of completed challenges in a label, and shows the notification object only
 * while that number is above zero. RefreshDisplay runs at Start and on each swap or completion
 * event from ChallengeMgr, and stores the wanted visibility in desiredActiveFlag. LateUpdate then
 * re-applies that flag whenever the object's own active state differs.
 */
using UnityEngine;

public class FrontendChallengeNotification : MonoBehaviour
{
	public UILabel NotificationLabel;
	public GameObject NotificationObject;
	private bool desiredActiveFlag = false;

	private void Start()
	{
		SingletonBehaviour<ChallengeMgr>.Instance.OnChallengeSwap += OnChallengeSwap;
		SingletonBehaviour<ChallengeMgr>.Instance.OnComplete += this.OnChallengeComplete;
		this.RefreshDisplay();
	}

	private void Update()
	{

	}

	private void OnEnable()
	{
		// Only the flag is updated here, not the label; LateUpdate applies the flag.
		desiredActiveFlag = ( SingletonBehaviour<ChallengeMgr>.Instance.GetCompletedChallenges() > 0 );
	}

	private void RefreshDisplay()
	{
		int numCompletedChallenges = SingletonBehaviour<ChallengeMgr>.Instance.GetCompletedChallenges();
		this.NotificationLabel.text = numCompletedChallenges.ToString();
		// The label is updated even when no notification object is assigned.
		if( NotificationObject != null )
		{
			if( numCompletedChallenges > 0 )
			{
				desiredActiveFlag = true;
				NotificationObject.SetActive( true );
			}
			else
			{
				desiredActiveFlag = false;
				NotificationObject.SetActive( false );
			}
		}
	}

	private void OnChallengeSwap( Challenge challenge, string challengeRef )
	{
		this.RefreshDisplay();
	}

	private void OnChallengeComplete( Challenge challenge )
	{
		this.RefreshDisplay();
	}

	private void OnDestroy()
	{
		// Skips unsubscribing when no ChallengeMgr instance is returned.
		if( SingletonBehaviour<ChallengeMgr>.Instance == null )
		{
			return;
		}

		SingletonBehaviour<ChallengeMgr>.Instance.OnChallengeSwap -= OnChallengeSwap;
		SingletonBehaviour<ChallengeMgr>.Instance.OnComplete -= this.OnChallengeComplete;
	}
	

	// Force the active flag appropriately in LateUpdate - need to do this because of timing issues with other Start functions
	private void LateUpdate()
	{
		if( NotificationObject != null )
		{
			// Compares activeSelf, so SetActive is called only when the object's own flag differs
			// from the wanted state.
			bool activeState = NotificationObject.activeSelf;
			if (activeState != desiredActiveFlag)
				NotificationObject.SetActive (desiredActiveFlag);
		}
	}

}
