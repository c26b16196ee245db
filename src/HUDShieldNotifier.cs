/*
 * Mirrors the player's vest on a shield bar sprite and plays damage feedback. Awake finds the
 * object tagged Player, subscribes to its PlayerStrikeReceiver's VestDamaged event and draws the
 * current vest state without sound or effects; each VestDamaged call then redraws the bar and also
 * plays a sound and spawns a particle effect chosen by the remaining vest health.
 */
using UnityEngine;

public class HUDShieldNotifier : MonoBehaviour
{
    public AudioClip[] damageTakenClips;
    public GameObject[] pfxAnchors;
    public GameObject pfxPrefab;
    
    private PlayerStrikeReceiver watchedStrikeReceiver;
    private UISprite targetShieldBar_FilledSprite;
    
    void Awake()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        watchedStrikeReceiver = player.GetComponent<PlayerStrikeReceiver>();
        if(watchedStrikeReceiver != null)
        {
            watchedStrikeReceiver.VestDamaged += DamageTaken;
            targetShieldBar_FilledSprite = gameObject.GetComponent<UISprite>();
            int vestHealth, vestDurability;
            watchedStrikeReceiver.GetLiveVestCondition(out vestHealth, out vestDurability);
            NotifyVestValue(vestHealth, vestDurability, false);
        }        
    }

    void DamageTaken(int vestHealth, int vestDurability)
    {
        NotifyVestValue(vestHealth, vestDurability, true);
    }

    void NotifyVestValue(int vestHealth, int vestDurability, bool audioandFxRequired)
    {
        NTExtensions.LogTime("vestHealth: " + vestHealth + ", vestDurability: " + vestDurability);
        if (targetShieldBar_FilledSprite != null)
        {
            // Health maps to fixed steps: 1 gives 0.32, 2 gives 0.64 and 3 a full bar; any other
            // value, including 0 and values above 3, empties it.
            switch (vestHealth)
            {
                case 1:
                    targetShieldBar_FilledSprite.fillAmount = 0.32f;
                    break;
                case 2:
                    targetShieldBar_FilledSprite.fillAmount = 0.64f;
                    break;
                case 3:
                    targetShieldBar_FilledSprite.fillAmount = 1f;
                    break;
                default:
                    targetShieldBar_FilledSprite.fillAmount = 0f;
                    break;
            }
        }

        if (audioandFxRequired && vestHealth >= 0 && damageTakenClips.Length > 0 )
        {
            // The clip index is the remaining health, held to the last clip: with three clips,
            // health 5 plays the third.
            if (vestHealth < damageTakenClips.Length)
                FrontendUtils.PlayAdditionalOneShotSound(damageTakenClips[vestHealth]);
            else
                FrontendUtils.PlayAdditionalOneShotSound(damageTakenClips[damageTakenClips.Length-1]); //Just play the last one if more damageClips are not included.
            
            //Now the FX
            if(pfxAnchors != null && pfxAnchors.Length > 0)
            {
                // Effects use the same index but are not held to the last anchor, so health
                // outside the anchor array spawns nothing; the effect is parented to its anchor so
                // it moves with it.
                if (vestHealth < pfxAnchors.Length && vestHealth >= 0)
                {
                    GameObject pfxAnchor = pfxAnchors[vestHealth];
                    GameObject pfx = Instantiate(pfxPrefab) as GameObject;
                    pfx.transform.position = pfxAnchor.transform.position;
                    pfx.transform.rotation = pfxAnchor.transform.rotation;
                    pfx.transform.parent = pfxAnchor.transform;
                }
            }
        }  
    }
}
