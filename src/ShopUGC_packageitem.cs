/*
 * Holds serializable reward package data and applies it to the persistent player. A package keeps
 * a list of equipment items and a list of consumable props, and getRewardInPackage calls each
 * entry's DoGetRewardPackage in turn. Each entry finds its catalogue data by index in the
 * customisation manager's lists and then unlocks or grants it. An equipment item resolves to one
 * category, with clothing checked first, then tattoo, then weapon; a weapon grant then adds
 * attachments and patterns before equipping. The name and icon methods use the same index lookups
 * for display.
 */
using System;
using System.Collections.Generic;



//装备项目
[System.Serializable]
public class equipmentItem
{
	/// <summary>
	/// Index into allClothingItemTypes. Any value above zero makes this item clothing, ahead of the
	/// tattoo and weapon fields; zero means no clothing.
	/// </summary>
	public int vestIndices;   //服装索引
	/// <summary>
	/// Index into allTattooItemTypes, read only when vestIndices is not above zero.
	/// </summary>
	public int tatooindices;  //纹身索引
	/// <summary>
	/// Passed as is to AcceptBoughtTattoo when the tattoo is granted.
	/// </summary>
	public string[] TatooEffectsUniqueIDs;  //纹身效果ID
	
	/// <summary>
	/// Index into allWeaponTypes. DoGetRewardPackage grants a weapon only when this is above zero,
	/// but the name and icon methods read it whenever neither clothing nor tattoo applies.
	/// </summary>
	public int weaponindices; //武器基础编号
    /// <summary>
    /// -1 means the base weapon. A value n above zero selects upgrades[n-1], so 2 reads
    /// upgrades[1].
    /// </summary>
    public int weaponUpgradeIndices; //武器强化编号
    /// <summary>
    /// Indices into the patterns list of the base weapon, or of the selected upgrade when
    /// weaponUpgradeIndices is above zero.
    /// </summary>
    public List<int> weaponPatternIndices;  //武器图案索引
    /// <summary>
    /// Indices into the attachments list, picked from the base weapon or the upgrade in the same
    /// way as the pattern indices.
    /// </summary>
    public List<int> weaponAttachIndices;   //武器附件索引



    /// <summary>
    /// 根据奖励物品的种类返回名字key
    /// </summary>
    /// <returns></returns>
    public string getItemNamedescriptionKey() //获取装备名子 ，用来显示
    {
        // The order of the checks sets the priority, so an item with both vest and tattoo indices
        // set is named as clothing.
        if (this.vestIndices > 0)
        {
            CustomisationMgr.GearItem item = CustomisationMgr.GetFromCustomisationCentral().allClothingItemTypes[this.vestIndices];
            // Gear keys get "Name" appended, while the weapon branches below return their key
            // unchanged.
            return item.localisationKey + "Name";
        }

        if (this.tatooindices > 0)
        {
            CustomisationMgr.GearItem item = CustomisationMgr.GetFromCustomisationCentral().allTattooItemTypes[this.tatooindices];
            return item.localisationKey + "Name";
        }

        if (this.weaponUpgradeIndices == -1)
        {
            CustomisationMgr.WeaponType item = CustomisationMgr.GetFromCustomisationCentral().allWeaponTypes[this.weaponindices];
            return item.localisationKey;
        }
        else
        {
            CustomisationMgr.WeaponType item = CustomisationMgr.GetFromCustomisationCentral().allWeaponTypes[this.weaponindices];
            // The upgrade key comes from the one-based upgrade index, so index 1 reads the first
            // upgrade's key.
            return item.upgrades[this.weaponUpgradeIndices - 1].localisationKey;
        }
      
    }



    /// <summary>
    /// Uses the same priority as the name lookup. Gear icons get a "_reward" suffix, a base weapon
    /// returns its swrveID as the icon string, and an upgrade returns its own icon name.
    /// </summary>
    public string getIconString() //获取装备图标名字
    {
        if (this.vestIndices > 0)
        {
            CustomisationMgr.GearItem item = CustomisationMgr.GetFromCustomisationCentral().allClothingItemTypes[this.vestIndices];
            return item.iconName + "_reward";
        }

        if (this.tatooindices > 0)
        {
            CustomisationMgr.GearItem item = CustomisationMgr.GetFromCustomisationCentral().allTattooItemTypes[this.tatooindices];
            return item.iconName + "_reward";
        }
        if (this.weaponUpgradeIndices == -1)
        {
            CustomisationMgr.WeaponType item = CustomisationMgr.GetFromCustomisationCentral().allWeaponTypes[this.weaponindices];
            return item.swrveID;
        }
        else
        {
            CustomisationMgr.WeaponType item = CustomisationMgr.GetFromCustomisationCentral().allWeaponTypes[this.weaponindices];
            return item.upgrades[this.weaponUpgradeIndices - 1].UnityAddUpgradeIconName;
        }
      

    }


