using UnityEngine;

/*
 * Used for placing quality level names on quality options in the inspector.
 */

public class ShowAsQualityLevel : PropertyAttribute
{
    /// <summary>
    /// Marker attribute with no data; its presence alone flags the field.
    /// </summary>
    public ShowAsQualityLevel()
    {
    }
}
