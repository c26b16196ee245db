/// <summary>
/// Holds a level's district, tower and floor indexes and an endless flag, which the three-index
/// constructor sets false.
/// </summary>
public class CurrentLevelData
{
	public bool IsEndless;
	public int DistrictIndex;
	public int TowerIndex;
	public int FloorIndex;
	
	public CurrentLevelData()
	{
	}
	public CurrentLevelData(int DistrictIndex, int TowerIndex, int FloorIndex)
	{
		this.DistrictIndex = DistrictIndex;
		this.TowerIndex = TowerIndex;
		this.FloorIndex = FloorIndex;
		IsEndless = false;
	}
}