    //解锁武器配型
    private void GetWeaponPatterns()
    {
        // An empty list does nothing; the weapon lookup happens only when there are patterns to
        // grant.
        if (this.weaponPatternIndices.Count > 0)
        {
            CustomisationMgr.WeaponType weapon = CustomisationMgr.GetFromCustomisationCentral().allWeaponTypes[this.weaponindices]; //根据索引寻找武器

            CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();

            string weaponTag = weapon.uniqueTag;
            for (int i = 0; i < this.weaponPatternIndices.Count; i++)
            {
                int levelZeroBased;
                string patternTag;
                float purchaseBonus;
                // Base weapon patterns come from weapon.patterns at level 0. Upgrade patterns come
                // from that upgrade's list at upgrade.level - 1, so an upgrade with level 3 gives
                // levelZeroBased 2.
                if (this.weaponUpgradeIndices == -1)
                {
                    levelZeroBased = 0;
                    CustomisationMgr.WeaponPattern pattern = weapon.patterns[this.weaponPatternIndices[i]];
                    purchaseBonus = pattern.purchaseXPBonus;
                    patternTag = pattern.uniqueTag;
                }
                else
                {
                    CustomisationMgr.WeaponUpgrade upgrade = weapon.upgrades[this.weaponUpgradeIndices - 1];
                    levelZeroBased = upgrade.level - 1;
                    CustomisationMgr.WeaponPattern pattern = upgrade.patterns[this.weaponPatternIndices[i]];
                    purchaseBonus = pattern.purchaseXPBonus;
                    patternTag = pattern.uniqueTag;
                }

                // Each pattern is unlocked before it is equipped, in list order.
                player.AcceptWeaponPattern(weaponTag, levelZeroBased, patternTag);
                player.EquipWeaponPattern(weaponTag, levelZeroBased, patternTag);
            }
        }
    }

    //解锁武器附件
    private void GetAttachments()
    {
        // Works like GetWeaponPatterns, but uses the attachment lists and the player's attachment
        // calls.
        if (this.weaponAttachIndices.Count > 0)
        {
            CustomisationMgr.WeaponType weapon = CustomisationMgr.GetFromCustomisationCentral().allWeaponTypes[this.weaponindices];

            CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();

            string weaponTag = weapon.uniqueTag;
            for (int i = 0; i < this.weaponAttachIndices.Count; i++)
            {
                int levelZeroBased;
                string attachTag;
                float purchaseBonus;
                if (this.weaponUpgradeIndices == -1)
                {
                    levelZeroBased = 0;
                    CustomisationMgr.WeaponAttachment attach = weapon.attachments[this.weaponAttachIndices[i]];
                    purchaseBonus = attach.purchaseXPBonus;
                    attachTag = attach.uniqueTag;
                }
                else
                {
                    CustomisationMgr.WeaponUpgrade upgrade = weapon.upgrades[this.weaponUpgradeIndices - 1];
                    // The level comes from the upgrade's own level field and not from its position
                    // in the list.
                    levelZeroBased = upgrade.level - 1;
                    CustomisationMgr.WeaponAttachment attach = upgrade.attachments[this.weaponAttachIndices[i]];
                    purchaseBonus = attach.purchaseXPBonus;
                    attachTag = attach.uniqueTag;
                }

                player.AcceptWeaponAttachment(weaponTag, levelZeroBased, attachTag);
                player.EquipWeaponAttachment(weaponTag, levelZeroBased, attachTag);
            }
        }
    }



