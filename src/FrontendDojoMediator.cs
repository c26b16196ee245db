/*
 * Central state for the dojo skill shop: caches the player's attack and defense skill data, bar
 * progress and next coin and gold prices, holds temporary percentage discounts and carries out
 * purchases. Widgets find it on the CustomisationCentral object through
 * GetFromCustomisationCentral and poll it for prices, levels and maxed state. RefreshCachedValues
 * rebuilds the cache from CustomisationPlayer and CustomisationMgr at Start, after each successful
 * purchase and on a hard reset, so cached values are only as fresh as the last of these. A price
 * of -1 means there is no next purchase in that currency.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

[AddComponentMenu("Frontend/Dojo Mediator")]
public class FrontendDojoMediator : MonoBehaviour, IFrontendShopMediator {
    /// <summary>
    /// Looked up in Awake, together with daCPlayer, before Start runs RefreshCachedValues, which
    /// reads both.
    /// </summary>
    private CustomisationMgr daCMgr;
    private CustomisationPlayer daCPlayer;
    private UIPanel rootUIPanel;
    private CustomisationMgr.DojoSkillData attackSkill;//攻击技能
    private CustomisationMgr.DojoSkillData defenseSkill;//防守技能
    /// <summary>
    /// Sum of ratioUIBar over the parts reached in the current level; recomputed only by
    /// RefreshCachedValues.
    /// </summary>
    private float attackBarProgress;//攻击技能进度条
    private float defenseBarProgress;//防守技能进度条
    /// <summary>
    /// Undiscounted next prices written by GetNextPrices; -1 when no further part or level exists.
    /// </summary>
    private int nextAttackIncreaseCoin;
    private int nextAttackIncreaseGold;
    private int nextDefenseIncreaseCoin;
    private int nextDefenseIncreaseGold;
    /// <summary>
    /// Set by FrontendDojoBuyEffect through RegisterSkillDisplay and may stay null, which
    /// RequestPurchase checks before playing effects.
    /// </summary>
    private FrontendDojoBuyEffect attackSkillDisplay;
    private FrontendDojoBuyEffect defenseSkillDisplay;

    /// <summary>
    /// Set by PromptItem and cleared only by UnsuppressIGM.
    /// </summary>
    private bool suppressIGM = false;   // For tutorials, 抑制游戏内消息

    /// <summary>
    /// One entry per ApplyDiscount call; amounts are fractions, so 0.25 means 25 percent off.
    /// </summary>
    private class Discount
    {
        public CustomisationMgr.DojoSkillData.SkillType skillType;
        public float goldDiscount;
        public float coinDiscount;
    };

    private List<Discount> discounts = new List<Discount>();

    public bool DoesSuppressIGM() { return suppressIGM; }    // 是否抑制游戏内消息
    public void UnsuppressIGM() { suppressIGM = false; }    // 不再抑制游戏内消息

    public void ClearDiscounts()
    {
        discounts.Clear();
    }

    public PlayMakerFSM fsm;
    /// <summary>
    /// Setting a GameObject without a PlayMakerFSM makes fsm null; setting null leaves fsm
    /// unchanged. The getter reads fsm.gameObject, so fsm must be set before it is read.
    /// </summary>
    public GameObject fsmObject
    {
        get { return fsm.gameObject; }

        set
        {
            if (value != null)
                fsm = value.GetComponent<PlayMakerFSM>();
        }
    }

    // 获取场景中的实例
    public static FrontendDojoMediator GetFromCustomisationCentral()
    {
        // Returns null after logging an error when either the object or the component is missing.
        string objectName = "CustomisationCentral";
        GameObject customGo = GameObject.Find(objectName);//查找节点上CustomisationCentral游戏对象
        if (customGo)
        {
            FrontendDojoMediator ret = customGo.GetComponent<FrontendDojoMediator>();//获取游戏对象上的脚本
            if(ret == null)
            {
                NTExtensions.LogErrorTime("Found the \"" + objectName + "\" game object but it does not have a FrontendDojoMediator component on it");
            }
            else
            {
                return ret;
            }
        }
        else
        {
            NTExtensions.LogErrorTime("Could not find the \"" + objectName + "\" game object. It is created as part of the main menu");
        }
        return null;
    }

    public void RegisterUIPanels(UIPanel inRootUIPanel)//注册游戏UI面板
    {
        rootUIPanel = inRootUIPanel;
    }

    public void RegisterSkillDisplay(CustomisationMgr.DojoSkillData.SkillType skillType, FrontendDojoBuyEffect skillValue)//注册技能显示
    {
        // Other skill types are ignored; a later registration for the same type replaces the
        // earlier one.
        if (skillType == CustomisationMgr.DojoSkillData.SkillType.Attack)
        {
            attackSkillDisplay = skillValue;
        }
        else if (skillType == CustomisationMgr.DojoSkillData.SkillType.Defense)
        {
            defenseSkillDisplay = skillValue;
        }
    }

    void Awake()
    {
        daCMgr = CustomisationMgr.GetFromCustomisationCentral();
        daCPlayer = CustomisationPlayer.GetPersistentInstance();
    }

    void Start()
    {
        RefreshCachedValues();
    }

    void Update()
    {
    }

    public float GetBarProgress(CustomisationMgr.DojoSkillData.SkillType skillType)
    {
        // Returns the cached value, so it reflects the state at the last RefreshCachedValues;
        // unknown types give 0.
        if (skillType == CustomisationMgr.DojoSkillData.SkillType.Attack)
        {
            return attackBarProgress;
        }
        else if (skillType == CustomisationMgr.DojoSkillData.SkillType.Defense)
        {
            return defenseBarProgress;
        }
        
        NTExtensions.LogErrorTime("Unknown Dojo Skill Type " + skillType.ToString());
        return 0.0f;
    }

    public float GetLevelProgress(CustomisationMgr.DojoSkillData.SkillType skillType)
    {
        float levelProgress = 0;
        // Reads the player's live level rather than the cache; for example level 4 with a maximum
        // of 8 gives 0.5, and any other skill type gives 0.
        float totalLevel = (float)daCMgr.FindMaxLevelForDojoSkill(skillType);//获取技能的最大等级
       
        if (skillType == CustomisationMgr.DojoSkillData.SkillType.Attack)
        {
            int skillPart,  currentLevel;
            daCPlayer.GetCurrentSkill(out currentLevel, out skillPart, skillType);//获取当前玩家的技能等级和等级部分
            levelProgress = currentLevel;
        }
        else if (skillType == CustomisationMgr.DojoSkillData.SkillType.Defense)
        {
            int skillPart,  currentLevel;
            daCPlayer.GetCurrentSkill(out currentLevel, out skillPart, skillType);
            levelProgress = currentLevel;
        }
        return levelProgress/totalLevel;
    }

    public float GetLastLevelProgress(CustomisationMgr.DojoSkillData.SkillType skillType)
    {
        float levelProgress = 0;
        float totalLevel = (float)daCMgr.FindMaxLevelForDojoSkill(skillType);

        if (skillType == CustomisationMgr.DojoSkillData.SkillType.Attack)
        {
            int skillPart, currentLevel;
            daCPlayer.GetCurrentSkill(out currentLevel, out skillPart, skillType);
            levelProgress = currentLevel;
        }
        else if (skillType == CustomisationMgr.DojoSkillData.SkillType.Defense)
        {
            int skillPart,  currentLevel;
            daCPlayer.GetCurrentSkill(out currentLevel, out skillPart, skillType);
            levelProgress = currentLevel;
        }

        // One level below the current one, clamped at 0, so levels 0 and 1 both give 0.
        levelProgress--;
        if (levelProgress < 0)
            levelProgress = 0;
        return levelProgress/totalLevel;
    }

    /// <summary>
    /// 购买技能的价格，银币或者金币
    /// </summary>
    public int GetMoneyPrice(CustomisationMgr.DojoSkillData.SkillType skillType, bool isCoins)
    {
        // Discount example: a base coin price of 250 with coinDiscount 0.3 takes floor(75) = 75
        // off, giving 175. If several discounts match this type, only the last one in the list
        // counts; they do not add up.
        if (skillType == CustomisationMgr.DojoSkillData.SkillType.Attack)  //力量
        {
            int ret = isCoins ? nextAttackIncreaseCoin : nextAttackIncreaseGold;
            int discount = 0;

            foreach(Discount d in discounts)
            {
                if(d.skillType == skillType)
                {
                    float discountAmount = isCoins ? d.coinDiscount : d.goldDiscount;
                    discount = (int)(Mathf.FloorToInt(discountAmount * ret));
                }
            }
            ret -= discount;
            return ret;
        }
        else if (skillType == CustomisationMgr.DojoSkillData.SkillType.Defense)  //防御
        {
            int ret = isCoins ? nextDefenseIncreaseCoin : nextDefenseIncreaseGold;
            int discount = 0;
            foreach (Discount d in discounts)
            {
                if (d.skillType == skillType)
                {
                    float discountAmount = isCoins ? d.coinDiscount : d.goldDiscount;
                    discount = (int)(Mathf.FloorToInt(discountAmount * ret));
                }
            }
            ret -= discount;
            return ret;
        }
        // -1 for an unknown type, which RequestPurchase treats as invalid.
        NTExtensions.LogErrorTime("Unknown Dojo Skill Type" + skillType.ToString());//未知的技能面板类型
        return -1;
    }

    public IEnumerator WaitWwwMessage(CustomisationMgr.DojoSkillData.SkillType skillType, bool isCoins)
    {
        // Passes the current discounted price and currency to
        // CustomisationPlayer.ConnectTheNetTOdelMoney and waits for that coroutine to finish; any
        // type other than attack is sent as OTHER_DEF. Nothing is upgraded here, which happens
        // later in RequestPurchase.
        int price = GetMoneyPrice(skillType, isCoins);

        string itme = skillType == CustomisationMgr.DojoSkillData.SkillType.Attack ? "OTHER_ATT" : "OTHER_DEF";

        string swrveID = "-1";

        yield return StartCoroutine(daCPlayer.ConnectTheNetTOdelMoney(swrveID, "channel", itme, isCoins ? "coin" : "gold", price));
    }

    /// <summary>
    ///发起购买请求，用银币或者金币购买
    /// </summary>
    public bool RequestPurchase(CustomisationMgr.DojoSkillData.SkillType skillType, bool isCoins)
    {
        // A negative price means an unknown type or no next purchase in that currency, so nothing
        // is bought.
        int price = GetMoneyPrice(skillType, isCoins);//获取技能的价格
        if (price < 0)
        {
            NTExtensions.LogErrorTime("Should not be possible to request purchase if it is an invalid price. Button should be hidden");
            return false;
        }

        // Only when AttemptPurchase returns true are the skill upgraded, the part effect played,
        // the cache refreshed and listeners told; otherwise nothing changes.
        if (daCPlayer.AttemptPurchase(price, isCoins, false))//尝试购买
        {
            //调用daCPlayer这个变量成员的Upgrade方法，第一个参数是升级技能的类型（攻击力/防御），其他的都是传出参数。params列表中除了第一个参数，其他都是传出参数
            string swrveID = "-1";
            daCPlayer.UpgradeDojoSkill(skillType, out swrveID); 
            int skillPart, currentLevel;
            // Read back after the upgrade, so skillPart is the part just reached; TriggerLevelUp
            // gets skillPart - 1, so part 2 plays particle 1.
            daCPlayer.GetCurrentSkill(out currentLevel, out skillPart, skillType); //获取升级技能后的level,skillPart

            Debug.Log("current level   " + currentLevel + "currentPart    " + skillPart);
            
            if (skillType == CustomisationMgr.DojoSkillData.SkillType.Attack)//攻击技能升级后，播放相应技能升级特效，差不多
            {
                if (attackSkillDisplay != null)
                {
                    // -1 since we are always level 1 on creation         
                    attackSkillDisplay.TriggerLevelUp(skillPart - 1);
                }
                
            }
            else if (skillType == CustomisationMgr.DojoSkillData.SkillType.Defense)
            {
                if (defenseSkillDisplay != null)
                {
                    // -1 since we are always level 1 on creation
                    defenseSkillDisplay.TriggerLevelUp(skillPart - 1);
                }
            }

            discounts.Clear(); // We only permit one purchase whilst discounts are possible
            // Rebuilds bar progress and next prices for the new part; without it the shop would
            // keep showing the price just paid.
            RefreshCachedValues();

            // The EventDistributor event and the FSM "DojoPurchaseMade" event go out after the
            // refresh, so handlers that query the mediator see the new state.
            NotifyEventDistributor(skillType);
            if(fsm != null)
                fsm.Fsm.Event("DojoPurchaseMade");
            return true;     // Success
        }
        return false;       // Failed due to not being able to afford
    }

    /// <summary>
    /// 是否是MAX
    /// </summary>
    public bool IsTotallyMaxed(CustomisationMgr.DojoSkillData.SkillType skillType)
    {
        if (skillType == CustomisationMgr.DojoSkillData.SkillType.Attack) 
        {
            // Totally maxed only when neither currency has a next price.
            return nextAttackIncreaseCoin == -1 && nextAttackIncreaseGold == -1;
        }
        else if (skillType == CustomisationMgr.DojoSkillData.SkillType.Defense) 
        {
            return nextDefenseIncreaseCoin == -1 && nextDefenseIncreaseGold == -1;
        }
        NTExtensions.LogErrorTime("Unknown dojo skill type");
        // Unknown types count as maxed, which makes FrontendDojoBuyButtonEnabler hide their
        // buttons.
        return true;
    }

    public bool IsLevelMaxed(CustomisationMgr.DojoSkillData.SkillType skillType)
    {
        if (skillType == CustomisationMgr.DojoSkillData.SkillType.Attack) 
        {
            // Looks only at the coin price, so a skill with only a gold price left counts as
            // level-maxed but not totally maxed.
            return nextAttackIncreaseCoin == -1;
        }
        else if (skillType == CustomisationMgr.DojoSkillData.SkillType.Defense) 
        {
            return nextDefenseIncreaseCoin == -1;
        }
        NTExtensions.LogErrorTime("Unknown dojo skill type");
        return false;
    }

    public int GetSkillLevel(CustomisationMgr.DojoSkillData.SkillType skillType)//获取技能水平
    {
        if (skillType == CustomisationMgr.DojoSkillData.SkillType.Attack) 
        {
            // Reads cached skill data, giving -1 until a refresh has set attackSkill.
            return attackSkill != null ? attackSkill.skillLevel : -1;//返回攻击技能等级
        }
        else if (skillType == CustomisationMgr.DojoSkillData.SkillType.Defense) 
        {
            return defenseSkill != null ? defenseSkill.skillLevel : -1;//返回防御技能等级
        }
        NTExtensions.LogErrorTime("Unknonw dojo skill type");//未知的技能类型
        return -1;                 
    }

    public void ForceRefreshBecauseHardReset()
    {
        RefreshCachedValues();
    }

    //显示UI
    public void EnableUI()
    {
        // rootUIPanel must have been set through RegisterUIPanels before this is called.
        NGUITools.SetActive(rootUIPanel.gameObject, true);
    }

    private void RefreshCachedValues()
    {
        // Skipped outside play mode.
        if (Application.isPlaying == false)
        {
            return;
        }

        int attackPart, attackLevel;
        daCPlayer.GetCurrentSkill(out attackLevel, out attackPart, CustomisationMgr.DojoSkillData.SkillType.Attack);

        int defensePart, defenseLevel;
        daCPlayer.GetCurrentSkill(out defenseLevel, out defensePart, CustomisationMgr.DojoSkillData.SkillType.Defense);

        // When the attack data is missing, attack prices become -1, so attack counts as maxed, and
        // nothing further is recomputed.
        if (!daCMgr.FindDojoItem(out attackSkill, attackLevel, CustomisationMgr.DojoSkillData.SkillType.Attack))
        {
            NTExtensions.LogErrorTime("Wasn't able to find attack skill level:" + attackLevel);
            attackBarProgress = 0;
            nextAttackIncreaseCoin = nextAttackIncreaseGold = -1;
            return;
        }

        if (!daCMgr.FindDojoItem(out defenseSkill, defenseLevel, CustomisationMgr.DojoSkillData.SkillType.Defense))
        {
            NTExtensions.LogErrorTime("Wasn't able to find defense skill level:" + defenseLevel);
            attackBarProgress = 0;
            nextAttackIncreaseCoin = nextAttackIncreaseGold = -1;
            return;
        }

        attackBarProgress = 0;
        // Level 1 sums the first attackPart entries and later levels attackPart + 1, since only
        // the first level does not begin at part 0. Example: level 2, part 1 sums proportions[0]
        // and [1]; level 1, part 1 sums only proportions[0].
        int numIterations = attackLevel == 1 ? attackPart : attackPart + 1;
        for (int i = 0; i < numIterations; ++i)
        {
            attackBarProgress += attackSkill.proportions[i].ratioUIBar;
        }

        defenseBarProgress = 0;
        // Same rule as the attack bar, applied to defense.
        numIterations = defenseLevel == 1 ? defensePart : defensePart + 1;
        for (int i = 0; i < numIterations; ++i)
        {
            defenseBarProgress += defenseSkill.proportions[i].ratioUIBar;
        }

        GetNextPrices(out nextAttackIncreaseCoin, out nextAttackIncreaseGold, attackPart, attackSkill);
        GetNextPrices(out nextDefenseIncreaseCoin, out nextDefenseIncreaseGold, defensePart, defenseSkill);

    }

    private void GetNextPrices(out int nextCoinPrice, out int nextGoldPrice, int currentSkillPart, CustomisationMgr.DojoSkillData currentSkillData)
    {
        // Looks for the part after the current one within this level; for example at part 3 it
        // searches for part 4.
        int searchingForSkillPart = currentSkillPart + 1;
        foreach (CustomisationMgr.DojoSkillProp prop in currentSkillData.proportions)
        {
            if (prop.skillPart == searchingForSkillPart)
            {
                nextCoinPrice = prop.coinPrice;
                nextGoldPrice = prop.goldPrice;
                return;
            }
        }

        // No later part in this level, so the price comes from the first entry of the next level;
        // if that level does not exist, both prices stay -1, which IsTotallyMaxed reads as maxed.
        CustomisationMgr.DojoSkillData nextSkillData;
        if (daCMgr.FindDojoItem(out nextSkillData, currentSkillData.skillLevel + 1, currentSkillData.skillType))
        {
            if (nextSkillData.proportions[0].skillPart != 0)
            {
                // Only logs; the first entry's prices are used whatever its part number.
                NTExtensions.LogErrorTime("We expect that the first skill part of a skill level is 0 except for the 1st level");
            }

            nextCoinPrice = nextSkillData.proportions[0].coinPrice;
            nextGoldPrice = nextSkillData.proportions[0].goldPrice;
            return;
        }

        nextCoinPrice = -1;
        nextGoldPrice = -1;
    }
    private void NotifyEventDistributor(CustomisationMgr.DojoSkillData.SkillType type)
    {
        // Attack raises an Upgrade event for Power and defense one for Defence, with 0 as the last
        // argument; other types send nothing.
        if (type == CustomisationMgr.DojoSkillData.SkillType.Attack)
        {
			SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Upgrade, GameplayEvent.PurchasedThing.Power, 0));          
        }
        else if (type == CustomisationMgr.DojoSkillData.SkillType.Defense)
        {
			SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Upgrade, GameplayEvent.PurchasedThing.Defence, 0));           
        }
    }

    public bool HasDiscounts() { return discounts.Count > 0; }
    /// <summary>
    /// Returns the first matching entry as whole percentages, truncated: 0.25 becomes 25 and 0.333
    /// becomes 33.
    /// </summary>
    public bool IsDiscounted(CustomisationMgr.DojoSkillData.SkillType type, out int coinDiscount, out int goldDiscount) 
    {
        foreach (Discount d in discounts)
        {
            if (d.skillType == type)
            {
                coinDiscount = (int)(d.coinDiscount * 100.0f);
                goldDiscount = (int)(d.goldDiscount * 100.0f);
                return true;
            }
        }
        coinDiscount = goldDiscount = 0;
        return false; 
    }

    public void ApplyDiscount(string itemReference, float goldDiscount, float coinDiscount)
    {
        // String-keyed discounts are only logged; no discount is added.
        NTExtensions.LogErrorTime("CMD_TODO: Mediator doesn't understand what the item referenced by " + itemReference + " means.");
    }

    public void ApplyDiscount(CustomisationMgr.DojoSkillData.SkillType skillType, float goldDiscount, float coinDiscount)
    {
        // Appends without replacing earlier entries for the same type; discounts last until
        // ClearDiscounts or a successful purchase.
        Discount d = new Discount();
        d.coinDiscount = coinDiscount;
        d.goldDiscount = goldDiscount;
        d.skillType = skillType;
        discounts.Add(d);
    }

    public bool IsDiscountValid(string itemReference)
    {
        // Always returns false after logging.
        NTExtensions.LogErrorTime("CMD_TODO: Mediator doesn't understand what the item referenced by " + itemReference + " means.");
        return false;
    }
    
    public void GiftItem(string itemReference)
    {
        // Only logs; nothing is given.
        NTExtensions.LogErrorTime("CMD_TODO: Mediator doesn't understand what the item referenced by " + itemReference + " means.");
    }

    // 跳转到技能页面并提示
    public void PromptItem(string itemReference)
    {
        // Opens the dojo by sending OnClick to the Button_JumpToDojo object, then sets
        // suppressIGM; "MENU" in any letter case is accepted silently and any other reference is
        // logged.
        GameObject daObject = GameObject.Find("Button_JumpToDojo");
        daObject.SendMessage("OnClick");
        suppressIGM = true;

        string uppercaseItemRef = itemReference.ToUpper();
        switch (uppercaseItemRef)
        {
            case "MENU": // 主菜单页面
                break;
            default:
                NTExtensions.LogErrorTime("CMD_TODO: Mediator doesn't understand what the item referenced by " + itemReference + " means.");
                break;
        }
    }
}
