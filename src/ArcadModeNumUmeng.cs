/*
 * In MainMenu it finds a child named "Label" and forces that label's text to a fixed string when
 * the object is enabled. A click sends "UmengCount" event 45.
 */
using UnityEngine;

public class ArcadModeNumUmeng : MonoBehaviour {
	public UILabel lablename;
	
	// Use this for initialization
	void Start () {
		if(Application.loadedLevelName=="MainMenu")
		{
			lablename=transform.FindChild("Label").GetComponent<UILabel>();
		}
	}
	
	void OnEnable () {
		// OnEnable runs before Start on first activation, so unless lablename is set in the
		// inspector, the text is only forced on later enables.
		if(lablename!=null)
		{
			if(Application.loadedLevelName=="MainMenu")
			{
				if(lablename.text!="挑战模式")
				{
					lablename.text="挑战模式";
				}
			}
		}
	}
	
	void OnClick()
	{
		AndroidStaticMethod.AndroidMethod("UmengCount",45);
	}
}
