using UnityEngine;
using SmoothMoves;

[AddComponentMenu("Frontend/Trigger Effect (Non-looping)")]
public class FrontendEffectsButtonTrigger : MonoBehaviour
{
    public delegate void OnEffectsFinishDel();
    
    public OnEffectsFinishDel OnEffectsFinish;
    
	public ParticleSystem[] effects;

    private bool playRequest = false;

    private bool wasPlayingLastFrame = false;

    /// <summary>
    /// If any effect is already playing, the click returns at that point, and later effects in the
    /// array are not started either.
    /// </summary>
    private void OnClick()
    {
		foreach(ParticleSystem effect in effects) {
			if(effect) {
				// don't start PlayParticles more than once or we will get double spawners
				if (effect.isPlaying) 
				{
					return;
				}

				if ( !NGUITools.GetActive(effect.gameObject) )
                {
					NGUITools.SetActive(effect.gameObject, true);
				}
				
				if ( !effect.isPlaying  )
                {
					effect.Play();
				}

                // Marks the effects for monitoring in Update.
                playRequest = true;
			}
		}
    }

    private void Update()
    {
        // Monitoring ends once every slot is either destroyed or not stopped. Paused effects are
        // stopped so they can't linger.
        if (playRequest)
        {
			int alive = 0;
			foreach(ParticleSystem effect in effects) {

                if (Time.timeScale == 0)
                {
					//  If we are in a paused state, we need to get rid of the simulations or they'll continue to simulate
					effect.Stop();
				}
				else if (effect)
                {
					if(effect.isPaused)
                    {
						effect.Stop();		
					}
					else if (!effect.isStopped)
                    {
						alive++;
					}
				}
				else 
                {
					// this means the particles have been destroyed before they can finish.
					// This can happen with sprite swapper.
					alive++;
				}
			}
			
			if (alive == effects.Length)
            {
                playRequest = false;    
            }
        }
		
		// The callback fires once, on the frame every effect stops being alive after at least one
		// was alive the frame before. Cleanup then drops it.
		if(OnEffectsFinish != null) {
			// check if particles are still alive
			int dead = 0;
			foreach(ParticleSystem effect in effects) {
				if(effect && !effect.IsAlive()) {
					dead++;
				}
			}
			// With 3 effects, dead must reach 3 for this to be false; a destroyed effect is never
			// counted as dead.
			bool isAliveThisFrame = dead < effects.Length;
			if(wasPlayingLastFrame && !isAliveThisFrame) {
				// particles stopped playing or the callback got cleared, don't call it more than once
				if(OnEffectsFinish != null) {
					OnEffectsFinish();
				}
				Cleanup();
			}
			wasPlayingLastFrame = isAliveThisFrame;
		}
    }
	
	private void Cleanup() {
		OnEffectsFinish = null;
	}
}
