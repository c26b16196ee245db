/*
 * Condition true when current stamina is exactly zero, checked at floor completion, at tower,
 * district and city entry, and at main and supplies menu entry.
 */
using UnityEngine;
using System;

public class IGMOutOfStamina : IGMCondition
{
	public IGMOutOfStamina()
	{
	}


	//Combines test for Floor, Tower and City
	private Boolean DoMyTest()
	{
		Boolean outOfStamina = (StaminaBridge.Instance.CurrentStamina == 0);
		return outOfStamina;
	}

	public override void OnFloorComplete()
	{
		BaseDoFloorUpdate(DoMyTest());
	}

	public override void OnTowerEntry(int districtID, int towerID)
	{
		// Tower entry goes through the floor update, so it also advances the true-streak counter
		// and counts down downtime as a completed floor does.
		BaseDoFloorUpdate(DoMyTest());
	}

	public override void OnDistrictEntry(int districtID)
	{
		BaseDoDistrictEntryUpdate(DoMyTest());
	}

	public override void OnCityEntry()
	{
		BaseDoCityEntryUpdate(DoMyTest());
	}

	public override void OnMainMenuEntry()
	{
		BaseDoMainMenuEntryUpdate(DoMyTest());
	}

	public override void OnSuppliesMenuEntry()
	{
		BaseDoSuppliesMenuEntryUpdate(DoMyTest());
	}
}
