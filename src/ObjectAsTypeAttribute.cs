using System;
using UnityEngine;

/*
 * Used in the inspector to offer, for an object field, the assets found under a Resources path
 */

[AttributeUsage( AttributeTargets.Property | AttributeTargets.Field )]
public class ObjectAsTypeAttribute : PropertyAttribute
{
    /// <summary>
    /// Resources path (e.g. "Parameters/Names/CharacterTags") of the assets offered for the field.
    /// </summary>
    public string Path;

    public ObjectAsTypeAttribute(string path)
    {
        Path = path;
    }
}
