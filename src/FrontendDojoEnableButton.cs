/*
 * A click arms the delay trigger; once it fires, Update asks the mediator to show the root dojo UI
 * panel and disarms the trigger.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Dojo Enable Button")]
public class FrontendDojoEnableButton : MonoBehaviour {
    private FrontendDojoMediator myMediator;
    public FrontendDelayTrigger  delay; 
	// Use this for initialization
	void Start () {
        myMediator = FrontendDojoMediator.GetFromCustomisationCentral();
        // Cleared on start so no leftover armed state fires on the first frame.
        delay.Reset();
    }
	
	// Update is called once per frame
	void Update () {
        if (delay.IsTriggered())
        {// 如果触发布尔值为真
            Trigger();
        } 
    }

    void OnClick()
    {
        delay.Set();
    }

    private void Trigger()
    {
        myMediator.EnableUI();// 显示根UI面板
        delay.Reset();       
    }

    

}
