using UnityEngine;

/// <summary>
/// The player's music and sound-effect switches, kept in PlayerPrefs. Music plays from an AudioSource on this
/// object, muted while music is off; sound effects are played by their callers only while SFX is on.
/// </summary>
public class AudioManager : SingletonBehaviour<AudioManager>
{
	public enum Which
	{
		Music,
		SFX
	}

	const string MusicKey = "AudioMusicEnabled";
	const string SFXKey = "AudioSFXEnabled";

	public bool Music { get { return PlayerPrefs.GetInt(MusicKey, 1) != 0; } }
	public bool SFX { get { return PlayerPrefs.GetInt(SFXKey, 1) != 0; } }

	void Start()
	{
		if (audio != null) audio.mute = !Music;
	}

	public void setMusicEnabled(bool enabled)
	{
		PlayerPrefs.SetInt(MusicKey, enabled ? 1 : 0);
		if (audio != null) audio.mute = !enabled;
	}

	public void setSFXEnabled(bool enabled)
	{
		PlayerPrefs.SetInt(SFXKey, enabled ? 1 : 0);
	}
}
