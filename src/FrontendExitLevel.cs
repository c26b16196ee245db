using UnityEngine;

[AddComponentMenu("Frontend/Exit Level")]
public class FrontendExitLevel : MonoBehaviour
{
    public bool UnpauseGame;
    /// <summary>
    /// This delay ignores the time scale, so the exit still fires while the game is paused.
    /// </summary>
    public FrontendDelayTriggerIgnoreTimescale delay = new FrontendDelayTriggerIgnoreTimescale();

    private void Start()
    {
        // Clears any set state left in the serialized delay, so the level doesn't exit without a
        // click.
        delay.Reset();
    }

    private void Update()
    {
        if (delay.IsTriggered())
        {
            Trigger();
        }
    }

    private void OnClick()
    {
        delay.Set();
    }

    private void Trigger()
    {
        // We should only do this when exiting practice, as this is where we are
        // mucking with the pausing. 
        if (UnpauseGame && LevelManager.Instance.LevelTime.PauseTimeinLevel)
        {
            // Unpausing happens before LevelExited so the exit runs with time flowing again.
            LevelManager.Instance.SetPaused(false);
        }
        
		LevelManager.Instance.LevelExited();
        delay.Reset();
    }
}
