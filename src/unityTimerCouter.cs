/*
 * Counts the static StartTime down once per accumulated real-time second while the level is not
 * paused, and shows it on this UILabel. At zero it hides itself and sends "CanelPowerUnityAdd" to
 * unityControl.
 */
using UnityEngine;

public class unityTimerCouter : MonoBehaviour {
    public static int StartTime;//开始的时间
    private UILabel thisUilabel;
    private float timeBegin;
    private float timeMiddle;

    public GameObject unityControl;
    void Start()
    {
        timeBegin = Time.realtimeSinceStartup;
        thisUilabel = this.GetComponent<UILabel>();
    }

    void FixedUpdate()
    {
       
        if (!LevelManager.Instance.PauseTimeinLevel)
        {
            if (StartTime > 0)
            {
                timeMiddle += Time.realtimeSinceStartup - timeBegin;
                // Resetting to 0 drops the overshoot: 1.03 s counts one second and loses 0.03 s.
                if (timeMiddle >= 1)
                {
                    StartTime--;
                    timeMiddle = 0;
                }
            }

            else//这里 倒计时完毕了
            {
                StartTime = 0;
                this.gameObject.SetActive(false);
                unityControl.SendMessage("CanelPowerUnityAdd");
            }
            thisUilabel.text = "" + StartTime;
        }
        // This runs even while paused, so paused time is never counted later.
        timeBegin = Time.realtimeSinceStartup;

    }

    void OnEnable()
    {
        Start();
    }
}