    //执行内容获取
    public void DoGetRewardPackage() //获取奖励信息
    {
        // Both singletons are fetched once here and used by every branch below.
        CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
        CustomisationMgr mgr = CustomisationMgr.GetFromCustomisationCentral();

        // This is an else-if chain, so only one category is granted per equipment item even if
        // several index fields are set.
        if (this.vestIndices > 0)
        {
            //服装 解锁 顺便穿上
            CustomisationMgr.GearItem item = mgr.allClothingItemTypes[this.vestIndices];
            // Clothing the player already owns is skipped entirely, including the equip and
            // database update.
            if (player.IsGearOwned(item.uniqueTag, CustomisationPlayer.GearType.Clothing) == false)//如果没有就解锁
            {
                player.AcceptBoughtGear(item.uniqueTag, CustomisationPlayer.GearType.Clothing, item.partTag, item.durability, item.shieldProtection);
                player.EquipGear(item.uniqueTag, CustomisationPlayer.GearType.Clothing, item.partTag);
                player.UpdateFrontendCharacterDatabase(item.uniqueTag, CustomisationPlayer.GearType.Clothing);
            }
        }
        else if (this.tatooindices > 0)
        {
            //纹身 解锁 顺便穿上
            CustomisationMgr.GearItem item = mgr.allTattooItemTypes[this.tatooindices];
            if (player.IsGearOwned(item.uniqueTag, CustomisationPlayer.GearType.Tattoos) == false)//如果没有就解锁
            {
                // Tattoos go through their own accept call, which also takes the slot count and
                // this item's effect IDs.
                player.AcceptBoughtTattoo(item.partTag, item.uniqueTag, item.maxSlots, this.TatooEffectsUniqueIDs);
                player.EquipGear(item.uniqueTag, CustomisationPlayer.GearType.Tattoos, item.partTag);
                player.UpdateFrontendCharacterDatabase(item.uniqueTag, CustomisationPlayer.GearType.Tattoos);
            }
        }
        else if (this.weaponindices > 0)
        {
            CustomisationMgr.WeaponType weapon = CustomisationMgr.GetFromCustomisationCentral().allWeaponTypes[this.weaponindices]; //根据索引寻找武器


            //强化
            int priceLevel = 0;
            // priceLevel stays 0 for the base weapon and becomes n for upgrades[n-1], which is the
            // level number passed to AcceptWeaponLevel.
            if (this.weaponUpgradeIndices > 0) //大于0 说明不是基础武器
            {
                priceLevel = this.weaponUpgradeIndices;
                // The ownership check uses the zero-based n-1. Returning here also skips
                // attachments, patterns and equipping.
                if (player.IsWeaponUpgradeOwned(weapon.uniqueTag, this.weaponUpgradeIndices - 1) == true) //如果已经解锁 就什么都不做
                    return;
            }
            else //基础武器
            {
                if (player.IsWeaponOwned(weapon.uniqueTag) == true) //如果已经解锁 就什么都不做
                    return ;
            }

            // The first pattern of the base weapon or the upgrade is granted as the base pattern,
            // so that patterns list must not be empty.
            string basePatternTag;  //确定基础的武器样式解锁
            if (this.weaponUpgradeIndices > 0)
            {
                CustomisationMgr.WeaponUpgrade upgrade = weapon.upgrades[this.weaponUpgradeIndices - 1];
                basePatternTag = upgrade.patterns[0].uniqueTag;
            }
            else
            {
                CustomisationMgr.WeaponPattern baseWeaponPattern = weapon.patterns[0];
                basePatternTag = baseWeaponPattern.uniqueTag;
            }
            // The weapon level is granted first, before the attachments and patterns that target
            // it.
            player.AcceptWeaponLevel(weapon.uniqueTag, priceLevel, basePatternTag, true);
            // Now give the upgrade its attachments and skins
            this.GetAttachments();
            this.GetWeaponPatterns();

            // Now equip the weapon for the player
            player.EquipWeapon(weapon.uniqueTag, this.weaponUpgradeIndices);
        }
    }

}


//使用物品
[System.Serializable]
public class unityProps
{

    /// <summary>
    /// Index into the manager's unity_AllPerkPowers list, shared by the icon, description and grant
    /// methods.
    /// </summary>
    public int propsIndices;  //索引 是每种物品的专有ID
    /// <summary>
    /// Passed to the player call chosen by the perk type. It is a count, or the amount added for
    /// the coin and gold cases.
    /// </summary>
    public int prpsUseTimes;   //使用的次数


    // 相对自身char_skill id 的字符串
    public string getIconString() //获取加强的技能type  获取icon 名字
    {
        CustomisationMgr mgr = CustomisationMgr.GetFromCustomisationCentral();
        // The icon name is read directly from the indexed perk entry, with no suffix.
        return mgr.unity_AllPerkPowers[this.propsIndices].iconName;
    }

