/// <summary>
/// Keeps five CurrentLevelData records, each filled by the constructor so none starts null. The Set
/// methods replace a record with a new instance built from district, tower and floor. The IsEndless
/// setters change the current record in place, so they must follow the matching Set call, or the
/// flag goes onto a record that is then replaced. The Reset methods restore a default record.
/// LastTowerVisitedLevel is assigned only in the constructor.
/// </summary>
public class HistoricalLevelDataContainer
{
    public HistoricalLevelDataContainer()
    {
        justPlayedLevel = new CurrentLevelData();
        LatestLevel = new CurrentLevelData();
        LatestCompletedLevel = new CurrentLevelData();
        LastCompletedLevel = new CurrentLevelData();
        LastTowerVisitedLevel = new CurrentLevelData();
    }

    public CurrentLevelData justPlayedLevel { get; private set; }
    public CurrentLevelData LatestLevel { get; private set; }
    public CurrentLevelData LatestCompletedLevel { get; private set; }
    public CurrentLevelData LastCompletedLevel { get; private set; }
    public CurrentLevelData LastTowerVisitedLevel { get; private set; }

    public void SetJustPlayedLevel(int district, int tower, int floor)
    {
        justPlayedLevel = new CurrentLevelData(district, tower, floor);
    }

    public void SetJustPlayedLevelIsEndless()
    {
        justPlayedLevel.IsEndless = true;
    }

    public void ResetJustPlayedLevel()
    {
        justPlayedLevel = new CurrentLevelData();
    }

    public void SetLatestLevel(int district, int tower, int floor)
    {
        LatestLevel = new CurrentLevelData(district, tower, floor);
    }

    public void SetLatestLevelIsEndless()
    {
        LatestLevel.IsEndless = true;
    }

    public void ResetLatestLevel()
    {
        LatestLevel = new CurrentLevelData();
    }

    public void SetLatestCompletedLevel(int district, int tower, int floor)
    {
        LatestCompletedLevel = new CurrentLevelData(district, tower, floor);
    }

    public void SetLastCompletedLevel(int district, int tower, int floor)
    {
        LastCompletedLevel = new CurrentLevelData(district, tower, floor);
    }
}
