/*
 * Registers itself with the mediator as the level-up display for whichStat, and plays the particle
 * system for an upgraded part when the mediator calls TriggerLevelUp after a purchase.
 */
using UnityEngine;

public class FrontendDojoBuyEffect : MonoBehaviour {

    private FrontendDojoMediator myMediator;

    public ParticleSystem[] BuyPartParticles;//升级各部分时播放的粒子特效
    public CustomisationMgr.DojoSkillData.SkillType whichStat;  // 技能特效  
    // Use this for initialization
    void Start () {
        myMediator = FrontendDojoMediator.GetFromCustomisationCentral();     
        myMediator.RegisterSkillDisplay(whichStat, this);
	}

    /// <summary>
    /// 传入一个被升级的部分
    /// </summary>
    public void TriggerLevelUp(int whichPart)
    {
        // A missing array, an index past its end or -1 plays nothing.
        if (BuyPartParticles == null || whichPart >= BuyPartParticles.Length || whichPart == -1) return;

        FrontendUtils.PlayParticleEffect(BuyPartParticles[whichPart]); //播放特效BuyParticle[n]
    }
}
