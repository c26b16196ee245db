using System;

/*
 * This class is for int sliders in the inspector
 */

[AttributeUsage( AttributeTargets.Property | AttributeTargets.Field )]
public class IntSliderInInspector : Attribute
{
    public int MinValue;
    public int MaxValue;

    /// <summary>
    /// Bounds for the inspector int slider; no check is made that min is not above max.
    /// </summary>
    public IntSliderInInspector( int minValue, int maxValue )
    {
        this.MinValue = minValue;
        this.MaxValue = maxValue;
    }
}
