using UnityEngine;

/// <summary>
/// An effect to play: its prefab and the character socket it attaches to.
/// </summary>
[System.Serializable]
public class CombatEffectData
{
	public GameObject EffectPrefab;
	public SocketType Socket;

	public GameObject GetEffectPrefab()
	{
		return EffectPrefab;
	}
}
