/*
 * Handles shop package purchases from UI clicks. Each Buy handler reads MainMenuShopItem_MONO from
 * the clicked object's parent, returns while effect[0] still plays, and checks affordability with
 * CheckIfCanPurchase. On success it starts LoginTheNetTobuy, which waits for the player's
 * GoNetToTestBuy request and, if no error was flagged, calls AttemptPurchase and then
 * OnSuccesMethod to grant the item matching SwriveId. An unaffordable item opens the coin or gold
 * failure panel through failed. Three handlers instead grant a free item directly at price 0,
 * playing the effect and signalling fsm.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class unityBuyPackage : MonoBehaviour
{
    /// <summary>
    /// Only element 0 is used, and it must be assigned, since every handler except
    /// BuyFillStamForever reads it first.
    /// </summary>
    public ParticleSystem[] effect;
    /// <summary>
    /// Cached in Start, and handlers refetch it while it is still null. LoginTheNetTobuy relies on
    /// it already being set by the handler that started it.
    /// </summary>
    protected CustomisationPlayer player;
    /// <summary>
    /// Receives "waitfoUnityPanelbuyclick" after a free grant, while paid grants in OnSuccesMethod
    /// send no event.
    /// </summary>
    public PlayMakerFSM fsm;
    void Start ()
    {
        player = CustomisationPlayer.GetPersistentInstance();
    }
    /// <summary>
    /// The clicked GameObject must be a child of the shop item, since the component is read from
    /// its parent, and a missing component aborts silently.
    /// </summary>
    public void BuyPackagePerkAmmon( GameObject values )
    {
        MainMenuShopItem_MONO valus = values.transform.parent.GetComponent<MainMenuShopItem_MONO>();
        if (valus == null)
            return;
       
        ParticleSystem thiseffect = effect[0];
        // Clicks are ignored while the success effect is still playing.
        if (thiseffect.isPlaying)
          return;

        if (player == null)
            player = CustomisationPlayer.GetPersistentInstance();
 
        // This only checks affordability. The charge attempt is AttemptPurchase in
        // LoginTheNetTobuy, which runs only after the network step reports no error.
        if (player.CheckIfCanPurchase(valus.getPrices(), valus.ifcoin(), false, string.Empty))
		{
             StartCoroutine(LoginTheNetTobuy(valus.getPrices(), valus.ifcoin(), valus.SwriveId));
		}
        else
        {
            failed(valus.ifcoin());
        }
      
    }

    public void BuyPackageDoubleLives(GameObject values)
    {
        // Same flow as BuyPackagePerkAmmon. What is granted depends only on SwriveId in
        // OnSuccesMethod, not on which handler was clicked.
        MainMenuShopItem_MONO valus = values.transform.parent.GetComponent<MainMenuShopItem_MONO>();
        if (valus == null)
            return;
        Debug.Log(valus.SwriveId);
        ParticleSystem thiseffect = effect[0];
        if (thiseffect.isPlaying)
            return;
        if (player == null)
            player = CustomisationPlayer.GetPersistentInstance();
        if (player.CheckIfCanPurchase(valus.getPrices(), valus.ifcoin(), false, string.Empty))
        {
            StartCoroutine(LoginTheNetTobuy(valus.getPrices(), valus.ifcoin(), valus.SwriveId));
        }
        else
        {
            failed(valus.ifcoin());
        }
    }

    public void BuyPackagePerkInvi(GameObject values)
    {
        MainMenuShopItem_MONO valus = values.transform.parent.GetComponent<MainMenuShopItem_MONO>();
        if (valus == null)
            return;
        
        ParticleSystem thiseffect = effect[0];
        if (thiseffect.isPlaying)
            return;
        if (player == null)
            player = CustomisationPlayer.GetPersistentInstance();
     
        if (player.CheckIfCanPurchase(valus.getPrices(), valus.ifcoin(), false, string.Empty))
        {
            StartCoroutine(LoginTheNetTobuy(valus.getPrices(), valus.ifcoin(), valus.SwriveId));
        }
        else
        {
            failed(valus.ifcoin());
        }
    }

    public void BuyPackagePerkHand(GameObject values)
    {
        MainMenuShopItem_MONO valus = values.transform.parent.GetComponent<MainMenuShopItem_MONO>();
        if (valus == null)
            return;
        Debug.Log(valus.SwriveId);
        ParticleSystem thiseffect = effect[0];
        if (thiseffect.isPlaying)
            return;
        if (player == null)
            player = CustomisationPlayer.GetPersistentInstance();
      
        if (player.CheckIfCanPurchase(valus.getPrices(), valus.ifcoin(), false, string.Empty))
        {
            StartCoroutine(LoginTheNetTobuy(valus.getPrices(), valus.ifcoin(), valus.SwriveId));
        }
        else
        {
            failed(valus.ifcoin());
        }
    }

    public void BuyPackagePerkKick(GameObject values)
    {
        MainMenuShopItem_MONO valus = values.transform.parent.GetComponent<MainMenuShopItem_MONO>();
        if (valus == null)
            return;
        
        ParticleSystem thiseffect = effect[0];
        if (thiseffect.isPlaying)
            return;
        if (player == null)
            player = CustomisationPlayer.GetPersistentInstance();
      
        // A price of 0 grants SetFivePerks(4, 2) here with no affordability check or network step.
        // This is the same grant that OnSuccesMethod gives for ITEM_CP05.
        if (valus.getPrices() == 0)  //说明我们是里面的特殊道具
        {
            player.SetFivePerks(4, 2);
            if (!thiseffect.isPlaying)
                thiseffect.Play();
            fsm.SendEvent("waitfoUnityPanelbuyclick");
        }
        else if (player.CheckIfCanPurchase(valus.getPrices(), valus.ifcoin(), false, string.Empty))
        {
            StartCoroutine(LoginTheNetTobuy(valus.getPrices(), valus.ifcoin(), valus.SwriveId));
        }
        else
        {
            failed(valus.ifcoin());
        }
    }

    public void BuyPackageAddBlood(GameObject values)
    {
        MainMenuShopItem_MONO valus = values.transform.parent.GetComponent<MainMenuShopItem_MONO>();
        if (valus == null)
            return;
        Debug.Log(valus.SwriveId);
        ParticleSystem thiseffect = effect[0];
        if (thiseffect.isPlaying)
            return;
        if (player == null)
            player = CustomisationPlayer.GetPersistentInstance();
       
        if (player.CheckIfCanPurchase(valus.getPrices(), valus.ifcoin(), false, string.Empty))
        {
            StartCoroutine(LoginTheNetTobuy(valus.getPrices(), valus.ifcoin(), valus.SwriveId));
        }
        else
        {
            failed(valus.ifcoin());
        }
        
    }

    public void BuyPackageWeaponTime(GameObject values)
    {
        MainMenuShopItem_MONO valus = values.transform.parent.GetComponent<MainMenuShopItem_MONO>();
        if (valus == null)
            return;
        ParticleSystem thiseffect = effect[0];
        if (thiseffect.isPlaying)
            return;
       
        if (player == null)
            player = CustomisationPlayer.GetPersistentInstance();
        if (player.CheckIfCanPurchase(valus.getPrices(), valus.ifcoin(), false, string.Empty))
        {
            // Here the free case is tested only after CheckIfCanPurchase accepts price 0, and its
            // grant matches ITEM_PR01.
            if (valus.getPrices() == 0)  //说明我们是免费道具
            {
                player.getsetTimesaAddWeaponTime = 1;          
                if (!thiseffect.isPlaying)
                    thiseffect.Play();
                fsm.SendEvent("waitfoUnityPanelbuyclick");
            }
            else
            {
                  StartCoroutine(LoginTheNetTobuy(valus.getPrices(), valus.ifcoin(), valus.SwriveId));                    
            }                
        }
        else
        {
            failed(valus.ifcoin());
        }
       
    }

    public void BuyPackageAddDamage(GameObject values)
    {
        MainMenuShopItem_MONO valus = values.transform.parent.GetComponent<MainMenuShopItem_MONO>();
        if (valus == null)
            return;
        Debug.Log(valus.SwriveId);
        ParticleSystem thiseffect = effect[0];
        if (thiseffect.isPlaying)
            return;
        if (player == null)
            player = CustomisationPlayer.GetPersistentInstance();
        
        // The free case comes before the affordability check and returns, so it skips
        // CheckIfCanPurchase, and its grant matches ITEM_PR03.
        if (valus.getPrices() == 0)  //说明我们是免费道具
        {
            player.getsetTimesaAddDamage = 1;
            if (!thiseffect.isPlaying)
                thiseffect.Play();
            fsm.SendEvent("waitfoUnityPanelbuyclick");
            return;
        }
        if (player.CheckIfCanPurchase(valus.getPrices(), valus.ifcoin(), false, string.Empty))
        {
            StartCoroutine(LoginTheNetTobuy(valus.getPrices(), valus.ifcoin(), valus.SwriveId));
        }
        else
        {
            failed(valus.ifcoin());
        }
       
    }

    public void BuyPackageAddTime(GameObject values)
    {
        MainMenuShopItem_MONO valus = values.transform.parent.GetComponent<MainMenuShopItem_MONO>();
        if (valus == null)
            return;
        ParticleSystem thiseffect = effect[0];
        if (thiseffect.isPlaying)
            return;
        if (player == null)
            player = CustomisationPlayer.GetPersistentInstance();
		
        if (player.CheckIfCanPurchase(valus.getPrices(), valus.ifcoin(), false, string.Empty))
        {
			StartCoroutine(LoginTheNetTobuy(valus.getPrices(), valus.ifcoin(), valus.SwriveId));
		}
        else
        {
            failed(valus.ifcoin());
        }
       
    }

    /// <summary>
    /// There is no effect guard or affordability check here: the shop item serves only as a null
    /// check, and the purchase goes to the Android side with fixed arguments.
    /// </summary>
    public void BuyFillStamForever(GameObject values)//填充无限耐力 for android pay
    {
        MainMenuShopItem_MONO valus = values.transform.parent.GetComponent<MainMenuShopItem_MONO>();
        if (valus == null)
            return;
        AndroidStaticMethod.AndroidGoldCoinMethod("Purchase", 6, 0);
    }

    /// <summary>
    /// Same flow as the generic handlers, and the stamina grant that follows depends on the item's
    /// SwriveId in OnSuccesMethod.
    /// </summary>
    public void FillStam(GameObject values)   // 非锁无线耐力那个包 
    {
        MainMenuShopItem_MONO valus = values.transform.parent.GetComponent<MainMenuShopItem_MONO>();
        if (valus == null)
            return;
        ParticleSystem thiseffect = effect[0];
        if (thiseffect.isPlaying)
            return;
        if (player == null)
            player = CustomisationPlayer.GetPersistentInstance();
        if (player.CheckIfCanPurchase(valus.getPrices(), valus.ifcoin(), false, string.Empty))
        {
            Debug.Log( valus.getPrices());
            StartCoroutine(LoginTheNetTobuy(valus.getPrices(), valus.ifcoin(), valus.SwriveId));
        }
        else
        {
            failed(valus.ifcoin());
        }

    }
    /// <summary>
    /// ifcoin true opens the coin failure panel and false the gold one, matching the currency
    /// string chosen in LoginTheNetTobuy.
    /// </summary>
    void failed(bool ifcoin)
    {
        if (ifcoin)
        {
            FrontendCoinFailurePanel.Display();
        }
        else
        {
            FrontendGoldFailurePanel.Display();
        }
    }


    /// <summary>
    /// Yielding on the nested coroutine makes this wait until GoNetToTestBuy finishes before
    /// reading its error flag. The currency string is "coin" when ifcoins is true, otherwise
    /// "gold". On a network error only the message is logged: no failure panel opens and
    /// AttemptPurchase is not called. price and swriveid are the values captured at click time.
    /// </summary>
    public IEnumerator LoginTheNetTobuy(int price, bool ifcoins,string  swriveid)
    {
        yield return StartCoroutine(CustomisationPlayer.GetPersistentInstance().GoNetToTestBuy("url",swriveid,ifcoins?"coin":"gold","chanel",1f));
      
        if (CustomisationPlayer.GetPersistentInstance().IFHaveErrorOnNet)
        {

            Debug.Log("错误 的提示   " + CustomisationPlayer.GetPersistentInstance().NETErrorMessage);       
        }
        else  
        {

            // The grant runs only when AttemptPurchase returns true, and a false result ends the
            // coroutine with no feedback.
            if (player.AttemptPurchase(price, ifcoins, false))//成功的话
            {
                OnSuccesMethod(swriveid);
            }
        }
    }

    /// <summary>
    /// Plays the success effect, which blocks new clicks until it ends, then grants by id.
    /// </summary>
    void OnSuccesMethod(string UniqueString)
    {

        ParticleSystem thiseffect = effect[0];
        if (!thiseffect.isPlaying)
            thiseffect.Play();

        switch (UniqueString)
        {
            // Ids come in pairs per grant. CP pairs share SetFivePerks' first argument and pass 2
            // or 5 as the second, while PR and HP pairs assign 1 or 3, except ITEM_PR08, which
            // assigns 5.
            case ("ITEM_CP05"):
                player.SetFivePerks(4, 2);
                break;
            case ("ITEM_CP06"):
                player.SetFivePerks(4, 5);
                break;
            case ("ITEM_CP07"):
                player.SetFivePerks(2, 1);
                break;
            case ("ITEM_CP08"):
                player.SetFivePerks(2, 5);
                break;
            case ("ITEM_CP09"):
                player.SetFivePerks(0, 2);
                break;
            case ("ITEM_CP10"):
                player.SetFivePerks(0, 5);
                break;
            case ("ITEM_CP04"):
                player.SetFivePerks(3, 5);
                break;
            case ("ITEM_CP03"):
                player.SetFivePerks(3, 2);
                break;
            case ("ITEM_CP01"):
                player.SetFivePerks(1, 2);
                break;
            case ("ITEM_CP02"):
                player.SetFivePerks(1, 5);
                break;
            case ("ITEM_PR01"):
                player.getsetTimesaAddWeaponTime = 1;
                break;
            case ("ITEM_PR02"):
                player.getsetTimesaAddWeaponTime = 3;
                break;
            case ("ITEM_PR03"):
                player.getsetTimesaAddDamage = 1;
                break;
            case ("ITEM_PR04"):
                player.getsetTimesaAddDamage = 3;
                break;
            case ("ITEM_PR05"):
                player.getsetTimesaAddTime = 1;
                break;
            case ("ITEM_PR06"):
                player.getsetTimesaAddTime = 3;
                break;
            case ("ITEM_PR07"):
                player.getsetTimesaAddBlood = 1;
                break;
            case ("ITEM_PR08"):
                player.getsetTimesaAddBlood = 5;
                break;
            // ITEM_HP01 matches a case but grants nothing.
            case ("ITEM_HP01"):
                break;
            case ("ITEM_HP02"):
                player.getsetStaminaSmall = 1;
                break;
            case ("ITEM_HP03"):
                player.getsetStaminaSmall = 3;
                break;
            case ("ITEM_HP04"):
                player.getsetStaminaBig = 1;
                break;
            case ("ITEM_HP05"):
                player.getsetStaminaBig = 3;
                break;

            // An id without a case has already played the effect and passed AttemptPurchase, yet
            // receives no grant.
            default:
                Debug.Log("这里 是耐力 没有添加呢  ");
                break;
 
        }

    
    }
}
