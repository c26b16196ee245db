/*
 * Builds a horizontal row of pip children centred on this object, one per selectable item, and
 * lights the pip at the selected index. OnRegister and OnSelectionTypeChange both go through
 * CreatePips, which rebuilds the row only when the item count differs from the cached myPipsCount
 * and then lights a pip. OnSelectionChange only relights. Subclasses supply OnStart, which runs
 * from Start.
 */
using UnityEngine;

public abstract class FrontendDiscreteScrollPips : MonoBehaviour {
    public GameObject pipPrefab;
    /// <summary>
    /// -1 matches no real item count, so the first CreatePips call always builds the row.
    /// </summary>
    private int myPipsCount = -1;
    public int pipGap = 75;

    protected abstract void OnStart();

    public void OnSelectionTypeChange(int numItems)
    {
        CreatePips(numItems, 0);
    }

    public void OnSelectionChange(int selectionIndex)
    {
        SetPip(selectionIndex);
    }

    public void OnRegister(int numItems, int selectionIndex)
    {
        CreatePips(numItems, selectionIndex);
    }

    void Start () {
        OnStart();
    }

    /// <summary>
    /// Every child of this transform is treated as a pip, so only pips should be parented here; a
    /// negative index leaves all pips as they were.
    /// </summary>
    private void SetPip(int onIndex)
    {
        if (onIndex >= 0)
        {
            int numChildren = transform.childCount;
            for (int i = 0; i < numChildren; ++i)
            {
                FrontendDiscretePip pip = transform.GetChild(i).GetComponent<FrontendDiscretePip>();
                pip.SetPipOn(onIndex == i);
            }
        }
    }

    private void CreatePips(int totalNumber, int initialIndex)
    {
        if (myPipsCount != totalNumber)
        {
            DeletePips();
            // A count of 0 or 1 leaves the row empty, but myPipsCount still records it so the same
            // count will not rebuild again.
            if (totalNumber > 1)
            {
                if (totalNumber % 2 != 0)
                {
                    // 奇数个，中间一个在0点
                    int halfCount = totalNumber / 2;
                    // For 3 pips with pipGap 75, halfCount is 1 and x runs -75, 0, 75.
                    for (int i = -halfCount; i <= halfCount; ++i)
                    {
                        float xPos = i * pipGap;
                        CreateSinglePip(xPos);
                    }
                }
                else
                {
                    // 偶数个，两边各偏移半个间距
                    float halfGap = pipGap * 0.5f;
                    int halfCount = totalNumber / 2;
                    for (int i = -halfCount; i < 0; ++i)
                    {
                        // For 4 pips with pipGap 75, halfGap is 37.5 and halfCount is 2; this loop
                        // gives -112.5 and -37.5, the next gives 37.5 and 112.5, so spacing stays
                        // 75 and the row is centred on 0.
                        float xPos = (i + 1) * pipGap - halfGap;
                        CreateSinglePip(xPos);
                    }
                    for (int i = 1; i <= halfCount; ++i)
                    {
                        float xPos = (i - 1) * pipGap + halfGap;
                        CreateSinglePip(xPos);
                    }
                }
            }
            myPipsCount = totalNumber;
        }
        // Runs even when the count is unchanged, so re-registering with the same count still moves
        // the lit pip.
        SetPip(initialIndex);
    }

    private void DeletePips()
    {
        // Removes children one at a time from index 0 until none remain.
        while (transform.childCount > 0)
        {
            NGUITools.Destroy(transform.GetChild(0).gameObject);
        }
    }

    private void CreateSinglePip(float xPos)
    {
        GameObject pip = NGUITools.AddChild(gameObject, pipPrefab);
        // NGUITools.AddChild resets local scale under the new parent, so the prefab's own scale is
        // reapplied.
        pip.transform.localScale = pipPrefab.transform.localScale;
        pip.transform.localPosition = new Vector3(xPos, 0f, 0f);
    }
}
