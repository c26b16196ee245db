/*
 * Adds a fixed amount of gold or coin to the persistent player when clicked, then fires the
 * "onclick" event on the sibling PlayMaker FSM. The event fires only if the add reported no
 * network error. A flag blocks further clicks until one second after the add finishes.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Frontend/Earn Money")]
public class FrontendEarnMoney : MonoBehaviour
{
    public MoneyType moneyType;

    public int moneyCount = 10;

    private bool ifconnecting = false;

    private PlayMakerFSM fsm;

    CustomisationPlayer player;

    // Use this for initialization
    void Start()
    {
        fsm = gameObject.GetComponent<PlayMakerFSM>();
        ifconnecting = false;

        player = CustomisationPlayer.GetPersistentInstance();
    }

    void OnClick()
    {
        // Clicks made while an add is running or during the one-second cooldown are dropped, so
        // one click grants the amount at most once.
        if (ifconnecting)
            return;

        ifconnecting = true;

        StartCoroutine(waitAddMoney());
    }

    IEnumerator waitAddMoney()
    {
        if (moneyType == MoneyType.Gold)
        {
            yield return StartCoroutine(player.AddGoldEarned(moneyCount));
        }
        else if (moneyType == MoneyType.Coin)
        {
            yield return StartCoroutine(player.AddCoinEarned(moneyCount));
        }
       
        // The FSM event is skipped on a network error, but the cooldown and flag reset below still
        // run.
        if (!CustomisationPlayer.GetPersistentInstance().IFHaveErrorOnNet)
        {
            fsm.Fsm.Event("onclick");
        }
        yield return new WaitForSeconds(1);

        ifconnecting = false;
    }

    public enum MoneyType
    {
        Gold,
        Coin
    }
}
