/*
 * A condition that reports true at every trigger it overrides: floor completion, tower, district
 * and city entry, the main, gears, weapons, dojo and supplies menus, and skill power purchases. On
 * floor completion the true result also grows the base streak counter, so IsTrue then depends only
 * on frequency, downtime and the fire-once flag.
 */
using UnityEngine;

public class IGMAlwaysPass : IGMCondition
{
	public IGMAlwaysPass()
	{
	}


	public override void OnFloorComplete()
	{
		BaseDoFloorUpdate(true);
	}

	public override void OnTowerEntry(int districtID, int towerID)
	{
		BaseDoTowerEntryUpdate(true);
	}

	public override void OnDistrictEntry(int districtID)
	{
		BaseDoDistrictEntryUpdate(true);
	}

	public override void OnCityEntry()
	{
		BaseDoCityEntryUpdate(true);
	}

	public override void OnMainMenuEntry()
	{
		BaseDoMainMenuEntryUpdate(true);
	}

	public override void OnGearsMenuEntry()
	{
		BaseDoGearsMenuEntryUpdate(true);
	}

	public override void OnWeaponsMenuEntry()
	{
		BaseDoWeaponsMenuEntryUpdate(true);
	}

	public override void OnDojoMenuEntry()
	{
		BaseDoDojoMenuEntryUpdate(true);
	}

	public override void OnSuppliesMenuEntry()
	{
		BaseDoSuppliesMenuEntryUpdate(true);
	}

    public override void OnSkillPowerPurchase()
    {
        BaseDoSkillPowerPurchaseUpdate(true);
    }
}
