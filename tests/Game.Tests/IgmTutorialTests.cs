/*
 * Drives the in-game messaging and the first-floor tutorial through the game's own components, one
 * Host frame at a time. Player seeds a customisation catalogue and a starting loadout. Box builds
 * a message panel with the child names the manager fills and clicks. FirstFloor builds the HUD
 * hint widgets and the level's flows. The tutorial test builds its scene from Host.SceneLoading
 * when the first floor loads, then feeds single touches. Results are read from labels,
 * Time.timeScale and the strings the game saves in PlayerPrefs.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class IgmTutorialTests : HostTest
{
	/// <summary>
	/// Reflection flags that reach a member whatever its visibility or static-ness, used for
	/// FlowTutorialCheckParameters.EventChecker and CustomisationPlayer.AddCoin, which the tests
	/// cannot set or call directly.
	/// </summary>
	const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

	// Catalogue with a pistol and a 300-coin shotgun; the player starts with the pistol (3 rounds).
	static CustomisationPlayer Player()
	{
		CustomisationMgr mgr = new GameObject("CustomisationCentralStandalone").AddComponent<CustomisationMgr>();
		// Two level thresholds, 100 and 250, which are enough for the profile to work out a level.
		mgr.xpToLevelTable = new[] { 100, 250 };
		mgr.allClothingItemTypes.Add(new CustomisationMgr.GearItem { uniqueTag = "Vest1", partTag = "Torso", durability = 5, shieldProtection = 2 });
		// Pistol is free and Shotgun costs 300 coins.
		// OutOfAmmoMessageIsChosenByPriorityShownOnceAndSaved adds 500 coins, so the shotgun is
		// affordable there.
		foreach (var (tag, coins) in new[] { ("Pistol", 0), ("Shotgun", 300) })
		{
			mgr.allWeaponTypes.Add(new CustomisationMgr.WeaponType { uniqueTag = tag, coinPrice = coins, goldPrice = -1, stats = new CustomisationMgr.WeaponStats(10, 1, 5, 3) });
		}
		// The loadout names the catalogue entries above, Pistol and Vest1, so the new player's
		// equipment resolves against this manager.
		return NewPlayer(Loadout("Pistol", 1, "Black", "Vest1"));
	}

	/// <summary>
	/// Builds a hidden message box of the given button type. The manager shows it, and the tests
	/// find "Label_MESSAGE" and "Button_&lt;name&gt;" under it by name.
	/// </summary>
	internal static GameObject Box(string name, IGMPanel.ButtonsType type, params string[] buttons)
	{
		GameObject box = new GameObject(name);
		// The object is inactive while components are added, so the IGMPanel start-up only runs at
		// SetActive(true), after panelType has been set.
		box.SetActive(false);
		box.AddComponent<UIPanel>();
		box.AddComponent<IGMPanel>().panelType = type;
		box.SetActive(true);
		new GameObject("Label_TITLE").AddComponent<UILabel>().transform.parent = box.transform;
		new GameObject("Label_MESSAGE").AddComponent<UILabel>().transform.parent = box.transform;
		foreach (string b in buttons)
		{
			GameObject button = new GameObject("Button_" + b);
			button.transform.parent = box.transform;
			new GameObject("Label_" + b).AddComponent<UILabel>().transform.parent = button.transform;
		}
		// The box is left hidden so that activeSelf tells the tests which box the manager opened.
		box.SetActive(false);
		return box;
	}

	/// <summary>
	/// A hint widget: a label with an alpha tween. With a key it also gets a UILocalize, whose text
	/// the tutorial test reads back, for example "Swipe right to punch" for key "SwipeRight".
	/// </summary>
	static GameObject Widget(string name, Transform parent, string key = null)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.AddComponent<UILabel>();
		go.AddComponent<TweenAlpha>();
		if (key != null) go.AddComponent<UILocalize>().key = key;
		return go;
	}

	// The first floor's scene: the player, an enemy ahead, the HUD's tutorial hints (arrow and text for each of the
	// eight directions, two tap texts) and the level's flows: the tutorial's distance check, then a long wait.
	static HUDTutorialVisibility FirstFloor()
	{
		CombatTests.MakePlayer(CombatTests.Attack(10f, 3f));
		// The enemy is placed at x = 2, inside the distance check's maxDistance of 3, so the
		// tutorial check can fire soon after the floor starts.
		CombatTests.MakeEnemy(2f, null);
		GameObject hud = new GameObject("HUD");
		// The HUD stays inactive until every list and widget is assigned at the SetActive(true)
		// below, so HUDTutorialVisibility starts up with them filled.
		hud.SetActive(false);
		HUDTutorialVisibility hints = hud.AddComponent<HUDTutorialVisibility>();
		hints.tutorialLabels = new List<GameObject>();
		hints.tutorialText = new List<GameObject>();
		// The lists are filled in enum order, which lets the test index them with
		// (int)Direction.Right.
		foreach (HUDTutorialVisibility.Direction d in System.Enum.GetValues(typeof(HUDTutorialVisibility.Direction)))
		{
			hints.tutorialLabels.Add(Widget("Arrow" + d, hud.transform));
			hints.tutorialText.Add(Widget("Text" + d, hud.transform, "Swipe" + d));
		}
		hints.tapText = new List<GameObject> { Widget("TapRight", hud.transform, "TapRight"), Widget("TapLeft", hud.transform, "TapLeft") };
		hints.unityblackBoad = Widget("BlackBoard", hud.transform);
		hints.unityshowTap = Widget("ShowTap", hud.transform);
		hints.unityfingerObject = Widget("Finger", hud.transform);
		hints.unityfingerObject.AddComponent<TweenPosition>();
		hints.gunLabel = Widget("GunLabel", hud.transform);
		hints.pickupLabel = Widget("PickupLabel", hud.transform);
		hud.SetActive(true);
		TutorialEventCheck_Distance near = ScriptableObject.CreateInstance<TutorialEventCheck_Distance>();
		near.maxDistance = 3f;
		FlowTutorialCheckParameters check = ScriptableObject.CreateInstance<FlowTutorialCheckParameters>();
		// EventChecker is not settable from outside, so the distance check is put in by
		// reflection.
		typeof(FlowTutorialCheckParameters).GetField("EventChecker", Any).SetValue(check, near);
		FlowToDelayParameters wait = ScriptableObject.CreateInstance<FlowToDelayParameters>();
		wait.DelayDuration = 100f;
		// The flows run in list order: first the tutorial check, then a 100-second wait that keeps
		// the level running after the tutorial ends.
		new GameObject("Level").AddComponent<LevelParameters>().Flows = new List<FlowParameters> { check, wait };
		return hints;
	}

	/// <summary>
	/// Holds one touch at height 300 for a single frame, then clears the touches so the next frame
	/// sees none.
	/// </summary>
	static void Touch(TouchPhase phase, float x)
	{
		Host.SetTouches(Host.MakeTouch(phase, new Vector2(x, 300f)));
		Host.Frame();
		Host.SetTouches();
	}

	[Fact]
	public void TheFirstFloorsTutorialWaitsForTheRightSwipeRefusingOtherInputAndSaves()
	{
		Boot.CreateBootObjects();
		HUDTutorialVisibility hud = null;
		// The scene is built only when the first floor's level loads, so the HUD exists before the
		// tutorial flow starts.
		System.Action<string> scene = level => { if (level == "Tower1_1Floor1") hud = FirstFloor(); };
		Host.SceneLoading += scene;
		try
		{
			Assert.True(LevelManager.Instance.LoadLevel(0, 0, 0, false));
			Host.Frame();
		}
		finally { Host.SceneLoading -= scene; }
		TutorialManager tutorial = TutorialManager.Instance;

		Assert.True(Host.RunUntil(() => tutorial.IsTutorialActiveNow, 1f));
		// After two more seconds the right-swipe hint is expected on screen with time frozen at 0
		// while the stage waits.
		Host.RunSeconds(2f);
		Assert.True(hud.tutorialLabels[(int)HUDTutorialVisibility.Direction.Right].activeSelf);
		Assert.Equal("Swipe right to punch", hud.tutorialText[(int)HUDTutorialVisibility.Direction.Right].GetComponent<UILabel>().text);
		Assert.Equal(0f, Time.timeScale);

		// A tap and a left swipe are refused: no attack, the stage still waits.
		CombatAttackComponent attacks = PlayerController.LocalPlayer.gameObject.GetOrCreateComponent<CombatAttackComponent>();
		// A tap at x 700 (begins and ends at the same x), then a swipe from x 600 to x 300, which
		// is leftwards.
		Touch(TouchPhase.Began, 700f);
		Touch(TouchPhase.Ended, 700f);
		Touch(TouchPhase.Began, 600f);
		Touch(TouchPhase.Ended, 300f);
		Assert.True(tutorial.IsTutorialActiveNow);
		Assert.False(attacks.IsAttacking());

		// A swipe from x 300 to x 600 is rightwards. It is expected to end the stage, start an
		// attack, restore a time scale of 1 and save the stage as completed.
		Touch(TouchPhase.Began, 300f);
		Touch(TouchPhase.Ended, 600f);
		Assert.False(tutorial.IsTutorialActiveNow);
		Assert.True(attacks.IsAttacking());
		Assert.Equal(1f, Time.timeScale);
		Assert.False(hud.tutorialLabels[(int)HUDTutorialVisibility.Direction.Right].activeSelf);
		Assert.Contains("|Stage|SwipeRight|Completed|True|Index|0", PlayerPrefs.GetString("TutorialState"));
	}

	[Fact]
	public void OutOfAmmoMessageIsChosenByPriorityShownOnceAndSaved()
	{
		CustomisationPlayer player = Player();
		// Three uses spend all three of the pistol's rounds.
		for (int i = 0; i < 3; i++) player.DecrementWeaponUses("Pistol", 0);
		typeof(CustomisationPlayer).GetMethod("AddCoin", Any).Invoke(player, new object[] { 500 });
		IGMManager igm = new GameObject("InGameMessaging").AddComponent<IGMManager>();
		// The message definitions must load before the boxes exist and before any floor completes.
		Assert.True(IGMEventLoader.Load(igm));
		GameObject ok = Box("OK", IGMPanel.ButtonsType.OnlyOK, "OK");
		GameObject choice = Box("Choice", IGMPanel.ButtonsType.YesNoChoice, "YES", "NO");
		// One 0.1-second frame lets the manager and both boxes start before the first floor
		// completes.
		Host.Frame(0.1f);

		// Out of ammo (1) beats the affordable shotgun discount (3): an OK box with its text.
		igm.OnFloorComplete();
		Assert.True(ok.activeSelf);
		Assert.False(choice.activeSelf);
		Assert.Equal("You're out of ammo! Buy more before your next fight.", ok.transform.Find("Label_MESSAGE").GetComponent<UILabel>().text);
		// Clicking OK is expected to save the message's record with FiresOnce True, which the next
		// assertion finds.
		ok.transform.Find("Button_OK").SendMessage("OnClick");
		ok.SetActive(false);
		Assert.Contains("IGMOutOfAmmo|IGMInform|ExtraID||Frequency|0|FiresOnce|True", PlayerPrefs.GetString("IGM_SaveStr"));

		// Still out of ammo next floor: the fired message stays spent, the discount comes next as a Yes/No box.
		igm.OnFloorComplete();
		Assert.False(ok.activeSelf);
		Assert.True(choice.activeSelf);
	}

	[Fact]
	public void CanAffordWeaponConditionReadsThePlayersCoins()
	{
		CustomisationPlayer player = Player();
		new GameObject("CustomisationCentral");
		// The condition asks whether the player can pay the Shotgun's 300 coins after a 0.5
		// discount, that is 150 coins.
		IGM_CanAffordWeapon condition = ScriptableObject.CreateInstance<IGM_CanAffordWeapon>();
		condition.weaponUniqueTag = "Shotgun";
		condition.coinsDiscount = 0.5f;

		// Before any coins are added the condition is expected to be false. After 150 coins are
		// added it is true, since 150 covers the discounted 150.
		Assert.False(condition.Evaluate(null));
		typeof(CustomisationPlayer).GetMethod("AddCoin", Any).Invoke(player, new object[] { 150 });
		Assert.True(condition.Evaluate(null));
	}

	[Fact]
	public void DiscountAnswerLowersTheSuppliesPrice()
	{
		Player();
		CustomisationMgr.ConsumableGroup group = new CustomisationMgr.ConsumableGroup(CustomisationMgr.ConsumedEffect.Multipler_Cash, "", "");
		// CASH2 costs 200 coins and is the only item in the cash-multiplier group.
		group.consumables.Add(new CustomisationMgr.ConsumableType { uniqueTag = "CASH2", coinPrice = 200, goldPrice = -1, multiplierValue = 2f, lifetimeMinutes = 30f });
		CustomisationMgr.GetFromCustomisationCentral().allConsumableGroups.Add(group);
		FrontendConsumablesMediator shop = new GameObject("CustomisationCentral").AddComponent<FrontendConsumablesMediator>();
		// The action's 0.25 discount is expected to take CASH2 from 200 to 150 once it is answered
		// Yes: 200 × (1 − 0.25) = 150.
		IGMAction discount = IGMAction.Factory("IGM_CASH2", "DISCOUNT", "mentor", "IGM_CASH2_TEXT", "CASH2", "PERKS", 0.25f, 0.25f, true);

		Assert.True(discount.IsValidToTrigger());
		Assert.Equal(200, shop.GetMoneyPrice(true, 0, false));
		discount.CompleteActionYesResponse();
		Assert.Equal(150, shop.GetMoneyPrice(true, 0, false));
		// Once the discount is taken, the shop is expected to report that it suppresses further
		// messages.
		Assert.True(shop.DoesSuppressIGM());
	}
}
