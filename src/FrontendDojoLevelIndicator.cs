/*
 * Fills this object's UISprite to the player's current skill level as a fraction of the skill's
 * maximum, and an optional shade sprite to one level below. RefreshDisplay is not called from
 * here, so the bars change only when another component calls it.
 */
using UnityEngine;

public class FrontendDojoLevelIndicator : MonoBehaviour
{
    private FrontendDojoMediator myMediator;

    private UISprite myFilledSprite;
    public UISprite shadeSprite;

    public CustomisationMgr.DojoSkillData.SkillType whichStat;
    // Use this for initialization
    void Awake()
    {
        myMediator = FrontendDojoMediator.GetFromCustomisationCentral();
        myFilledSprite = GetComponent<UISprite>(); // 获取当前组件UISprite对象引用
        if (myFilledSprite == null)
        {
            NTExtensions.LogErrorTime("This should be placed on a gameobject that also has a UIFilledObject");
        }
    } 
    public void RefreshDisplay() // 刷新技能页显示的属性显示
    {
        myFilledSprite.fillAmount = myMediator.GetLevelProgress(whichStat); // 设置进度条精灵，按比例充满显示（Image Type: Filled）

        if(shadeSprite != null)
        {
            // Level 3 of a maximum of 10 gives 0.3 on the main sprite and 0.2 here; levels 0 and 1
            // both give 0 here.
            shadeSprite.fillAmount = myMediator.GetLastLevelProgress(whichStat);
        }
    }
}
