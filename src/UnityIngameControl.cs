/*
 * Handles the in-game taps for four consumable perks: add time, heal, reset the weapon cooldown,
 * and a kick and punch power boost. Each handler checks a game condition first and then asks the
 * persistent player state for a perk charge through its GetPower method. When that succeeds, the
 * handler records the use on AutoCtrol, plays an effect and a sound, and updates the perk's
 * counter label. When it fails, the handler pauses the game through the "Pause" object and calls
 * the Android purchase bridge with its own number. CanelPowerUnityAdd undoes what BecomingStronger
 * applies, and ifunityPowerAdd records whether the boost is on.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnityIngameControl : MonoBehaviour
{
    /// <summary>
    /// Cached in Start; most handlers fetch it again if it is still null, so a tap that comes
    /// before Start still works.
    /// </summary>
    private CustomisationPlayer playerState;
    private PlayerController UGCplayerControl;
    public GameObject PowerTextObj;
    public PlayMakerFSM FsminTutorial;
    public GameObject UnityAddPatircularGameObject;
    public fourperkFatherInGame OnBuyFailed;
    public PlayMakerFSM TopbarControlFSM;
    public AudioClip UseSlowWeaponTimeSounds;
    public AudioClip UseAddBloodSounds;
    public AudioClip UseADDDamageSounds;
    public AudioClip UseTimeSounds;
    /// <summary>
    /// Needs at least four labels, indexed by perk: 0 time, 1 blood, 2 damage, 3 weapon time.
    /// </summary>
    public List<UILabel> TestLabel = new List<UILabel>();
    void Start()
    {
        playerState = CustomisationPlayer.GetPersistentInstance();
        // Clearing the flag at level start lets BecomingStronger apply the boost once.
        playerState.ifunityPowerAdd = false;
        TopbarControlFSM = GameObject.Find("TopBarController").GetComponent<PlayMakerFSM>();
        RefurshLabel();
    }

    public void RefurshLabel()
    {
        // Counts are capped at 99 for display, so 150 charges shows "99".
        TestLabel[0].text = "" + Mathf.Min(99, playerState.getsetTimesaAddTime);
        TestLabel[1].text = "" + Mathf.Min(99, playerState.getsetTimesaAddBlood);
        TestLabel[2].text = "" + Mathf.Min(99, playerState.getsetTimesaAddDamage);
        TestLabel[3].text = "" + Mathf.Min(99, playerState.getsetTimesaAddWeaponTime);
        // A label whose count is zero shows "+" instead of "0".
        foreach (UILabel tempLabel in TestLabel)
        {
            if (tempLabel.text != "0")
                continue;
            tempLabel.text = "+";
        }
    }
    public void AddTimeIfpossible()
    {
        if (playerState == null)
        {
            playerState = CustomisationPlayer.GetPersistentInstance();
        }
        // Acts only when less than 100 remains on the level time; otherwise the tap neither uses a
        // charge nor opens a purchase.
        if (LevelManager.Instance.LevelTime.TimeRemaining < 100)
        {
            if (playerState.GetPowerAddTime())
            {
                AutoCtrol.Instance.addtimeTimes += 1;
                AutoCtrol.Instance.DoFourPerksEffect("successAddTime");
                FrontendUtils.PlayAdditionalOneShotSound(UseTimeSounds);
                if (playerState.getsetTimesaAddTime == 0)
                {
                    TestLabel[0].text = "+";
                }
                else
                {
                    // The label is redrawn from the count read after GetPowerAddTime returned, so
                    // it shows the remaining value.
                    TestLabel[0].text = "" + playerState.getsetTimesaAddTime;
                }
                LevelManager.Instance.ApplyRevive();
            }
            else
            {
                // Clicking the Pause object pauses the game before the Android purchase call; each
                // perk passes its own number (10 to 13).
                GameObject.Find("Pause").SendMessage("OnClick");
                AndroidStaticMethod.AndroidGoldCoinMethod("Purchase", 12);
            }
        }
    }
    public void ReduceWeaponTime()
    {
        if (playerState == null)
        {
            playerState = CustomisationPlayer.GetPersistentInstance();
        }
        // The int cast truncates, so a remaining cooldown of 0.7 counts as 0 and the tap does
        // nothing.
        if ((int)playerState.EquippedWeaponCooldown.cooldownRemaining != 0)
        {
            if (playerState.GetPowerWeaponTime())
            {
                AutoCtrol.Instance.slowWeaponTimes += 1;
                AutoCtrol.Instance.DoFourPerksEffect("successFillWeapon");

                FrontendUtils.PlayAdditionalOneShotSound(UseSlowWeaponTimeSounds);
                if (playerState.getsetTimesaAddWeaponTime == 0)
                {
                    TestLabel[3].text = "+";
                }
                else
                {

                    TestLabel[3].text = "" + playerState.getsetTimesaAddWeaponTime;
                }
                // The tutorial FSM gets its event before the cooldown is reset.
                FsminTutorial.Fsm.SendEventToFsmOnGameObject(FsminTutorial.gameObject, string.Empty, "waifSlowClick");
                playerState.ResetEquippedWeaponCoolDown();
            }
            else
            {
                GameObject.Find("Pause").SendMessage("OnClick");
                AndroidStaticMethod.AndroidGoldCoinMethod("Purchase", 10);
            }
        }
    }
    public void AddHalfBlood()
    {
        // Heals only if health plus a tenth of max health stays below max; with max 100, health 89
        // qualifies (99 < 100) but 90 does not.
        if (PlayerController.LocalPlayer.GetComponent<CombatHealth>().CurrentHealth + PlayerController.LocalPlayer.GetComponent<CombatHealth>().MaxHealth / 10.0f < PlayerController.LocalPlayer.GetComponent<CombatHealth>().MaxHealth)
        {
            if (CustomisationPlayer.GetPersistentInstance().GetPowerAddBlood())
            {
                AutoCtrol.Instance.addBloodTimes += 1;
                AutoCtrol.Instance.DoFourPerksEffect("successAddBlood");
                FrontendUtils.PlayAdditionalOneShotSound(UseAddBloodSounds);
                if (playerState.getsetTimesaAddBlood == 0)
                {
                    TestLabel[1].text = "+";
                }
                else
                {
                    TestLabel[1].text = "" + playerState.getsetTimesaAddBlood;
                }
                // Adds a third of max health, capped at max; with max 90 and health 75, 75 + 30 =
                // 105 is capped to 90.
                PlayerController.LocalPlayer.GetComponent<CombatHealth>().CurrentHealth = Mathf.Min(PlayerController.LocalPlayer.GetComponent<CombatHealth>().CurrentHealth + PlayerController.LocalPlayer.GetComponent<CombatHealth>().MaxHealth / 3.0f, PlayerController.LocalPlayer.GetComponent<CombatHealth>().MaxHealth);
                // Returning here skips the "can't add" check below once a heal has happened.
                return;
            }
            else
            {

                GameObject.Find("Pause").SendMessage("OnClick");
                AndroidStaticMethod.AndroidGoldCoinMethod("Purchase", 13);
            }
        }
        // Reached when no heal happened. With max 80 and health 75, 75 + 10 = 85 > 80, so the
        // "CantAddBolld" effect plays if charges remain.
        if (PlayerController.LocalPlayer.GetComponent<CombatHealth>().CurrentHealth + PlayerController.LocalPlayer.GetComponent<CombatHealth>().MaxHealth / 8.0f > PlayerController.LocalPlayer.GetComponent<CombatHealth>().MaxHealth)
        {
            if (CustomisationPlayer.GetPersistentInstance().getsetTimesaAddBlood > 0)
            {
                AutoCtrol.Instance.DoFourPerksEffect("CantAddBolld");
            }
        }

    }
    public void BecomingStronger()
    {
        // PowerTextObj is switched on when the boost is applied, so a second tap during the boost
        // returns here.
        if (PowerTextObj.active)
            return;
        if (playerState == null)
        {
            playerState = CustomisationPlayer.GetPersistentInstance();
        }
        // ifunityPowerAdd also blocks a second boost until CanelPowerUnityAdd clears it.
        if (playerState.ifunityPowerAdd == false)
        {
            if (playerState.GetPowerAddDamage())
            {
                AutoCtrol.Instance.addDamageTimes += 1;
                AutoCtrol.Instance.DoFourPerksEffect("successAddDamage");
                FrontendUtils.PlayAdditionalOneShotSound(UseADDDamageSounds);
                PowerTextObj.SetActive(true);
                if (UGCplayerControl == null)
                {
                    UGCplayerControl = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
                }
                // Refills initialization data from the player state, raises both multipliers by 3,
                // and re-initializes the controller so the new values take effect.
                PlayerInitializationData playerdata = new PlayerInitializationData();
                playerState.FillPlayerInitializationData(playerdata);
                playerdata.KickPowerMultiplier += 3f;
                playerdata.PunchPowerMultiplier += 3f;
                UGCplayerControl.Initialize(playerdata);
                playerState.ifunityPowerAdd = true;
                FsminTutorial.Fsm.SendEventToFsmOnGameObject(FsminTutorial.gameObject, string.Empty, "wait click");
                if (playerState.getsetTimesaAddDamage == 0)
                {
                    TestLabel[2].text = "+";
                }
                else
                {
                    TestLabel[2].text = "" + playerState.getsetTimesaAddDamage;
                }
                // Sets the static unityTimerCouter.StartTime; with DontRequireReceiver, the effect
                // message raises no error if nothing on the target handles it.
                unityTimerCouter.StartTime = 20;
                UnityAddPatircularGameObject.SendMessage("PlayInvincibilityEffect", true, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                GameObject.Find("Pause").SendMessage("OnClick");
                AndroidStaticMethod.AndroidGoldCoinMethod("Purchase", 11);
            }
        }

    }
    public void CanelPowerUnityAdd()
    {
        if (UGCplayerControl == null)
        {
            // Looks the controller up by the object name "Player(Clone)", whereas BecomingStronger
            // looks it up by the "Player" tag.
            UGCplayerControl = GameObject.Find("Player(Clone)").GetComponent<PlayerController>();
        }
        PlayerInitializationData playerdata = new PlayerInitializationData();
        playerState.FillPlayerInitializationData(playerdata);
        // Lowers both freshly filled multipliers by 3, never below 0: 5 becomes 2 and 1 becomes 0.
        playerdata.KickPowerMultiplier = Mathf.Max(0, playerdata.KickPowerMultiplier-=3);
        playerdata.PunchPowerMultiplier =Mathf.Max(0,playerdata.PunchPowerMultiplier-=3);
        UGCplayerControl.Initialize(playerdata);
        playerState.ifunityPowerAdd = false;
      
    }
}
