/*
 * Draws one hero stat bar, for attack or defence as chosen by skillType, from the persistent
 * CustomisationPlayer's dojo skill values. RefreshDisplay pulls the current, next and full display
 * values, scales the first two by the stat's maximum into fill amounts for two stacked sprites,
 * and writes the truncated full value into the progress label. Awake runs it once, and callers run
 * it again whenever the player's skills change. The position properties turn the resulting fill
 * amounts back into local x distances, so other objects can place markers over the bars.
 */
using UnityEngine;

public class FrontendUniversalHeroBar : MonoBehaviour
{
	public CustomisationMgr.DojoSkillData.SkillType skillType;
	public UISprite currentFillBar;
	public UISprite modifiedFillBar;
	public UILabel progressLabel;
	public UILabel nextLabel;

	CustomisationPlayer	player;
	CustomisationMgr cMgr;
	FrontendGearMediator gearMediator;

	/// <summary>
	/// Current and next values are both divided by max to give fill amounts; fullDojoMultiplier is
	/// only ever shown as text.
	/// </summary>
	float dojoMultiplier;
	float fullDojoMultiplier;
	float nextDojoMultiplier;
	float max;

	public PlayMakerFSM fsm;
	
	void Awake () 
	{
		player = CustomisationPlayer.GetPersistentInstance();
		cMgr = CustomisationMgr.GetFromCustomisationCentral();
		gearMediator = FrontendGearMediator.GetFromCustomisationCentral();
		CalculateMax();
		RefreshDisplay();
	}

	public string CurrentDojoValueString
	{
		get
		{
			return FormatProgress();
		}
	}

	public string NextDojoValueString
	{
		get
		{
			// Truncates toward zero, so current 3.0 and next 5.5 give "+ 2".
			int difference = (int)(nextDojoMultiplier - dojoMultiplier);
			return "+ " + difference;
		}
	}

	public bool ShouldDisplayNextDojoValue
	{
		get
		{
			return nextDojoMultiplier > dojoMultiplier;
		}
	}

	public float CentreOfCurrentBarPosition
	{
		get
		{
			// The bar's x scale acts as its full width, so a scale of 200 at fill 0.3 puts the
			// filled edge at 60, and this returns 30.
			float rightEdge = currentFillBar.transform.localScale.x * currentFillBar.fillAmount;

			rightEdge /= 2.0f;
			
			return rightEdge;
		}
	}

	public float RightOfCurrentBarPosition
	{
		get
		{
			return currentFillBar.transform.localScale.x * currentFillBar.fillAmount;
		}
	}

	public float CentreOfModifiedBarPosition
	{
		get
		{
			float rightEdgeOfCurrentBar = currentFillBar.transform.localScale.x * currentFillBar.fillAmount;
			float rightEdgeOfModifiedBar = modifiedFillBar.transform.localScale.x * modifiedFillBar.fillAmount;

			// With a current edge of 60 and a modified edge of 100, the half gap of 20 is added to
			// 60, giving 80, the middle of the extra segment.
			float distanceBetweenRightEdges = rightEdgeOfModifiedBar - rightEdgeOfCurrentBar;
			float distanceFromCurrentBarToCentreOfModifiedBar = distanceBetweenRightEdges / 2.0f;
			
			float distanceFromOriginToCentreOfModifiedBar = rightEdgeOfCurrentBar + distanceFromCurrentBarToCentreOfModifiedBar;
			return distanceFromOriginToCentreOfModifiedBar;
		}
	}

	public bool CurrentBarIsEmpty
	{
		get
		{
			float rightEdge = currentFillBar.transform.localScale.x * currentFillBar.fillAmount;

			float maxScale = progressLabel.transform.localScale.x;

			// A bar of width 45 with a label scale of 40 counts as empty, because 40 + 10 > 45,
			// which means the label would not fit inside the filled part.
			return dojoMultiplier == 1.0f || maxScale + 10.0f > rightEdge;
		}
	}

	public void RefreshDisplay()
	{
		// Both values are reset to 1 so that a skillType other than Attack or Defense falls back
		// to a baseline rather than keeping old values.
		dojoMultiplier = 1.0f;
		nextDojoMultiplier = 1.0f;
		
		CalculateMax();

		if (skillType == CustomisationMgr.DojoSkillData.SkillType.Defense)
		{
			dojoMultiplier = player.GetDojoSkillsDisplayDefenseMultiplier();
			nextDojoMultiplier = player.GetDojoSkillsNextDefenseMultiplier();
			fullDojoMultiplier = player.GetDojoSkillsDefenseDisplayValue();	
		}
		else if (skillType == CustomisationMgr.DojoSkillData.SkillType.Attack)
		{
			dojoMultiplier = player.GetDojoSkillsDisplayAttackMultiplier();
			nextDojoMultiplier = player.GetDojoSkillsNextAttackMultiplier();	
			fullDojoMultiplier = player.GetDojoSkillsAttackDisplayValue();
		}
		
		// With current 3, next 5 and max 10, the fills are 0.3 and 0.5.
		float fill = dojoMultiplier / max;
		float next = nextDojoMultiplier / max;
		// The modified bar is drawn behind the current one, so it is never allowed to be shorter;
		// a next value below the current one just matches the current fill.
		if(fill > next)
		{
			next = fill;
		}

		currentFillBar.fillAmount = fill;
		currentFillBar.MarkAsChanged();

		modifiedFillBar.fillAmount = next;
		modifiedFillBar.MarkAsChanged();

		if (progressLabel != null)
		{
			progressLabel.text = FormatProgress();
			progressLabel.MarkAsChanged();
		}
	}

	private void CalculateMax()
	{
		if (skillType == CustomisationMgr.DojoSkillData.SkillType.Defense)
		{
			max = player.GetDojoSkillsMaxDefenseMultiplier();
		}
		else if (skillType == CustomisationMgr.DojoSkillData.SkillType.Attack)
		{
			max = player.GetDojoSkillsMaxAttackMultiplier();	
		}
	}

	private string FormatProgress()
	{
		string display = ((int)fullDojoMultiplier).ToString();
		return display;
	}
}
