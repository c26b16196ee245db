/*
 * Button that, once Setup binds it to a modal dialogue and a result, sends that result to the
 * dialogue when clicked.
 */
using UnityEngine;

public class FrontendModalResultButton : MonoBehaviour {

	private FrontendOverrideWarningModal modalDialogue;
	private bool result;
	
	public void Setup(FrontendOverrideWarningModal owningDialogue, bool returningResult)
	{
		modalDialogue = owningDialogue;
		result = returningResult;
	}
	
	void OnClick()
	{
		modalDialogue.SendResult(result);
	}
}
