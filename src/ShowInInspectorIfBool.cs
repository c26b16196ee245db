using System;
using UnityEngine;

/*
 * Used for showing properties in the inspector only if a boolean property equals a certain value.
 */

[AttributeUsage( AttributeTargets.Property | AttributeTargets.Field )]
public class ShowInInspectorIfBool : Attribute
{
    public string BooleanField;
    public bool EqualsValue;

    /// <summary>
    /// BooleanField is the name of the bool member to check, held as a string, so renaming that
    /// member silently breaks the link.
    /// </summary>
    public ShowInInspectorIfBool( string booleanField, bool equalsValue )
    {
        this.BooleanField = booleanField;
        this.EqualsValue = equalsValue;
    }
}
