/*
 * Shows or hides registered dojo buy buttons each frame depending on whether their skill is
 * totally maxed, as reported by the mediator found at Start. Buttons register through SetEnabler,
 * which FrontendDojoBuyButton calls, and each ButtonToBeEnabled remembers its last state so
 * SetActive is called only when that state flips.
 */
using UnityEngine;
using System.Collections.Generic;

public class FrontendDojoBuyButtonEnabler : MonoBehaviour
{
    private FrontendDojoMediator myMediator;
    private List<ButtonToBeEnabled> buttons = new List<ButtonToBeEnabled>();
    private class ButtonToBeEnabled
    {
        private bool buttonEnabled;
        private UnityEngine.GameObject myGo;
        private CustomisationMgr.DojoSkillData.SkillType skillType;
        public ButtonToBeEnabled(UnityEngine.GameObject inMyGo, CustomisationMgr.DojoSkillData.SkillType inSkillType)
        {
            // Starts as enabled, so a button is only touched once its skill becomes maxed.
            buttonEnabled = true;
            myGo = inMyGo;
            skillType = inSkillType;
        }

        public UnityEngine.GameObject GetCurrentGo()
        {
            return myGo;
        }

        public void Update(FrontendDojoMediator myMediator)
        {
            // Maxed means neither coin nor gold has a next price.
            bool buttonShouldBeEnabled = !myMediator.IsTotallyMaxed(skillType);
            if (buttonShouldBeEnabled != buttonEnabled)
            {
                buttonEnabled = buttonShouldBeEnabled;
                NGUITools.SetActive(myGo, buttonEnabled);
            }
        }
    }

    public void SetEnabler(GameObject go, CustomisationMgr.DojoSkillData.SkillType skillType)
    {
        foreach (ButtonToBeEnabled button in buttons)
        {
            // A GameObject registered twice keeps its first skill type; the later call is ignored.
            if (button.GetCurrentGo() == go)
            {
                return;   // 检查按钮是否存在
            }
        }
        buttons.Add(new ButtonToBeEnabled(go, skillType));
    }

    void Start()
    {
        myMediator = FrontendDojoMediator.GetFromCustomisationCentral();
    }

    // Update is called once per frame
    void Update()
    {
        foreach (ButtonToBeEnabled button in buttons)
        {
            button.Update(myMediator);// 每帧更新，按钮更变
        }
    }
}
