using UnityEngine;

/// <summary>
/// PUZZ-2309
/// Condition used to determine if this node has been seen before.
/// </summary>
public class IGM_HasSeenNodeBefore : IGMConditionEvent
{
    /// <summary>
    /// Holds the identifier for the node.
    /// </summary>
    public string nodeIdentifier;

    /// <summary>
    /// Evaluates this instance.
    /// </summary>
    public override bool Evaluate(GameObject owner)
    {
        // Visit history is stored on the owner, so a null owner gives false.
        if (owner != null)
        {
            IGMSaveData save = owner.GetComponent<IGMSaveData>();

            return save.HasIGMNodeBeenVisitedBefore(nodeIdentifier);
        }

        return false;
    }
}
