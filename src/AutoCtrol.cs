using UnityEngine;

/// <summary>
/// The publisher's hub for in-match power-ups and Umeng reports: counts the power-ups and revives
/// used in a level, holds the callbacks that purchase, shop and quit answers call, and sends the
/// level, perk, payment and endless reports to the Android activity.
/// </summary>
public class AutoCtrol : SingletonBehaviour<AutoCtrol>
{
	public delegate void dodelegate();

	public dodelegate UnityCancelQuitMethod;
	public dodelegate UnityRefurshShopMethod;
	public dodelegate UnityBuyRewardPackageControlMethod;

	public int addtimeTimes;
	public int slowWeaponTimes;
	public int addBloodTimes;
	public int addDamageTimes;
	public int RevieveTimes;
	public int ReviveTimesInEndless;

	public string perkValues = string.Empty;
	public string currentTowerName = string.Empty;
	public bool ifsuccessComPlete;
	public int towerCompleteGetCoin;
	public int towerCompleteGetGold;
	public string EndLessPerks = string.Empty;
	public int CoinUseInEndless;
	public int GoldUseInEndless;

	protected override void Awake()
	{
		base.Awake();
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>Tells the UI state machines that a power-up was used (or could not be).</summary>
	public void DoFourPerksEffect(string effect)
	{
		foreach (PlayMakerFSM fsm in PlayMakerFSM.FsmList.ToArray())
		{
			fsm.SendEvent(effect);
		}
	}

	/// <summary>Pays through Alipay: the activity answers ChannelPay with the product's order ID, as for "Purchase".</summary>
	public void DoZhifuBao(int payType, int productIndex)
	{
		AndroidStaticMethod.UmengStringMethod("UmengLable", "ZhiFuBao", payType + "_" + productIndex);
		AndroidStaticMethod.PayAliParameters(string.Empty, string.Empty, payType.ToString(), productIndex.ToString(), AndroidStaticMethod.PlayerId);
	}

	public void DoUmenPerkMethod(string perks)
	{
		perkValues = perks;
		if (!string.IsNullOrEmpty(perks))
		{
			AndroidStaticMethod.UmengStringMethod("UmengLable", "PerkUse", perks);
		}
	}

	/// <summary>A level starts: the power-up and revive counts start again.</summary>
	public void RetUseTime()
	{
		addtimeTimes = slowWeaponTimes = addBloodTimes = addDamageTimes = RevieveTimes = ReviveTimesInEndless = 0;
	}

	public void DoUmengMethodOnTowerFinished()
	{
		AndroidStaticMethod.UmengLevelMethod("UmengLevel", ifsuccessComPlete ? 1 : 0, currentTowerName);
		AndroidStaticMethod.UmengStringMethod("UmengLable", "TowerFinished", currentTowerName + "_" + towerCompleteGetCoin + "_" + towerCompleteGetGold + "_"
			+ addtimeTimes + "_" + slowWeaponTimes + "_" + addBloodTimes + "_" + addDamageTimes + "_" + RevieveTimes);
	}

	public void DoUmengMethodEndlessResult(int cash, int wave, int bonuses, int cashBags, int perksUsed, int bonusCoin, int bonusGold)
	{
		AndroidStaticMethod.UmengStringMethod("UmengLable", "EndlessResult", cash + "_" + wave + "_" + bonuses + "_" + cashBags + "_" + perksUsed + "_"
			+ bonusCoin + "_" + bonusGold + "_" + ReviveTimesInEndless + "_" + EndLessPerks + "_" + CoinUseInEndless + "_" + GoldUseInEndless);
		EndLessPerks = string.Empty;
		CoinUseInEndless = GoldUseInEndless = 0;
	}
}

// GameExit names this namespace (using MyTools).
namespace MyTools
{
}
