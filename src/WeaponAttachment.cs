using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On a hero model: builds copies of a loaded custom weapon and puts them in the hero's hands.
/// </summary>
public class WeaponAttachment : MonoBehaviour
{
	public Transform rightHand;
	public Transform leftHand;

	List<GameObject> weapons = new List<GameObject>();

	public void AssembleWeapon(string weaponName, int count)
	{
		foreach (GameObject old in weapons)
		{
			Destroy(old);
		}
		weapons.Clear();
		for (int i = 0; i < count; ++i)
		{
			GameObject weapon = new GameObject(weaponName);
			CustomWeaponManager.Instance.ApplyChangesTo(weapon, weaponName);
			weapons.Add(weapon);
		}
	}

	public void AttachWeaponToRightHand()
	{
		Attach(0, rightHand);
	}

	public void AttachWeaponToLeftHand()
	{
		Attach(1, leftHand);
	}

	void Attach(int index, Transform hand)
	{
		if (index < weapons.Count && hand != null)
		{
			weapons[index].transform.parent = hand;
			weapons[index].transform.localPosition = Vector3.zero;
			weapons[index].transform.localRotation = Quaternion.identity;
		}
	}
}
