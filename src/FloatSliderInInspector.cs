using UnityEngine;
using System;
/*
 * Used for showing sliders in the inspector that limit the range of float properties.
 */

[AttributeUsage( AttributeTargets.Property | AttributeTargets.Field )]
public class FloatSliderInInspector : Attribute
{
    public float MinValue;
    public float MaxValue;

    /// <summary>
    /// Bounds for the inspector float slider; no check is made that min is not above max.
    /// </summary>
    public FloatSliderInInspector( float minValue, float maxValue )
    {
        this.MinValue = minValue;
        this.MaxValue = maxValue;
    }
}
