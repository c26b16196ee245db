/*
 * Unity component that, when it receives OnClick, passes its stored response to the stored
 * callback; until SetOnClickCallback is called, a click does nothing.
 */
using UnityEngine;

public class IGMButton : MonoBehaviour
{
	public delegate void CallbackOnClick(IGMManager.ButtonResponse buttonResponse);

	CallbackOnClick callback = null;
	IGMManager.ButtonResponse response = IGMManager.ButtonResponse.BR_Acknowledge;

	public void SetOnClickCallback(CallbackOnClick newCallback, IGMManager.ButtonResponse newResponse)
	{
		callback = newCallback;
		response = newResponse;
	}

	void OnClick()
	{
		if (callback != null)
		{
			callback(response);
		}
	}
}
