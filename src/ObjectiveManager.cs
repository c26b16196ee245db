/*
 * Keeps the objective set of the level in play and feeds it gameplay events. Awake subscribes to
 * the level manager's LevelChanged and registers OnGameplayEvent with the event distributor, and
 * the delegate is registered again after each scene load. Each level change replaces the set with
 * a new one for that district, tower and floor, filled from the catalogue. The displays and the
 * reward all read this one set.
 */
using System;
using UnityEngine;

/// <summary>
/// The objectives of the level in play: built from the catalogue's level objectives when the level
/// changes, fed the gameplay events, shown by the intro display, and paid out as the level's reward.
/// </summary>
public class ObjectiveManager : SingletonBehaviour<ObjectiveManager>
{
	public Action<Challenge> OnObjectiveProgress;

	private ObjectiveSet currentSet = new ObjectiveSet();
	private HUDIntroObjectiveDisplay introDisplay;
	private HUDObjectiveDisplay outroDisplay;

	public ObjectiveSet CurrentObjectives { get { return currentSet; } }

	protected override void Awake()
	{
		base.Awake();
		DontDestroyOnLoad(gameObject);
		LevelManager levelManager = SingletonBehaviour<LevelManager>.Instance;
		levelManager.LevelChanged += OnLevelChanged;
		SingletonBehaviour<EventDistributor>.Instance.RegisterDelegate(OnGameplayEvent);
	}

	void OnLevelWasLoaded(int level)
	{
		SingletonBehaviour<EventDistributor>.Instance.RegisterDelegate(OnGameplayEvent);
	}

	void OnGameplayEvent(GameplayEvent e)
	{
		currentSet.RecieveEvent(e);
	}

	void OnLevelChanged(int district, int tower, int floor)
	{
		// The set is replaced before any catalogue check, so a level with no catalogue entry or no
		// objective list still gets an empty set that carries its coordinates.
		currentSet = new ObjectiveSet { District = district, Tower = tower, Floor = floor };
		CustomisationMgr catalogue = CustomisationMgr.GetFromCustomisationCentral();
		if (catalogue == null)
		{
			return;
		}
		CustomisationMgr.LevelObjectiveItem level = catalogue.allLevelObjectiveItems.Find(l => l.district == district && l.tower == tower && l.floor == floor);
		if (level == null || level.objectiveReferences == null)
		{
			return;
		}
		ChallengeFactory factory = ScriptableObject.CreateInstance<ChallengeFactory>();
		foreach (string reference in level.objectiveReferences)
		{
			CustomisationMgr.ChallengeItem item;
			// A reference that is not in the objective dictionary is skipped without any message.
			if (catalogue.allObjectiveItemsDict.TryGetValue(reference, out item))
			{
				currentSet.AddObjective(factory.CreateChallenge(item));
			}
		}
	}

	public void RegisterIntroDisplay(HUDIntroObjectiveDisplay display)
	{
		introDisplay = display;
		// The intro panel fires only when the set has objectives, while the outro display is
		// refreshed even when the set is empty.
		if (currentSet.GetSubObjectives().Count > 0)
		{
			display.FirePanel(currentSet.GetSubObjectives(), currentSet.District, currentSet.Tower, currentSet.Floor);
		}
	}

	public void RegisterOutroDisplay(HUDObjectiveDisplay display)
	{
		outroDisplay = display;
		display.RefreshSubobjectives(currentSet.GetSubObjectives());
	}

	/// <summary>Shows the cleared level's results on the outro panel, when the level has one.</summary>
	public void FireOutroDisplay(FrontendReportCard card)
	{
		if (outroDisplay != null)
		{
			outroDisplay.FirePanel(currentSet.GetSubObjectives(), currentSet.District, currentSet.Tower, currentSet.Floor, card);
		}
	}

	public int GetThisLevelsRewards()
	{
		return currentSet.GetReward();
	}
}
