/*
 * Binds a UICheckbox on the same object to either the music or the sound-effects setting of
 * AudioManager. The box starts at the current setting, and its state-change callback writes back
 * through the manager's setter.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Frontend Audio Toggler")]
public class FrontendAudioToggler : MonoBehaviour
{
	public  AudioManager.Which type;

	UICheckbox cbox;

	void Start()
	{
		cbox = gameObject.GetComponent<UICheckbox>();

		// Without a checkbox this logs and returns, leaving cbox null.
		if(cbox == null)
		{
			NTExtensions.LogTime("Audio toggler attached to something that's not a checkbox");
			return;
		}

		if(type == AudioManager.Which.Music)
		{
			cbox.isChecked = SingletonBehaviour<AudioManager>.Instance.Music;
			// Assigning the setter replaces any earlier onStateChange handler, so each checkbox
			// change goes straight to the audio manager.
			cbox.onStateChange = SingletonBehaviour<AudioManager>.Instance.setMusicEnabled;
		}
		else if(type == AudioManager.Which.SFX)
		{
			cbox.isChecked = SingletonBehaviour<AudioManager>.Instance.SFX;
			cbox.onStateChange = SingletonBehaviour<AudioManager>.Instance.setSFXEnabled;
		}
	}

	void onEnable()
	{
		if(type == AudioManager.Which.Music)
		{
			cbox.isChecked = SingletonBehaviour<AudioManager>.Instance.Music;
		}
		else if(type == AudioManager.Which.SFX)
		{
			cbox.isChecked = SingletonBehaviour<AudioManager>.Instance.SFX;
		}
	}

	void Update()
	{

	}
		
}