    // 相对自身char_skill id 的描述
    public string GetDescriptionKey()  //获取加强的技能type  获取描述
    {
        CustomisationMgr mgr = CustomisationMgr.GetFromCustomisationCentral();
        return mgr.unity_AllPerkPowers[this.propsIndices].descriptionKey;
    }



    //执行奖励物品 获取
    public void DoGetRewardPackage()
    {
        CustomisationMgr mgr = CustomisationMgr.GetFromCustomisationCentral();
        CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();

        unityaddperkpower powerPerk = mgr.unity_AllPerkPowers[this.propsIndices];

        // Perk values 0 to 4 go to SetFivePerks with the value as the slot number. Values 5 to 13
        // each map to one player setter or add call.
        if ((int)powerPerk.perksPower < 5) //如果是前5个类型则是开局buff
        {
            player.SetFivePerks((int)powerPerk.perksPower, this.prpsUseTimes);
        }
        else
        {
            switch ((int)powerPerk.perksPower)
            {
                case 5:        //5 额外游戏时间;
                    // The getset setters add.
                    player.getsetTimesaAddTime = this.prpsUseTimes;
                    break;

                case 6:            //6 额外血条
                    player.getsetTimesaAddBlood = this.prpsUseTimes;
                    break;

                case 7:       //7 游戏一开始 武器输出加强
                    player.getsetTimesaAddDamage = this.prpsUseTimes;
                    break;

                case 8:        //8 额外使用武器时间
                    player.getsetTimesaAddWeaponTime = this.prpsUseTimes;
                    break;
                //-------------------------------------------
                case 9:         //9 最大体力变大
                    player.getsetStaminaBig = this.prpsUseTimes;
                    break;
                case 10:        //10 体力消耗减少
                    player.getsetStaminaSmall = this.prpsUseTimes;
                    break;
                case 11:   //11 无限体力
                    player.getsetStaminaInfinity = this.prpsUseTimes;
                    break;
                case 12:        //12  赚取更多金币
                    // Coin and gold earnings use Add methods instead of property setters.
                    player.AddCoinearn(this.prpsUseTimes);
                    break;

                case 13:          //13 赚取更多钻石
                    player.AddGoldearn(this.prpsUseTimes);
                    break;

                // Perk values above 13 grant nothing.
                default:
                    break;
            }
        }
    }
}






//可以用swrveID 来区分本类型  禁卡片 crate 用
[System.Serializable]
public class unityReawedPackage
{
    public string swriveID;  //唯一ID  不使用这个
    /// <summary>
    /// Not read by any code shown here.
    /// </summary>
    public string UniqueID;  //操作武器 unity资源的ID 根据这个找到对应的开局关键点

    public string titleStringkey;   //顶部标题
    public string DescritionKey;    //文字描述
    public string descriptionSpriteName;  //cube描述文字左边的 图片

    public string topLeftSpriteName;  //顶部最左边图标
    public string RewardBG;   //背景图

    /// <summary>
    /// Selects how the package tile is shown and is not used when granting.
    /// </summary>
    public RewardPackageEnum PackageType;  //一个后续罗列的很多种 小方块显示的类型

    /// <summary>
    /// Both lists must be non-null, because getRewardInPackage reads their Count without a check.
    /// </summary>
    public List<equipmentItem> AllEquipmentItems;  //装备 列表
    public List<unityProps> allPropsInPackage;   //技能 列表

    //获取奖励列表
    public void getRewardInPackage() //从cube 点击购买后

    {
        // All equipment is granted before any props, and each entry is applied on its own in list
        // order.
        for(int i =0 ; i < this.AllEquipmentItems.Count;i ++)
        {
            this.AllEquipmentItems[i].DoGetRewardPackage();
        }
        for (int i = 0; i < this.allPropsInPackage.Count; i++)
        {
            this.allPropsInPackage[i].DoGetRewardPackage();
        }
    }
}


#region   unityaddperkpower

/// <summary>
/// This attribute applies to unityaddperkpower below, even with the comment lines in between.
/// </summary>
[System.Serializable]
//修改属性的种类


public class unityaddperkpower
{
    public string swriveid;
    public string iconName;
    public string descriptionKey; 
    /// <summary>
    /// Cast to int in unityProps.DoGetRewardPackage to choose the grant branch.
    /// </summary>
    public ugcfiveperks perksPower; // 根据这个id 找到是属于哪一类型的升级

}




#endregion
