/*
 * Shared numeric value held in an asset and read by HUD widgets. When a provider is set, every
 * read of IntValue or FloatValue polls it first and raises Changed only when the polled value
 * differs. Direct writes store the value without raising Changed, and a set provider overwrites
 * them on the next read.
 */
using UnityEngine;
using System;

public class HUDNumber : ScriptableObject
{
    [SerializeField]
    float Value;

    public System.Action<float> Changed = null;

    public Func<int> IntProvider
    {
        set
        {
            FloatProvider = value == null ? null : (Func<float>)(() => value());
        }
    }
    public Func<float> FloatProvider
    {
        private get; set;
    }

    public int IntValue
    {
        get
        {
            update();
            // Mathf.RoundToInt rounds halves to the even integer, so 2.5 reads as 2.
            return Mathf.RoundToInt(Value);
        }
        set
        {
            FloatValue = value;
        }
    }
    public float FloatValue
    {
        get
        {
            update();
            return Value;
        }
        set
        {
            Value = value;
        }
    }

    public void update()
    {
        if (FloatProvider != null)
        {
            var v = FloatProvider();
            if (Value != v) {
                Value = v;
                if (Changed != null) {
                    Changed(v);
                }
            }
        }
    }
}
