using UnityEngine;

/// <summary>
/// Names one of an enemy's states; its identity is the key.
/// </summary>
public class EnemyStateTag : ScriptableObject
{
}
