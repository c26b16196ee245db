/*
 * Plays sounds and spawns effect prefabs for its character. One-shot cues go through one
 * AudioSource, and a looping cue goes through a source of its own. Effects are placed or parented
 * at a socket found through CharacterSockets.
 */
using UnityEngine;

/// <summary>
/// Plays a character's sounds and particle effects at its sockets.
/// </summary>
public class CombatEffects : MonoBehaviour
{
	private AudioSource m_LoopSource;

	public void PlayAudioCue(AudioCue cue)
	{
		AudioClip clip = cue != null ? cue.PickClip() : null;
		if (clip != null)
		{
			gameObject.GetOrCreateComponent<AudioSource>().PlayOneShot(clip, cue.Volume);
		}
	}

	public void PlayLoopingAudioCue(AudioCue cue)
	{
		AudioClip clip = cue != null ? cue.PickClip() : null;
		if (clip == null)
		{
			return;
		}
		// The loop source is made once and reused, so a new looping cue replaces the clip already
		// looping.
		if (m_LoopSource == null)
		{
			m_LoopSource = gameObject.AddComponent<AudioSource>();
		}
		m_LoopSource.clip = clip;
		m_LoopSource.volume = cue.Volume;
		m_LoopSource.loop = true;
		m_LoopSource.Play();
	}

	/// <summary>
	/// Spawns the effect at the socket; with faceCharacter it turns as the character does.
	/// </summary>
	public GameObject PlayEffect(GameObject prefab, SocketType socket, bool faceCharacter)
	{
		if (prefab == null)
		{
			return null;
		}
		GameObject instance = Instantiate(prefab) as GameObject;
		gameObject.GetOrCreateComponent<CharacterSockets>().MoveToSocket(socket, instance);
		if (!faceCharacter)
		{
			// MoveToSocket copies the socket's rotation; here the prefab's own rotation is put
			// back and the position is kept.
			instance.transform.rotation = prefab.transform.rotation;
		}
		return instance;
	}

	public GameObject PlayAndAttachEffect(GameObject prefab, SocketType socket)
	{
		if (prefab == null)
		{
			return null;
		}
		GameObject instance = Instantiate(prefab) as GameObject;
		// The effect becomes a child of the socket with zero local offset and rotation, so it
		// follows the character.
		gameObject.GetOrCreateComponent<CharacterSockets>().AttachToSocket(socket, instance.transform);
		return instance;
	}

	public GameObject PlayAndAttachEffect(CombatEffectData effect)
	{
		return PlayAndAttachEffect(effect.GetEffectPrefab(), effect.Socket);
	}
}
