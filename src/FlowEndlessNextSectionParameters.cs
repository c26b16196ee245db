/*
 * Builds the pause between endless sections. It refreshes the HUD results and creates a
 * LevelFlowEndlessNextSection wired to the HUD's next-section button, with outro and intro
 * cinematics. Cinematic sets come from TransitionCinematics in a reshuffled cycle, falling back to
 * the three single cinematic fields when the array is empty.
 */
using LitJson;
using UnityEngine;

public class FlowEndlessNextSectionParameters : FlowParameters
{
	public GameObject OutroCinematicPreviousFlowBack;
	public GameObject OutroCinematicPreviousFlowForward;
	public GameObject IntroCinematicNextFlow;
	public WaveTransitionCinematicSet[] TransitionCinematics;

	// needed to pass on, couldn't find a good way
	public PlayerController playerController;
	public  float delay = 1.5F;

	/// <summary>
	/// Next index into TransitionCinematics; 0 means the next pick starts a new shuffled pass.
	/// </summary>
	private int lastCinematic = 0;
	
	private void ShuffleObjects()
	{
		for(int i=0; i<TransitionCinematics.Length; i++)
		{
			// With int bounds, Random.Range excludes the upper bound, so random is always a valid
			// index.
			int random = Random.Range(0, TransitionCinematics.Length);
			WaveTransitionCinematicSet temp = TransitionCinematics[i];
			TransitionCinematics[i] = TransitionCinematics[random];
			TransitionCinematics[random] = temp;
		}
	}

	public WaveTransitionCinematicSet ChooseRandomCinematic()
	{
		// if no cinematics, return null
		if(TransitionCinematics.Length == 0)
		{
			return null;
		}
		// Shuffle up the objects if looping back to the beginning of the list.
		if(lastCinematic == 0)
		{
			ShuffleObjects();
		}
		// With three sets, calls 1 to 3 return each set once in shuffled order, and call 4
		// reshuffles and starts over.
		WaveTransitionCinematicSet result = TransitionCinematics[lastCinematic];

		lastCinematic++;
		if(lastCinematic >= TransitionCinematics.Length)
		{
			lastCinematic = 0;
		}

		return result;
	}

	public override LevelFlow CreateFlow(System.Action CompletedDelegate)
	{
		HUDUpdates updates = Object.FindObjectOfType(typeof(HUDUpdates)) as HUDUpdates;
		updates.updateResultsNode();
		ProgressToNextSection progressToNext = updates.NextSectionButton.GetComponent<ProgressToNextSection>();
		LevelFlowEndlessNextSection mFlowWait = null;

		WaveTransitionCinematicSet cinematic = ChooseRandomCinematic();

		if(cinematic != null)
		{
			mFlowWait = new LevelFlowEndlessNextSection(progressToNext, cinematic.OutroCinematicPreviousFlowBack, cinematic.OutroCinematicPreviousFlowForward, cinematic.IntroCinematicNextFlow, playerController);
		}
		else
		{
			mFlowWait = new LevelFlowEndlessNextSection(progressToNext, OutroCinematicPreviousFlowBack, OutroCinematicPreviousFlowForward, IntroCinematicNextFlow, playerController);
		}
		mFlowWait.Completed = CompletedDelegate;

		mFlowWait.delay = delay;

		return mFlowWait as LevelFlow;
	}
}
