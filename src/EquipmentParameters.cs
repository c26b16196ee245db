using UnityEngine;

/// <summary>
/// Asset for one weapon's animations on the frontend hero, loaded from Resources/Weapon/&lt;hero&gt;/.
/// </summary>
public class EquipmentParameters : ScriptableObject
{
	public Object equipmentIdleLaunchAnim;
	public Object equipmentIdleAnim;
}
