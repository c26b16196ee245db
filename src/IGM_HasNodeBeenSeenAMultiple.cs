using UnityEngine;

/// <summary>
/// PUZZ-7588
/// Condition used to determine if this node has been seen a multiple of times.
/// </summary>
public class IGM_HasNodeBeenSeenAMultiple : IGMConditionEvent
{
    /// <summary>
    /// Holds the identifier for the node.
    /// </summary>
    public string nodeIdentifier;

    /// <summary>
    /// Holds the multiple to check against.
    /// </summary>
    public int multiple;

    /// <summary>
    /// Evaluates this instance.
    /// </summary>
    public override bool Evaluate(GameObject owner)
    {
        // Visit counts live on the owner's save component, so without an owner the condition is
        // false.
        if (owner != null)
        {
            IGMSaveData save = owner.GetComponent<IGMSaveData>();

            // Whether zero visits count as a multiple is decided by the save component.
            return save.IsNumberOfNodeVisitsAMultiple(nodeIdentifier, multiple);
        }

        return false;
    }
}
