/*
 * When clicked, sends OnClick to each GameObject in redirectTargets in array order, skipping null
 * targets. It follows the shared delay flow: at once for an instant delay, from Update when the
 * delay fires, or from OnDisable if still pending.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Arbitary Redirect Sequence")]
public class FrontendArbitaryRedirectSequence : MonoBehaviour
{
    public GameObject[] redirectTargets;


    public FrontendDelayTrigger delay = new FrontendDelayTrigger();

	void Start()
	{
		delay.Reset();
	}

	void Update()
	{
		if(delay.IsTriggered())
		{
			Trigger();
		}
	}

	void OnClick()
	{
		delay.Set();

		if(delay.IsInstant())
		{
			Trigger();
		}
	}

	void OnDisable()
	{
		if(delay.IsSet())
		{
			Trigger();
		}
	}


	void Trigger()
	{
		delay.Reset();
        if(enabled)
        {
            foreach(GameObject target in redirectTargets)
            {
                if(target != null)
                {
                    target.SendMessage("OnClick");
                }
            }
        }
	}
}
