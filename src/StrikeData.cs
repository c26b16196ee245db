/*
 * Inspector settings for one strike; a positive Duration keeps the strike active over time, and a
 * MaxDistance of zero removes the range limit.
 */
using System;
using UnityEngine;


[Serializable]
public class StrikeData
{
    public float Duration;
    public bool ProjectileOnly;
    [HideInInspector]
    public bool AllowMultiTarget;
    [EditInlineNew(typeof(ConditionInterface<CombatContextInterface>))]
    [SerializeField]
    public UnityEngine.Object Condition;
    public float Time = 0.5f;
    public float MaxDistance = 1.3f;
}
