/*
 * Each click asks the ChallengeMgr singleton to request challenge mode.
 */
using UnityEngine;

public class FrontendChallengeModeRequestButton : MonoBehaviour
{
	public bool PlaceBet;

	private void OnClick()
	{
		SingletonBehaviour<ChallengeMgr>.Instance.RequestChallengeMode();
	}
}
