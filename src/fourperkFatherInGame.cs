/*
 * Opens and runs the in-game perk purchase page. intilizes picks the page whose ID matches, fills
 * the title and three buttons, wires each button to DoFourPerks, hides the FlashPoint effect and
 * pauses the game. DoFourPerks checks whether the player can afford the option and then starts
 * WaitWWWmessage. That coroutine waits for the network deduction; on success it sets the perk's
 * counter, refreshes the in-game labels and charges the player locally. ifconnecting blocks new
 * purchases while a request is pending, and DoReturnGame restores the top bar and the effect and
 * unpauses the game.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class fourperkFatherInGame : MonoBehaviour
{
    [SerializeField]
    public List<FourPerksInGame> fourPerksObjAll = new List<FourPerksInGame>();
    private FourPerksInGame CurrentPerksPage;
    public UILabel TitleTextLabel;
    public List<GameObject> thereeUpgradeButton;
    public UnityIngameControl InGameControl;
    public List<fourPerksMethodInGame> MethodAllOnButton;
    public PlayMakerFSM UiRootFSM;
    private PlayMakerFSM fsm;
    private GameObject bloodFX;
    /// <summary>
    /// Set when a purchase starts; cleared on a failed affordability check or once the network call
    /// returns.
    /// </summary>
    private bool ifconnecting;
    public void intilizes(string FourItemUniqueID)
    {
        fsm = GetComponent<PlayMakerFSM>();
        UiRootFSM.Fsm.Event("enablefourperks");
        // The first entry with a matching ID wins; if none matches, CurrentPerksPage keeps the
        // page from the previous call.
        foreach (FourPerksInGame temp in fourPerksObjAll)
        {
            if (temp.FourItemUniqueID == FourItemUniqueID)
            {
                CurrentPerksPage = temp;
                break;
            }
        }
        if (Localization.instance == null)
        {
            Debug.LogError("Localization.instance hasnot exit");
            return;
        }
        TitleTextLabel.text = Localization.instance.Get(CurrentPerksPage.TitleTextDescriptionkey);
        // Fills exactly three buttons, so thereeUpgradeButton and ThereButtonItemMessage each need
        // at least three entries.
        for (int i = 0; i < 3; i++)
        {
            thereeUpgradeButton[i].transform.FindChild("Sprite_icon").GetComponent<UISprite>().spriteName = CurrentPerksPage.ThereButtonItemMessage[i].Sprite;
            // A positive gold price is shown with a "^" prefix; otherwise the coin price is shown
            // with "{", so gold 0 and coins 500 gives "{500".
            thereeUpgradeButton[i].transform.GetChild(0).GetChild(1).GetComponent<UILabel>().text = CurrentPerksPage.ThereButtonItemMessage[i].goldPrice>0?"^"+CurrentPerksPage.ThereButtonItemMessage[i].goldPrice:"{"+CurrentPerksPage.ThereButtonItemMessage[i].coinPrice;
        }

           doSeparateMethod(FourItemUniqueID);
           if (bloodFX == null)
           {
               bloodFX = GameObject.Find("FlashPoint").gameObject;
           }
           // The FlashPoint object is found once and cached, because GameObject.Find does not
           // return it while it is inactive, and DoReturnGame turns it back on.
           bloodFX.SetActive(false);
        GameObject.Find("Pause").SendMessage("OnClick");
    }

    private void doSeparateMethod(string UniquetID)
    {
        // Each of the four known IDs wires the buttons the same way. Button i gets index i and the
        // ID UniquetID + (i + 1), so "perk_Time" gives perk_Time1 to perk_Time3. Unregistering
        // first stops callbacks from piling up. An unknown ID leaves the buttons as they were.
        switch (UniquetID)
        {
            case "perk_Time":
                {
                    for (int i = 0; i < 3; i++)
                    {

                        MethodAllOnButton[i].Index = i;
                        MethodAllOnButton[i].swriveID = UniquetID + (i + 1);
                        MethodAllOnButton[i].UnRegisterMethod();
                        MethodAllOnButton[i].RegisterMethod(DoFourPerks);
                    }
                    break;
                }
            case "perk_Power":
                {
                    for (int i = 0; i < 3; i++)
                    {
                        MethodAllOnButton[i].Index = i; 
                        MethodAllOnButton[i].swriveID = UniquetID + (i + 1);
                        MethodAllOnButton[i].UnRegisterMethod();
                        MethodAllOnButton[i].RegisterMethod(DoFourPerks);
                    }
                    break;
                }
            case "perk_weapon":
                {
                    for (int i = 0; i < 3; i++)
                    {
                        MethodAllOnButton[i].Index = i;
                        MethodAllOnButton[i].swriveID = UniquetID + (i + 1);
                        MethodAllOnButton[i].UnRegisterMethod();
                        MethodAllOnButton[i].RegisterMethod(DoFourPerks);
                    }
                    break;
                }
            case "perk_blood":
                {
                    for (int i = 0; i < 3; i++)
                    {
                        MethodAllOnButton[i].swriveID = UniquetID + (i + 1);
                        MethodAllOnButton[i].Index = i;
                        MethodAllOnButton[i].UnRegisterMethod();
                        MethodAllOnButton[i].RegisterMethod(DoFourPerks);
                    }
                    break;
                }
        }
    }
    bool CanBuyOrNot(string  swriveID)
    {
        return true;
    }
    void DoFourPerks(int index,string swriveid)
    {
        if (ifconnecting)
            return;
        ifconnecting = true;
        CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
        // Coins are charged when coinPrice > 0, otherwise gold; coins 0 and gold 20 charges 20
        // gold.
        int consume = CurrentPerksPage.ThereButtonItemMessage[index].ifcoins ? CurrentPerksPage.ThereButtonItemMessage[index].coinPrice : CurrentPerksPage.ThereButtonItemMessage[index].goldPrice;
        bool ifcoin = CurrentPerksPage.ThereButtonItemMessage[index].ifcoins;
        if (player.CheckIfCanPurchase(consume, ifcoin))
        {
            ///连接服务器，验证购买信息 等待网络返回！
            StartCoroutine(WaitWWWmessage(consume, ifcoin ,index,swriveid));
        }
        else
        {
            // Clearing the flag here lets the player try again after the coin or gold failure
            // panel.
            ifconnecting = false;
            if (CurrentPerksPage.ThereButtonItemMessage[index].ifcoins)
            {
                FrontendCoinFailurePanel.Display();

            }
            else
            {
                FrontendGoldFailurePanel.Display();
            }
        }
    }
    void returnGame()
    {
        // fsm is only assigned in intilizes, so intilizes must run before this.
        fsm.Fsm.Event("Cancelbuy");
        ////返回状态机，继续游戏
    }
    void DoReturnGame()
    {
        // Undoes what intilizes set up: raises the top bar, shows the FlashPoint effect again,
        // unpauses and hides this page.
        GameObject.Find("TopBarController").GetComponent<PlayMakerFSM>().Fsm.Event("Top_Bar_Up");
        bloodFX.SetActive(true);
        GameObject.Find("UnPause").SendMessage("OnClick");
        gameObject.SetActive(false);
    }

    IEnumerator WaitWWWmessage(int price, bool ifcoins,int index,string swriveID)
    {
        CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
        // Waits for ConnectTheNetTOdelMoney to finish before reading the error flag, sending the
        // option ID, "REDUCE", the currency and the price.
        yield return StartCoroutine(player.ConnectTheNetTOdelMoney(swriveID, "chanel", "REDUCE", ifcoins ? "coin" : "gold", price));

        // Cleared whatever the result, so the next purchase can start.
        ifconnecting = false;
        if(!player.IFHaveErrorOnNet)
        {
                
               // Every case assigns 2 * index + 1 rather than adding to it, so buttons 0, 1 and 2
               // set the counter to 1, 3 and 5. Only the ID prefix picks the counter; the digit
               // suffix does not change the value.
               switch(swriveID)
               {
                   case "perk_Time1":
                   {
                       player.getsetTimesaAddTime = 2 * index + 1;
                       break;
                   }
                   case "perk_Time2":
                   {
                       player.getsetTimesaAddTime = 2 * index + 1;
                       break;
                   }
                   case "perk_Time3":
                   {
                       player.getsetTimesaAddTime = 2 * index + 1;
                       break;
                   }
                   case "perk_Power1":
                   {
                       player.getsetTimesaAddDamage = 2 * index + 1;
                       break;
                   }
                   case "perk_Power2":
                   {
                       player.getsetTimesaAddDamage = 2 * index + 1;
                       break;
                   }
                   case "perk_Power3":
                   {
                       player.getsetTimesaAddDamage = 2 * index + 1;
                       break;
                   }
                   case "perk_weapon1":
                   {
                       player.getsetTimesaAddWeaponTime = 2 * index + 1;
                       break;
                   }
                   case "perk_weapon2":
                   {
                       player.getsetTimesaAddWeaponTime = 2 * index + 1;
                       break;
                   }
                    case "perk_weapon3":
                   {
                       player.getsetTimesaAddWeaponTime = 2 * index + 1;
                       break;
                   }
                    case "perk_blood1":
                   {
                       player.getsetTimesaAddBlood = 2 * index + 1;
                       break;
                   }
                    case "perk_blood2":
                   {
                       player.getsetTimesaAddBlood = 2 * index + 1;
                       break;
                   }
                    case "perk_blood3":
                   {
                       player.getsetTimesaAddBlood = 2 * index + 1;
                       break;
                   }
               }
               // The labels are refreshed after the counter is set; AttemptPurchase then deducts
               // the price locally.
               InGameControl.RefurshLabel();
               player.AttemptPurchase(price, ifcoins);
        }
        else
        {
            // On a network error no counter is changed and nothing is charged; the error is only
            // logged.
            Debug.Log("wang luo you cuowu");
            yield return null;
        }


    }

}
