/*
 * Loads audio cues and clips from Resources once per name and returns the stored result on later
 * calls. A name that fails to load, or that loads as another type, is stored as null and is not
 * retried.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioCache
{
    private Dictionary<string, AudioCue> loadedAudioCues = new Dictionary<string, AudioCue>();
    private Dictionary<string, AudioClip> loadedAudioClips = new Dictionary<string, AudioClip>();

    public AudioCache()
    {
    }

    /// <summary>
    /// Loads the audio cue.
    /// </summary>
    public AudioCue LoadAudioCue(string name)
    {
        if (loadedAudioCues.ContainsKey(name))
        {
            return loadedAudioCues[name];
        }

        AudioCue audioCue = Resources.Load(name) as AudioCue;
        loadedAudioCues.Add(name, audioCue);

        return audioCue;
    }

    public AudioClip LoadAudioClip(string name)
    {
        // A null name returns null without touching the dictionary, whose lookups reject null
        // keys.
        if (name == null)
        {
            return null;
        }

        if (loadedAudioClips.ContainsKey(name))
        {
            return loadedAudioClips[name];
        }
        else
        {
            AudioClip newClip = Resources.Load(name) as AudioClip;
            loadedAudioClips.Add(name, newClip);

            return newClip;
        }
    }

    /// <summary>
    /// Called when the audio cache is asked to be destroyed
    /// </summary>
    public void Destroy()
    {
        // After this, any load call fails on the null dictionaries, so the cache must not be used
        // again.
        loadedAudioCues = null;
        loadedAudioClips = null;
        Resources.UnloadUnusedAssets();
    }
}
