/*
 * Each test calls BootObjects, adds by hand the objects one screen would hold, drives the screen
 * with SendMessage or direct calls, and advances Host by frames or simulated seconds before
 * asserting. Scene loads are met by a Host.SceneLoading handler that builds each scene's objects
 * by name. The handler is removed in a finally, so later loads are untouched. Private state is
 * read through reflection where no public member shows it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// From the start's boot objects and the shipped data: the exit's cancel handler, the weekly
// countdown's days, the endless award run after a level-up bag, the tower unlock on the reward screen and the HUD's
// stamina fail panel.
public class ScreenSlipTests : HostTest
{
	static void BootObjects()
	{
		// The frame after CreateBootObjects lets the boot objects wake before a test uses them.
		Boot.CreateBootObjects();
		Host.Frame();
	}

	[Fact]
	public void TheExitsCancelHandlerGoesWithIt()
	{
		PlayerPrefs.SetInt("fightbackpackagename", 1); // the 2002 channel, as the Java login reports it
		BootObjects();
		GameObject exit = new GameObject("Button_Exit");
		PlayMakerFSM fsm = exit.AddComponent<PlayMakerFSM>();
		exit.AddComponent<GameExit>();
		Host.Frame();
		// MyNetCheck comes from the boot objects; its ExitCancel message arrives as OnClick on the
		// exit button's FSM.
		GameObject.Find("MyNetCheck").SendMessage("ExitCancel", "0");
		Assert.Equal("OnClick", fsm.Fsm.LastEvent);

		// Unity destroys the object at the end of the frame, so a frame passes before the second
		// message. The FSM reference is kept only to read its events.
		UnityEngine.Object.Destroy(exit);
		Host.Frame();
		// Events are cleared so the empty check sees only what the second ExitCancel produces.
		fsm.Fsm.ReceivedEvents.Clear();
		GameObject.Find("MyNetCheck").SendMessage("ExitCancel", "0");
		Assert.Empty(fsm.Fsm.ReceivedEvents);
	}

	[Fact]
	public void TheWeeklyCountdownShowsTheDaysLeft()
	{
		BootObjects();
		WeeklyCrownsCountdown countdown = new GameObject("Countdown").AddComponent<WeeklyCrownsCountdown>();
		countdown.daysLabel = new GameObject("Days").AddComponent<UILabel>();
		countdown.hoursLabel = new GameObject("Hours").AddComponent<UILabel>();
		Host.Frame();

		// After one frame, the labels hold the Days and Hours of the time until the next reset, as
		// strings.
		TimeSpan left = FriendTrackerProxy.Instance.GetTimeUntilNextReset();
		Assert.Equal((left.Days.ToString(), left.Hours.ToString()), (countdown.daysLabel.text, countdown.hoursLabel.text));
	}

	[Fact]
	public void TheEndlessAwardRunGoesOnAfterALevelUpBagOnceThePlayerIsDone()
	{
		BootObjects();
		FrontendEndlessReportCard card = new FrontendEndlessReportCard { Status = FrontendEndlessReportCard.EndlessStatus.Died, WaveReached = 3 };
		// The card reports a death at wave 3 with one XP bonus bag, whose large multiplier is what
		// the test counts on for a level-up.
		card.BonusBags.Add(new CustomisationMgr.ConsumableType { slot = "Bonus_XP01", multiplierValue = 100000f });
		FrontendMenuBridge.GetPersistentMenuBridge().RequestEndlessCompleteScreen(card);
		FrontendEndlessResultsResolver results = new GameObject("EndlessResults").AddComponent<FrontendEndlessResultsResolver>();
		GameObject levelUpDone = new GameObject("Button_LevelUpDone");
		// The Done button holds the resolver, so its click can resume the award run.
		levelUpDone.AddComponent<FrontendUnpauseWaitForPlayer>().resultsResolver = results;
		Host.Frame();

		results.AwardEverything();
		// After a second, the run is waiting for the player and the card is not collected. Only
		// the Done click lets it finish, within 2 seconds.
		Host.RunSeconds(1f);
		Assert.True(results.shouldWaitForPlayer);
		Assert.False(card.Collected);
		levelUpDone.SendMessage("OnClick");
		Assert.True(Host.RunUntil(() => card.Collected, 2f));
	}

	[Fact]
	public void AFloorThatUnlocksATowerShowsTheUnlockPanelWithItsName()
	{
		BootObjects();
		FrontendRewardMediator mediator = null;
		UILabel unlocked = null;
		// The handler builds each scene's objects as its load starts. The floor gets a level whose
		// only flow is a 1-second delay. The main menu gets the reward mediator named
		// CustomisationCentral, the jump button and the unlock label.
		Action<string> scenes = name =>
		{
			if (name == "Tower1_1Floor1")
			{
				FlowToDelayParameters delay = ScriptableObject.CreateInstance<FlowToDelayParameters>();
				delay.DelayDuration = 1f;
				new GameObject("Level").AddComponent<LevelParameters>().Flows = new List<FlowParameters> { delay };
			}
			if (name == "MainMenu")
			{
				mediator = new GameObject("CustomisationCentral").AddComponent<FrontendRewardMediator>();
				new GameObject("Button_JumpToFloorComplete");
				unlocked = new GameObject("Label_Unlocked").AddComponent<UILabel>();
				unlocked.gameObject.AddComponent<FrontendRewardNextUnlockedValue>();
			}
		};
		Host.SceneLoading += scenes;
		try
		{
			// Floor 1 above its great score gives the 3 stars that Tower1_2 asks.
			Assert.True(LevelManager.Instance.LoadLevel(0, 0, 0, false));
			Host.Frame();
			// The score of 1500 is followed by 1.5 simulated seconds, longer than the 1-second
			// delay flow.
			ScoreManager.Instance.AddScore(1500);
			Host.RunSeconds(1.5f);
			LevelManager.Instance.LoadMainMenu();
			Host.Frames(3);
		}
		finally { Host.SceneLoading -= scenes; }

		mediator.OnXPFinished();
		// myState is private, so reflection reads it; OnXPFinished must leave it at UnlockStart.
		Assert.Equal("UnlockStart", typeof(FrontendRewardMediator).GetField("myState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mediator).ToString());
		// One frame later, the label names the unlocked tower.
		Host.Frame();
		Assert.Equal("Tower 2 has been unlocked!", unlocked.text);
	}

	[Fact]
	public void TheHudsFightButtonAtNoStaminaOpensTheStaminaFailPanel()
	{
		BootObjects();
		// Stamina is set to 0 after boot, so the fight button's stamina condition fails.
		PlayerPrefs.SetInt("StaminaArcade", 0);
		// The HUD prefab: the UI root spawns its menu bar, whose container holds the bar's stamina fail panel.
		GameObject menuBar = new GameObject("MenuBar");
		GameObject panel = new GameObject("StaminaFail");
		panel.transform.parent = menuBar.transform;
		panel.SetActive(false);
		menuBar.AddComponent<FrontendStaminaFailContainer>().staminaFailPanel = panel;
		GameObject uiRoot = new GameObject("UI Root");
		// The UI root stays inactive as a template, so only the clone made from it wakes and
		// spawns the menu bar.
		uiRoot.SetActive(false);
		uiRoot.AddComponent<HUDPrefabSpawner>().menuBarRootPrefab = menuBar;
		GameObject fight = new GameObject("Button_Fight");
		fight.transform.parent = uiRoot.transform;
		fight.AddComponent<FrontendStaminaConditionAction>();
		fight.AddComponent<HUDStaminaFailAction>();
		// Instantiate copies the inactive root with its children. Activating the copy lets its
		// spawner place MenuBar(Clone) inside it, which the final Find path depends on.
		GameObject hud = (GameObject)UnityEngine.Object.Instantiate(uiRoot);
		hud.SetActive(true);
		Host.Frame();

		// After the click and one simulated second, the clone's stamina fail panel is active.
		hud.transform.Find("Button_Fight").gameObject.SendMessage("OnClick");
		Host.RunSeconds(1f);
		Assert.True(hud.transform.Find("MenuBar(Clone)/StaminaFail").gameObject.activeSelf);
	}
}
