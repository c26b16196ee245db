/*
 * Level-select button that loads a given tower and sub-level after a delay. A click assigns the
 * level policy; only when LevelManager reports the load possible does the click go further. It
 * then updates analytics IDs, clears the health lock, arms the onSuccess actions and loading-map
 * delay, and for regular levels passes the tower to AutoCtrol. Update counts down and calls
 * LoadLevelByIndex once. A failed load resets the state so the button can be clicked again; a
 * successful load requests challenge mode. SetLevelToLoadData sets the target before a click.
 */
using UnityEngine;

public class FrontendLoadLevel : MonoBehaviour
{
	private bool loadLevelTriggered = false;
	private bool transiting = false;
	private float timeToTransit;
	public float delay;

    public string TowerName;
	/// <summary>
	/// -1 marks no level set; reaching a load with it only logs an error.
	/// </summary>
	public int subLevelIndex = -1;

	public LevelType levelType;
	private CustomisationPlayer daCPlayer;


    public bool NeedItemUpdate = false;
	public FrontendDelayTrigger loadingMapDelay = new FrontendDelayTrigger();

	public NeededAction[] onSuccess = new NeededAction[] { };

	void Start()
	{
		this.daCPlayer = CustomisationPlayer.GetPersistentInstance();
	}
	
	void OnClick()
	{
		if (base.enabled && !this.transiting)
		{
            // Assigned before the possibility check, so the policy changes even when the load is
            // refused.
            SingletonBehaviour<LevelManager>.Instance.AssignLevelPolicy(levelType);

			if (SingletonBehaviour<LevelManager>.Instance.IsLoadLevelByIndexPossible(this.TowerName, this.subLevelIndex))
			{
                AnalyticsSubmitter.UpdatePerkSwrveIDs();
                // Item and dojo IDs are updated only when NeedItemUpdate is set; perk IDs are
                // updated every time.
                if (NeedItemUpdate)
                {
                    AnalyticsSubmitter.UpdateDojoSwrveIDs();
                    AnalyticsSubmitter.UpdateItemSwrveIDs();
                }

				this.daCPlayer.ClearLevelHealthLock();
				this.loadLevelTriggered = false;
				this.transiting = true;

				this.timeToTransit = this.delay;

				foreach (NeededAction action in this.onSuccess)
				{
					action.delay.Set();
				}

				this.loadingMapDelay.Set();

				//增加为地图开始的标志，以便判断是否是开局状态
				if (levelType == LevelType.Regular)
				{
					// The floor number is one-based: TowerName "A" with subLevelIndex 0 gives
					// "AFloor1".
					string towername = this.TowerName + "Floor" + (this.subLevelIndex + 1);
					string umenID = this.daCPlayer.HasTemporaryTest();//获取洞口ID

					//umen,根据传送门的ID来激发传统门的淡入淡出效果
					SingletonBehaviour<AutoCtrol>.Instance.DoUmenPerkMethod(umenID);
					SingletonBehaviour<AutoCtrol>.Instance.RetUseTime();
					SingletonBehaviour<AutoCtrol>.Instance.currentTowerName = towername;
				}

			}

		}
	}
	
	void Update()
	{
		if (this.transiting)
		{
			if (!this.loadLevelTriggered)
			{
				this.timeToTransit -= Time.deltaTime;
				// Uses scaled Time.deltaTime with a strict comparison, so while the time scale is
				// zero the countdown never finishes.
				if (this.timeToTransit < 0.0f)
				{
					this.loadLevelTriggered = true;

					if (this.subLevelIndex == -1)
					{
						NTExtensions.LogErrorTime("Somehow we have triggered a level load before this GameObject has its level set");
					}

					// On failure both flags are cleared so a later click can retry. Challenge mode
					// is requested below only after a successful load.
					if (!SingletonBehaviour<LevelManager>.Instance.LoadLevelByIndex(TowerName, subLevelIndex))
					{
						this.loadLevelTriggered = false;
						this.transiting = false;
					}

					// We want to start the level! Begin a session!
					if (this.loadLevelTriggered)
					{
						SingletonBehaviour<ChallengeMgr>.Instance.RequestChallengeMode();
					}
				}//time < 0
			}//loadLevelTriggered
		}//transiting

		// Armed actions fire on their own delays, whatever the load's outcome.
		foreach(NeededAction action in this.onSuccess)
		{
			if (action.delay.IsTriggered())
			{
				action.Trigger();
			}
		}
	}

	public void SetLevelToLoadData(string towerName, int subLevelIndex, LevelType levelType)
	{
        // OnClick reads these values, so they must be set before the click.
        this.TowerName = towerName;
		this.subLevelIndex = subLevelIndex;
		this.levelType = levelType;
	}
}
