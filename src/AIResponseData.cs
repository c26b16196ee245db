using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable so it can be edited as an element of an AIResponseList asset.
/// </summary>
[System.Serializable]
public class AIResponse
{
	public int PercentChance;
	public AttackParameters AttackParams;
	public List<AttackTag> Tags; //this has been made optional and is currently used in combat training as a way of suggesting better attacking strategies
}

[System.Serializable]
public class AIResponseList : ScriptableObject
{
	public List<AIResponse> Responses;
}
