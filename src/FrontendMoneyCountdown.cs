/*
 * Animates a cash label from a starting amount toward the current amount. When a
 * CustomisationCentral object exists, it registers itself with the reward mediator.
 * SetInitialMoney records the start value and sets the current amount to zero. While no count is
 * running, Update starts the IntLerper from the start value toward currentMoney. Each step writes
 * the new value to the child label, and the final value is shown in static form.
 */
using UnityEngine;

public class FrontendMoneyCountdown : MonoBehaviour
{
	int currentMoney;
	FrontendRewardMediator myMediator;

	/// <summary>
	/// -1 means no start value has been given. Update only starts a count once this differs from -1
	/// and from currentMoney.
	/// </summary>
	int initialMoney = -1;
	IntLerper moneyLerper = new IntLerper();


	// Use this for initialization
	void Start ()
	{
		GameObject customGameObject = GameObject.Find("CustomisationCentral");
		if(customGameObject != null)
		{
			myMediator = FrontendRewardMediator.GetFromCustomisationCentral();
			myMediator.RegisterMoneyCountdown(this);
		}
	}


	public void SetInitialMoney(int money)
	{
		initialMoney = money;
		SetMoney(0);
	}
	public void SetMoney(int newMoney)
	{
		currentMoney = newMoney;
	}

	void Update()
	{
		if(moneyLerper.IsCounting())
		{
			int lerpValue;
			if(moneyLerper.DoLerp(Time.deltaTime, out lerpValue))
			{
				SetMoney(lerpValue);
				SetDisplayValue(currentMoney, true);
				// This also resets currentMoney to 0 through SetMoney. Start and current then both
				// equal 0, so later frames do not restart the count, and the label keeps the final
				// value already written.
				SetInitialMoney(0);
			}
			else if(lerpValue != currentMoney)
			{
				SetMoney(lerpValue);
				SetDisplayValue(currentMoney, false);
			}
		}
		else
		{
			int initialCashAmount = this.initialMoney;
			if(initialCashAmount != -1 && currentMoney != initialCashAmount)
			{
				// Example: after SetInitialMoney(500), currentMoney is 0, so this counts 500 down
				// to 0 unless SetMoney changed the target first.
				moneyLerper.StartLerp(initialCashAmount, currentMoney);
			}
		}
	}

	void SetDisplayValue(int newValue, bool staticForm)
	{
		Transform cashValueLabel = gameObject.transform.FindChild("Label_STAT_CASHAMOUNT");
		if(cashValueLabel == null)
		{
			NTExtensions.LogErrorTime("Expected to find a child called \"Label_STAT_CASHAMOUNT\"");
		}
		if(!NGUITools.GetActive(cashValueLabel.gameObject))
		{
			NGUITools.SetActive(cashValueLabel.gameObject, true);
		}
		UILabel label = (cashValueLabel.gameObject.GetComponent<UILabel>());
		string str = string.Empty;
		if(staticForm)
		{
			// The static form adds a white '{' in NGUI colour markup. Both forms group digits with
			// {0:n0}, e.g. 12345 becomes 12,345 in an en-US culture.
			str = "[FFFFFF]{[-]" + string.Format("{0:n0}", newValue);
		}
		else
		{
			str = string.Format("{0:n0}", newValue);
		}

		label.text = str;
		label.MarkAsChanged();
	}
}
