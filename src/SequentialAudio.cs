/*
 * Plays SequentialClips in order on the attached audio source, starting from Awake. Update moves
 * to the next clip when the source goes idle. The final clip either loops or ends the audio after
 * its length. FinishSequentialAudio stops early, fading along FadeOutCurve or killing at once.
 */
using UnityEngine;

public class SequentialAudio : MonoBehaviour
{
	
	public AudioClip[] SequentialClips;
	public bool LoopFinalClip;
	public float FadeOutTime;
	public AnimationCurve FadeOutCurve;
	
	private int CurrentAudioIndex;
	private bool FadingAudio;
	private float FadeStartTime;
	
	private void Awake()
	{
		CurrentAudioIndex = 0;
		audio.enabled = true;
		audio.volume = 1;
		
		PlayNextClip();
	}
	
	private void PlayNextClip()
	{
		if( SequentialClips.Length > 0 )
		{
			audio.clip = SequentialClips[CurrentAudioIndex];
			audio.loop = false;
			CurrentAudioIndex++;
			
			if( CurrentAudioIndex == SequentialClips.Length )
			{
				if(LoopFinalClip)
				{
					audio.loop = true;
				}
				else
				{
					// Kill is deferred until the final clip has played, so it is heard before the
					// source is stopped and disabled.
					Invoke("KillSequentialAudio", audio.clip.length);
				}
			}
			
			// With SFX off the clip is assigned and the index still advances, so Update finds the
			// source idle and moves straight on.
			if( AudioManager.Instance.SFX )
			{
				audio.Play();
			}
		}
	}
	
	public void Update()
	{
		if( CurrentAudioIndex < SequentialClips.Length && !audio.isPlaying )
		{
			PlayNextClip();
		}
		
		if( FadingAudio )
		{
			// Curve input rises from 0 to 1 over FadeOutTime; 0.5 s into a 2 s fade gives 0.25.
			float curveIndex = ( Time.realtimeSinceStartup - FadeStartTime ) / FadeOutTime;
			audio.volume = FadeOutCurve.Evaluate( curveIndex );
		}
	}
	
	public void FinishSequentialAudio()
	{
		if( audio.enabled )
		{
			if( FadeOutTime > 0 )
			{
				FadingAudio = true;
				FadeStartTime = Time.realtimeSinceStartup;
			}
			else
			{
				KillSequentialAudio();
			}
		}
	}
	
	public void KillSequentialAudio()
	{
		CancelInvoke("PlayNextClip");
		audio.Stop();
		audio.enabled = false;
	}
}
