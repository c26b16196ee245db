/*
 * Asset pairing an effect tag with an optional sound cue and a particle prefab played at a socket.
 */
using UnityEngine;

public class EffectBinding : ScriptableObject
{
	public SocketData	Socket;
	public bool			AttachEffectToSocket = false;
	public AudioCue		Cue;
	public EffectTag	Tag;
	public GameObject	PFX;
}
