using UnityEngine;

/// <summary>
/// Put this on a button to show when a challenge has been completed and needs to be claimed.
/// </summary>
public class FrontendChallengeClaimButton : MonoBehaviour
{
	/// <summary>
	/// Must point to the object containing the mediator.
	/// </summary>
	public GameObject mediatorObj
	{
		set
		{
			if( value != null )
			{
				this.mediator = value.GetComponent<FrontendChallengeMediator>();
			}
		}
	}

	public FrontendChallengeMediator mediator;

	private Challenge myChallenge;

	public FrontendDelayTrigger delay;

	public UILabel collectLabel;

	private FrontendEffectsButtonTrigger fxTrigger;
	
	private void Start()
	{
		this.delay.Reset();

		this.fxTrigger = this.GetComponent<FrontendEffectsButtonTrigger>();
	}

	private void Update()
	{
		if( this.delay.IsTriggered() )
		{
			this.Trigger();
		}
	}

	private void OnClick()
	{
		// Clicks only arm the delay; the claim happens in Update once the delay reports triggered.
		this.delay.Set();
	}

	private void OnDisable()
	{
	}

	private void Trigger()
	{
		this.delay.Reset();

		bool success = this.mediator.RequestClaimChallenge( this.myChallenge );
	}

	public void SetChallenge( Challenge newChallenge )
	{
		this.myChallenge = newChallenge;
		// Re-enables the collider and colour when a disabled button gets a completed challenge,
		// and disables the button when its challenge is not completed or its slot has none.
		bool completed = this.myChallenge != null && this.myChallenge.Completed;
		if( ! this.GetComponent<UIButton>().isEnabled && completed )
		{
			this.GetComponent<BoxCollider>().enabled = true;
			if( this.GetComponent<UIButton>().defaultColor != Color.clear )
			{
				this.GetComponent<UIButton>().UpdateColor( true, true );
			}
		}
		else if( this.GetComponent<UIButton>().isEnabled && !completed )
		{
			this.GetComponent<UIButton>().isEnabled = false;
		}

		// The label reads "Collect" for a completed challenge and "Reward" otherwise.
		if( completed )
		{
			this.collectLabel.text = Localization.instance.Get( "Collect" );
			this.collectLabel.MarkAsChanged();
		}
		else
		{
			this.collectLabel.text = Localization.instance.Get( "Reward" );
			this.collectLabel.MarkAsChanged();
		}
	}
	
	public bool HasChallenge()
	{
		return this.myChallenge != null;
	}
}
