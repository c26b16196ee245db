/*
 * Asset holding the health bar's colour stages and the low-health audio settings that HUDHealthBar
 * reads.
 */
using System;
using System.Linq;
using UnityEngine;

public class HUDHealthBarParameters : ScriptableObject
{
    [Serializable]
    public class ColourStage
    {
        public float MinimumHealthPercentage = 0.0f;
        public float MaximumHealthPercentage = 100.0f;
        public Color ForegroundColour = Color.white;
        public Color BackgroundColour = Color.grey;
    }

    public ColourStage[] Stages;
    public float HealthValueToPlayAudio;
    public AudioClip LowHealthAudio;
    public AnimationCurve LowHealthVolumeFade;
    public float LowHealthFadeTime;

    /// <summary>
    /// Returns the first stage in array order whose inclusive range contains the percentage, so a
    /// shared boundary such as 50 goes to the earlier stage; returns null when no stage matches.
    /// </summary>
    public ColourStage FindStageForHealthPercentage(float percentage)
    {
        return Stages.FirstOrDefault(cs => percentage >= cs.MinimumHealthPercentage && percentage <= cs.MaximumHealthPercentage);
    }
}
