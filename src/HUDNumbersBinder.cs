/*
 * Connects the HUDNumber assets from its parameters to game systems. Stamina is wired as a live
 * provider. Each linear-wave level flow built by the factory advances the wave number and passes
 * it to any bound tutorial managers. Every Bind has a matching UnBind that removes the same link.
 */
using System;
using UnityEngine;

public class HUDNumbersBinder
{
    private HUDNumber NumberOfEnemiesLeftToKill;
    private HUDNumber StaminaLeft;
    private HUDNumber WaveIndex;

    private Action<int> OnWaveNumberUpdated;

    public HUDNumbersBinder( HUDNumbersBinderParameters parameters )
    {
        NumberOfEnemiesLeftToKill = parameters.NumberOfEnemiesLeftToKill;
        StaminaLeft = parameters.StaminaLeft;
        WaveIndex = parameters.WaveIndex;
    }

    public void Bind( LevelFlowFactory flowFactory )
    {
        flowFactory.FlowConstructed += OnFlowConstructed;
    }

    public void UnBind(LevelFlowFactory flowFactory)
    {
        flowFactory.FlowConstructed -= OnFlowConstructed;
    }

    public void Bind(StaminaBridge staminaBridge)
    {
        // The lambda reads CurrentStamina on every poll, so the HUD value follows stamina without
        // further calls.
        StaminaLeft.IntProvider = () => { return staminaBridge.CurrentStamina; };
    }

    public void UnBind(StaminaBridge staminaBridge)
    {
        StaminaLeft.IntProvider = null;
    }

    public void Bind(TutorialManager tutorialManager)
    {
        OnWaveNumberUpdated += tutorialManager.UpdateWaveNumber;
    }

    public void UnBind(TutorialManager tutorialManager)
    {
        OnWaveNumberUpdated -= tutorialManager.UpdateWaveNumber;
    }

    private void OnFlowConstructed(LevelFlow newFlow)
    {
        if ( newFlow is LevelFlowLinearWave )
        {
            BindWaveNumbers( newFlow as LevelFlowLinearWave );
        }
    }

    private void BindWaveNumbers ( LevelFlowLinearWave flow )
    {
        // The next wave is computed once and captured as a constant. For example, a WaveIndex of 3
        // becomes a provider returning 4, and update() stores it and raises Changed(4) right away.
        int nextWave = WaveIndex.IntValue + 1;
        WaveIndex.IntProvider = () => nextWave;
        WaveIndex.update();

        if ( OnWaveNumberUpdated != null )
        {
            OnWaveNumberUpdated(nextWave);
        }
    }

    public int GetWaveNumber()
    {
        return WaveIndex.IntValue;
    }
}
