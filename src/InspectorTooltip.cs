using System;
using UnityEngine;

/*
 * This class is for showing a tool tip in the inspector on the variable
 */

[AttributeUsage( AttributeTargets.Property | AttributeTargets.Field )]
public class InspectorTooltip : PropertyAttribute
{
    public string Tooltip;

    /// <summary>
    /// Stores the text shown as the inspector tooltip for the marked field or property.
    /// </summary>
    public InspectorTooltip(string tooltip)
    {
        Tooltip = tooltip;
    }
}
