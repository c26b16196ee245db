using System.Collections.Generic;

/// <summary>
/// The player's owned and worn equipment. One set serves every mode: it is the one saved
/// (authoritative) and the one play reads (current).
/// </summary>
public class CharacterDataEquipmentSetContainer
{
	public class EquipmentSet
	{
		public bool isAuthoritative = true;
		public List<OwnedWeapon> ownedWeapons = new List<OwnedWeapon>();
		public EquippedWeapon equippedWeapon = new EquippedWeapon();
		public List<WeaponCooldown> weaponCooldowns = new List<WeaponCooldown>();
		public List<OwnedGearItem> ownedClothing = new List<OwnedGearItem>();
		public List<OwnedGearItem> ownedAccessories = new List<OwnedGearItem>();
		public List<OwnedTattooItem> ownedTattoos = new List<OwnedTattooItem>();
		public List<EquippedThing> equippedClothing = new List<EquippedThing>();
		public List<EquippedThing> equippedAccessories = new List<EquippedThing>();
		public List<EquippedThing> equippedTattoos = new List<EquippedThing>();
	}

	EquipmentSet equipmentSet = new EquipmentSet();

	public EquipmentSet GetCurrentModeEquipmentSet()
	{
		return equipmentSet;
	}

	public EquipmentSet GetAuthoritativeEquipmentSet()
	{
		return equipmentSet;
	}

	/// <summary>Empties the set (ownership and worn items), keeping its authoritative flag.</summary>
	public void ResetCurrentModeEquipmentSet()
	{
		bool isAuthoritative = equipmentSet.isAuthoritative;
		equipmentSet = new EquipmentSet();
		equipmentSet.isAuthoritative = isAuthoritative;
	}
}
