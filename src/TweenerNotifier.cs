using UnityEngine;

/// <summary>
/// Base of the HUD notices: shows a challenge's description and starts the first tweener of the
/// chain; each tweener starts the next ones when it finishes.
/// </summary>
public class TweenerNotifier : MonoBehaviour
{
	public ChallengeTweener[] tweeners;
	public UILabel descriptionLabel;

	protected void ToggleFirstTweener(Challenge challenge)
	{
		if (descriptionLabel != null)
		{
			descriptionLabel.text = challenge.Description;
		}
		if (tweeners != null && tweeners.Length > 0 && tweeners[0].tweener != null)
		{
			tweeners[0].tweener.ResetToBeginning();
			tweeners[0].tweener.PlayForward();
		}
	}
}
