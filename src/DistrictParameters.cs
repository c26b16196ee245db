using UnityEngine;

/// <summary>
/// Game asset for one district: its index in the game and its towers in order.
/// </summary>
public class DistrictParameters : ScriptableObject
{
	public int Index;
	public TowerParameters[] TowerWithinDistrict;
}
