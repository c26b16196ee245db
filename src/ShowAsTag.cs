using UnityEngine;

/*
 * Used for applying tags as dropdown options in the inspector
 */

public class ShowAsTag : PropertyAttribute
{
    /// <summary>
    /// Marker attribute with no data; its presence alone flags the field.
    /// </summary>
    public ShowAsTag()
    {
    }
}
