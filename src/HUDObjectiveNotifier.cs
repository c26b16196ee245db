using UnityEngine;

public class HUDObjectiveNotifier : TweenerNotifier
{
    void Start ()
    {
        SingletonBehaviour<ObjectiveManager>.Instance.OnObjectiveProgress += OnObjectiveUpdate;

        foreach ( var challengeTweener in tweeners )
        {
            // Chains each tweener's finish to its trigger so the notices play in sequence.
            EventDelegate.Add ( challengeTweener.tweener.onFinished, challengeTweener.Trigger );
        }
    }

    void OnObjectiveUpdate(Challenge challenge)
    {
        // Fires for every single-objective update, and for multi-objective ones only on
        // completion.
        if (challenge.type != ChallengeType.MultipleObjective || (challenge.type == ChallengeType.MultipleObjective && challenge.Completed))
        {   // we want to skip the box to start with and move it in straight away if it's a single objective so we don't go straight from scale 0 to scale 1 without moving it in
            ToggleFirstTweener ( challenge );
        }
    }

    void OnDestroy ()
    {
        if (SingletonBehaviour<ObjectiveManager>.Instance != null)
        {
            SingletonBehaviour<ObjectiveManager>.Instance.OnObjectiveProgress -= OnObjectiveUpdate;
        }

        foreach ( var challengeTweener in tweeners )
        {
            EventDelegate.Remove ( challengeTweener.tweener.onFinished, challengeTweener.Trigger );
        }
    }
}
