using UnityEngine;

/// <summary>
/// A sound to play: one of its clips, picked at random, at its volume.
/// </summary>
public class AudioCue : ScriptableObject
{
	public AudioClip[] Clips = new AudioClip[0];
	public float Volume = 1f;

	public AudioClip PickClip()
	{
		return Clips == null || Clips.Length == 0 ? null : Clips[Random.Range(0, Clips.Length)];
	}
}
