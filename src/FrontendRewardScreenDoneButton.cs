/*
 * Handles the success-screen done button by running the mediator's completion coroutine and, if no
 * network error was flagged, sending onclick to the PlayMaker FSM.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Frontend/Reward Screen Done Button")]
public class FrontendRewardScreenDoneButton : MonoBehaviour
{
    FrontendRewardMediator myMediator = null;

    FrontendEffectsButtonTrigger effects = null;

    public bool ifInConnecting = false;

	PlayMakerFSM fsm;

    // Use this for initialization
    void Start()
    {
        ifInConnecting = false;
        myMediator = FrontendRewardMediator.GetFromCustomisationCentral();
        effects = gameObject.GetComponent<FrontendEffectsButtonTrigger>();

		if(gameObject.GetComponent<PlayMakerFSM>() != null)
		{
			fsm = gameObject.GetComponent<PlayMakerFSM>();
		}
    }

    void OnClick()
    {

        // ifInConnecting blocks repeat clicks from the click until 0.65 seconds after the
        // mediator's coroutine ends.
        if (ifInConnecting)
        {
            return;
        }

        ifInConnecting = true;
        StartCoroutine(waitWWWmessage());
    }

    private IEnumerator waitWWWmessage()
    {
        // When button effects are present, the mediator's total-money handler is hooked to their
        // finish event before the completion coroutine starts.
        if (effects != null) { effects.OnEffectsFinish += myMediator.OnTotalMoneyFinished; }

        yield return StartCoroutine(myMediator.OnSuccessScreenDone());

        if (CustomisationPlayer.GetPersistentInstance().IFHaveErrorOnNet == false)
        {
            fsm.Fsm.Event("onclick");
        }
       

        yield return new WaitForSeconds(0.65f);

        ifInConnecting = false;
    }
}
