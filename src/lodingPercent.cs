/*
 * Shows the progress of a registered AsyncOperation as progress * 100 + 5, capped at 99, so 0.5
 * shows 55 and 0.95 shows 99. It also shows labelPercent while loading.
 */
using UnityEngine;

public class lodingPercent : MonoBehaviour
{
    private UILabel precentText;
    public GameObject labelPercent;
    private AsyncOperation async;
    // Use this for initialization
    void Start()
    {
        precentText = GetComponent<UILabel>();
    }

    // Update is called once per frame
    void Update()
    {
        if (async != null && !async.isDone)
        {
            precentText.text = "" + Mathf.Min(99,(int)(async.progress * 100) + 5);
            labelPercent.SetActive(true);
        }

    }

    public void RegesterAsync(AsyncOperation asynocobj)
    {
        async = asynocobj;
    }
}
