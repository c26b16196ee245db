/*
 * Lists, for each character name, a subfolder and the equipment data strings tied to it.
 */
using UnityEngine;

public class GlobalEquipmentParameters : ScriptableObject
{	
	[System.Serializable]
	public class CharacterEquipment
	{
		public string characterName;
		public string subfolder;
		public string[] equipmentData;
	}
	
	public CharacterEquipment[] characterEquipment;
}
