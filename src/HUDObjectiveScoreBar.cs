/*
 * Fills a score bar and three stars for the current floor. Start records the latest level's
 * district, tower and floor and reads that floor's score cutoffs from the map data. It then either
 * shows a full static bar or subscribes to score events, recomputing the fill, tracker position
 * and wanted stars on each one. Star changes are kept in a flag array and applied to the star
 * objects in Update; crossings are reported to a PlayMaker FSM.
 */
using UnityEngine;

public class HUDObjectiveScoreBar : MonoBehaviour
{
    public UISprite progressBar;

    public UISprite[] filledStars;
    bool[] wantFilledStars;

    public UILabel[] scoreLabels;

    public GameObject trackerObject;
    public GameObject widthGuide;
    public Vector3 trackerHomePosition;
    Vector3 trackerCurrentPosition;

    public bool isStatic;

    int district;
    int tower;
    int floor;

    const float FillSection = 0.33333334f;

    float greatScoreThreshold;
    float averageScoreThreshold;
    float lowScoreThreshold;

    public PlayMakerFSM fsm;

    void Start()
    {
        CurrentLevelData ld = SingletonBehaviour<LevelManager>.Instance.LatestLevel;
        SetFloorInfo(ld.DistrictIndex, ld.TowerIndex, ld.FloorIndex);

        // Must be allocated before CalculateFill, which writes indices 0 to 2, so at least three
        // stars are required.
        wantFilledStars = new bool[filledStars.Length];

        if (!isStatic) SingletonBehaviour<ScoreManager>.Instance.ScoreAdded += DoFill;

        trackerCurrentPosition = new Vector3(trackerHomePosition.x, trackerHomePosition.y, trackerHomePosition.z);

        FillLabels();
        if (isStatic) SetStaticFill();
        else CalculateFill();
    }

    void Update()
    {
        if (wantFilledStars != null)
        {
            for (int i = 0; i < wantFilledStars.Length; i++)
            {
                if (filledStars[i].gameObject.activeSelf != wantFilledStars[i])
                {
                    filledStars[i].gameObject.SetActive(wantFilledStars[i]);
                }
            }
        }
    }

    public void SetFloorInfo(int _district, int _tower, int _floor)
    {
        district = _district;
        tower = _tower;
        floor = _floor;
    }

    /// <summary>
    /// On first activation this runs before Start, so the floor indices are still 0 and
    /// wantFilledStars is null unless the bar is static; the null checks cover that case, and Start
    /// then recomputes.
    /// </summary>
    void OnEnable()
    {
        FillLabels();
        if (isStatic) SetStaticFill();
        else CalculateFill();
    }

    void FillLabels()
    {
        CustomisationMapData mapData = CustomisationMapData.GetPersistentInstance();

        if (mapData != null)
        {
            // The map data is indexed from 1, hence the +1 on each stored index; this local
            // variable hides the floor field, so this.floor refers to the stored index.
            CustomisationMapData.MapFloor floor = mapData.GetFloorData(district + 1, tower + 1, this.floor + 1);

            greatScoreThreshold = floor.floorData.greatScoreCutoff;
            averageScoreThreshold = floor.floorData.mediumScoreCutoff;
            lowScoreThreshold = floor.floorData.lowScoreCutoff;
        }
    }

    void SetStaticFill()
    {
        progressBar.fillAmount = 1.0f;

        wantFilledStars = new bool[filledStars.Length];
        for (int i = 0; i < filledStars.Length; i++)
        {
            wantFilledStars[i] = true;
        }
    }

    void DoFill(float currentScore)
    {
        CalculateFill();
    }

    void CalculateFill()
    {
        // The score is floored first. For example, with a great cutoff of 3000, a score of 1500.7
        // becomes 1500 and gives a fill of 0.5.
        float currentScore = Mathf.FloorToInt(SingletonBehaviour<ScoreManager>.Instance.CurrentScore);

        float localBarOldAmount = progressBar.fillAmount;
        progressBar.fillAmount = currentScore / greatScoreThreshold;
        // ScoreBarFilled fires only on the update where the fill reaches 1 from below.
        if (localBarOldAmount < 1 && progressBar.fillAmount >= 1)
        {
            fsm.Fsm.Event("ScoreBarFilled");
        }

        if (trackerObject != null)
        {
            trackerCurrentPosition.x = trackerHomePosition.x + progressBar.fillAmount * widthGuide.transform.localScale.x;
            trackerObject.transform.localPosition = trackerCurrentPosition;
        }

        if (wantFilledStars != null)
        {
            // Star tests are strict, so a score equal to a cutoff does not fill that star, even
            // though reaching the great cutoff fills the bar. Each Reached event fires only when a
            // star turns on, and a star turns off again if the score falls back to or below its
            // cutoff.
            if (currentScore > lowScoreThreshold)
            {
                if (!wantFilledStars[0])
                {
                    fsm.Fsm.Event("LowStarReached");
                }
                wantFilledStars[0] = true;
            }
            else wantFilledStars[0] = false;

            if (currentScore > averageScoreThreshold)
            {
                if (!wantFilledStars[1])
                {
                    fsm.Fsm.Event("MediumStarReached");
                }
                wantFilledStars[1] = true;
            }
            else wantFilledStars[1] = false;

            if (currentScore > greatScoreThreshold)
            {
                if (!wantFilledStars[2])
                {
                    fsm.Fsm.Event("HighStarReached");
                }
                wantFilledStars[2] = true;
            }
            else wantFilledStars[2] = false;
        }
    }

    void OnDestroy()
    {
        if (SingletonBehaviour<ScoreManager>.Instance != null && !isStatic) SingletonBehaviour<ScoreManager>.Instance.ScoreAdded -= DoFill;
    }
}
