using UnityEngine;
using System;
using System.Collections.Generic;

/*
 * This class tells the variable to show its public variables in the inspector
 */

[AttributeUsage( AttributeTargets.Property | AttributeTargets.Field )]
public class EditInlineNew : PropertyAttribute
{
    /// <summary>
    /// Null when built with the parameterless constructor; otherwise holds exactly the types passed
    /// in.
    /// </summary>
    public IEnumerable<Type> CustomTypes;
    /// <summary>
    /// Defaults to true unless the two-argument constructor sets it.
    /// </summary>
    public bool AllowRefMode = true;

    public EditInlineNew()
    {
        CustomTypes = null;
    }

    public EditInlineNew( params Type[] types )
    {
        CustomTypes = types;
    }

    public EditInlineNew( bool allowRefMode, params Type[] types )
    {
        CustomTypes = types;
        this.AllowRefMode = allowRefMode;
    }
}
