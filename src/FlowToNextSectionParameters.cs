/*
 * Builds the flow behind the results screen's next-section button. It plays outro and intro
 * cinematics taken from TransitionCinematics in a shuffled rotation. If none are configured, it
 * uses its own three cinematic fields.
 */
using UnityEngine;
using System;

public class FlowToNextSectionParameters : FlowParameters
{
    public GameObject OutroCinematicPreviousFlowBack;
    public GameObject OutroCinematicPreviousFlowForward;
    public GameObject IntroCinematicNextFlow;
    public WaveTransitionCinematicSet[] TransitionCinematics;

    /// <summary>
    /// Position in the rotation. It lives on the asset, so it persists across CreateFlow calls.
    /// </summary>
    private int lastCinematic = 0;

    public FlowToNextSectionParameters() { }

    /// <summary>
    /// Swaps each slot with a random slot in the whole range, reordering the serialized array in
    /// place.
    /// </summary>
    void ShuffleObjects()
    {
        for (int i = 0; i < TransitionCinematics.Length; i++) {
            int rnd = UnityEngine.Random.Range(0, TransitionCinematics.Length);
            WaveTransitionCinematicSet tempValue = TransitionCinematics[i];
            TransitionCinematics[i] = TransitionCinematics[rnd];
            TransitionCinematics[rnd] = tempValue;
        }
    }

    public WaveTransitionCinematicSet ChooseRandomCinematic()
    {
        try
        {
            // A null array throws here, and the catch turns that into null, the same as an empty
            // one. Either way CreateFlow falls back.
            if (TransitionCinematics.Length == 0)
            {
                return null;
            }
        }
        catch
        {
            return null;
        }

        // Reshuffles at the start of each pass. With three sets, calls return slots 0, 1 and 2,
        // then the index wraps and the next call reshuffles.
        if (lastCinematic == 0)
        {
            ShuffleObjects();
        }

        WaveTransitionCinematicSet transition = TransitionCinematics[lastCinematic];
        lastCinematic++;
        if (lastCinematic >= TransitionCinematics.Length) lastCinematic = 0;
        return transition;
    }

    override public LevelFlow CreateFlow(Action CompletedDelegate)
    {
        // A HUDUpdates object must exist, or the next call throws.
        HUDUpdates endOfGameResults = GameObject.FindObjectOfType(typeof(HUDUpdates)) as HUDUpdates;
        // you may not actually be on the end of game results
        endOfGameResults.updateResultsNode();

        // NextSectionButton must carry a ProgressToNextSection component.
        ProgressToNextSection NextButton = endOfGameResults.NextSectionButton.GetComponent<ProgressToNextSection>();
        LevelFlowNextSection Flow = null;

        WaveTransitionCinematicSet chosenCinematics = ChooseRandomCinematic();
        if (chosenCinematics != null) {
            Flow = new LevelFlowNextSection(NextButton, chosenCinematics.OutroCinematicPreviousFlowBack,
                chosenCinematics.OutroCinematicPreviousFlowForward, chosenCinematics.IntroCinematicNextFlow);
        } else {
            Flow = new LevelFlowNextSection(NextButton, OutroCinematicPreviousFlowBack,
                OutroCinematicPreviousFlowForward, IntroCinematicNextFlow);
        }
		
        Flow.Completed = CompletedDelegate;
		
        return Flow;
    }
}
