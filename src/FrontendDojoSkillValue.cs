using UnityEngine;

[AddComponentMenu("Frontend/Dojo Skill Value")]
public class FrontendDojoSkillValue : MonoBehaviour
{
    private FrontendDojoMediator myMediator;
    private UISprite myFilledSprite;
    public CustomisationMgr.DojoSkillData.SkillType whichStat; // set this in the editior

	// Use this for initialization
	void Start ()
    {
        // The mediator and sprite are looked up once here, so each frame's Update only reads the
        // value for this bar's stat.
        myMediator = FrontendDojoMediator.GetFromCustomisationCentral();
        myFilledSprite = GetComponent<UISprite>();

        if (myFilledSprite == null)
        {
            "This should be placed on a gameobject that also has a UIFilledObject".LogErrorTime();
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Polled every frame, so the bar follows the mediator's value without any change
        // notification.
        myFilledSprite.fillAmount = myMediator.GetBarProgress(whichStat);
	}
}
