/*
 * Shows the skill's current level as localized "LevelN" text, polling the mediator every frame but
 * rewriting the label only when the level changes.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Dojo Level Label")]
public class FrontendDojoLevelLabel : MonoBehaviour {
    public CustomisationMgr.DojoSkillData.SkillType skillType;//技能类型，力量or防守
    private FrontendDojoMediator myMediator;//中介
    private UILabel myLabel;//标签显示
    /// <summary>
    /// -1 differs from any real level, so the first Update writes the label; while the mediator has
    /// no skill data it also returns -1, leaving the label untouched.
    /// </summary>
    private int setLevel = -1;//设置等级，初始值-1，方便计算
    // Use this for initialization
    void Start () {
        // 实例化与UILabel标签
        myMediator = FrontendDojoMediator.GetFromCustomisationCentral();
        myLabel = GetComponent<UILabel>();
        if(myLabel == null)
        {
            NTExtensions.LogErrorTime("FrontendDojoLevelLabel should be on the same game object as a UILabel");
        }
    }
	
	// Update is called once per frame
	void Update () {
        int newSkillLevel = myMediator.GetSkillLevel(skillType);
        if(newSkillLevel != setLevel)
        {
            myLabel.text = string.Format(Localization.instance.Get("LevelN"), newSkillLevel);
            myLabel.MarkAsChanged();
            setLevel = newSkillLevel;
        }
	}
}
