using UnityEngine;

/// <summary>
/// A yes/no warning before something is overwritten: the chosen answer goes to onResult and the
/// modal closes.
/// </summary>
public class FrontendOverrideWarningModal : MonoBehaviour
{
	public delegate void OnResultDel(bool accepted);

	public FrontendModalResultButton acceptButton;
	public FrontendModalResultButton declineButton;
	public OnResultDel onResult;

	void Start()
	{
		if (acceptButton != null)
		{
			acceptButton.Setup(this, true);
		}
		if (declineButton != null)
		{
			declineButton.Setup(this, false);
		}
	}

	public void SendResult(bool result)
	{
		NGUITools.SetActive(gameObject, false);
		if (onResult != null)
		{
			onResult(result);
		}
	}
}
