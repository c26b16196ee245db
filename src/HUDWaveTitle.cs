/*
 * Shows the wave title when the wave number rises past the endless start modifier. Start finds
 * HUDUpdates on the UI root, subscribes to the wave number's changes and to the HUD-show event,
 * and resets the wave provider to 0; if either lookup fails, it logs an error and returns with
 * nothing subscribed. Each HUD show starts a coroutine that waits for a pending request, then sets
 * the wave maximum and fires the FSM update event.
 */
using System.Collections;
using UnityEngine;

public class HUDWaveTitle : MonoBehaviour
{
    public GameObject waveObject;
    public HUDNumber waveNumber;
    public HUDNumber waveMax;
    private int lastWaveNumber;
    private bool requestShowWaveLabel = false;
    public PlayMakerFSM fsm;
    public bool reference_IsNewRecord
    {
        get { return myPlayer == null ? false : waveNumber.IntValue > myPlayer.EndlessHighestLevel; }
    }

    private HUDUpdates myManager;

    private CustomisationPlayer myPlayer;

    void Start()
    {
        var f = GameObject.Find("UI Root(Clone)");

        if (f != null)
        {
            myManager = f.GetComponent<HUDUpdates>();
            if (myManager == null)
            {
                "Wave title could not find HUDUpdates.".LogErrorTime();
                return;
            }
        }
        else
        {
            "Wave title could not find UI Root.".LogErrorTime();
            return;
        }

        myPlayer = CustomisationPlayer.GetPersistentInstance();

        waveNumber.Changed += TryShowWaveLabel;
        myManager.OnHUDShow += DoShowWaveLabel;

        ResetWaveNumber();
    }

    void Update()
    {
        // Reading IntValue polls the wave provider every frame; that poll is what raises Changed
        // and so calls TryShowWaveLabel.
        lastWaveNumber = waveNumber.IntValue;
    }
    void ResetWaveNumber()
    {
        waveNumber.IntProvider = () => 0;
    }

    void OnDestroy()
    {
        waveNumber.Changed -= TryShowWaveLabel;
        if (myManager != null)
            myManager.OnHUDShow -= DoShowWaveLabel;
    }

    void TryShowWaveLabel(float newValue)
    {
        // With a start modifier of 5, wave 5 clears the request and wave 6 sets it.
        if (newValue <= myPlayer.GetEndlessStartModifier())
        {
            requestShowWaveLabel = false;
        }
        else
        {
            requestShowWaveLabel = true;
        }
    }

    void DoShowWaveLabel()
    {
        StartCoroutine(ShowWaveLabel());
    }
    IEnumerator ShowWaveLabel()
    {
        // A coroutine that resumes after another has already cleared the flag keeps waiting for
        // the next request.
        while (!requestShowWaveLabel)
        {
            yield return new WaitForEndOfFrame();
        }

        waveMax.IntValue = SingletonBehaviour<LevelManager>.Instance.CalculateNumberOfWavesInLevel();

        if (fsm != null)
        {
            fsm.Fsm.Event("FSM_Event_Update_Wave");
        }

        requestShowWaveLabel = false;
    }
}
