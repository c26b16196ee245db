using System.Reflection;
using UnityEngine;
using Xunit;

public class FrontendTests : HostTest
{
	const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

	// A catalogue with one permanent cash perk (200 coins or 5 gold) and an XP table, and a player with 500 coins.
	static CustomisationPlayer Boot()
	{
		CustomisationMgr mgr = new GameObject("CustomisationCentralStandalone").AddComponent<CustomisationMgr>();
		mgr.xpToLevelTable = new[] { 100, 250 };
		mgr.allWeaponTypes.Add(new CustomisationMgr.WeaponType { uniqueTag = "Pistol", stats = new CustomisationMgr.WeaponStats(10, 1, 5, 3) });
		CustomisationMgr.ConsumableGroup group = new CustomisationMgr.ConsumableGroup(CustomisationMgr.ConsumedEffect.Multipler_Cash, "", "");
		group.consumables.Add(new CustomisationMgr.ConsumableType { uniqueTag = "CASHP", swrveID = "PRK_CASH", multiplierValue = 2f, coinPrice = 200, goldPrice = 5 });
		mgr.allConsumableGroups.Add(group);

		PlayerPrefs.SetString("CustomisationState", "Version|13|Coins|500|Gold|2");
		return NewPlayer(Loadout("Pistol"));
	}

	[Fact]
	public void SuppliesShopSellsAPermanentPerkOnceAtItsIGMDiscount()
	{
		CustomisationPlayer player = Boot();
		FrontendConsumablesMediator shop = new GameObject("CustomisationCentral").AddComponent<FrontendConsumablesMediator>();
		IFrontendShopMediator igmView = FrontendConsumablesMediator.GetFromCustomisationCentral();

		igmView.ApplyDiscount("CASHP", 0f, 0.25f);
		Assert.True(igmView.HasDiscounts());
		Assert.False(igmView.IsDiscountValid("NOPE"));
		Assert.Equal(150, shop.GetMoneyPrice(true, 0, false));
		Assert.Equal(5, shop.GetMoneyPrice(false, 0, false));

		Assert.True(shop.RequestPurchase(true, 0));
		Assert.Equal(350, player.GetCurrentCoins());
		Assert.False(igmView.HasDiscounts());
		Assert.False(shop.CanBeBought(0));
		Assert.False(shop.RequestPurchase(true, 0));
		Assert.Equal(350, player.GetCurrentCoins());
	}

	[Fact]
	public void AScreenshotThatCannotBeSavedLeavesTheCameraAsItWas()
	{
		GameObject cameraObject = new GameObject("ScreenshotCamera");
		Camera camera = cameraObject.AddComponent<Camera>();
		camera.clearFlags = CameraClearFlags.Skybox;
		cameraObject.transform.rotation = Quaternion.Euler(0f, 30f, 0f);
		FrontendCharacterScreenshotButton button = new GameObject("Screenshot").AddComponent<FrontendCharacterScreenshotButton>();
		button.screenshotCamera = cameraObject.AddComponent<FrontendCameraCaptureScreenshot>();
		Assert.False(System.IO.Directory.Exists(Application.dataPath + "/../screenshots")); // so the save fails

		button.gameObject.SendMessage("OnClick");
		Host.Frame();
		Assert.Equal(CameraClearFlags.Skybox, camera.clearFlags);
		Assert.Equal(30f, cameraObject.transform.eulerAngles.y, 3);
	}

	[Fact]
	public void RewardXPBarFillsUpThroughALevelUpThenTellsTheRewardScreen()
	{
		CustomisationPlayer player = Boot();
		GameObject barObject = new GameObject("XPBar");
		FrontendCharacterProgressBar bar = barObject.AddComponent<FrontendCharacterProgressBar>();
		bar.fillSprite = barObject.AddComponent<UISprite>();
		bar.fillSpeed = 1f;
		Host.Frame(0.1f);
		int finished = 0;
		FrontendCharacterProgressBar.OnFillFinishDel onFinish = null;
		onFinish = () => { finished++; bar.OnFillFinish -= onFinish; };
		bar.OnFillFinish += onFinish;

		player.AddXP(150);
		Host.Frame(0.5f);
		Assert.Equal(0, finished);
		Assert.Equal(0.5f, bar.fillSprite.fillAmount, 3);
		Host.RunSeconds(2f);
		Assert.Equal(1, finished);
		Assert.Equal(2, player.GetCurrentLevel());
		Assert.Equal(player.GetPropToNextLevel(), bar.fillSprite.fillAmount, 3);
	}
}
