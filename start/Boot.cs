// The objects that Unity's boot scene would hold, each area's added as it comes into the build.
using UnityEngine;

public static class Boot
{
	public static void CreateBootObjects()
	{
		Host.Levels.Add("Boot");
		Application.LoadLevel("Boot");
		Host.Frame(0f);

		// Input: NTInput hands touches to InputFacade, which feeds the gesture detectors.
		GameObject input = new GameObject("Input");
		input.AddComponent<NTInput>();
		input.AddComponent<InputFacade>();
		// The swipe directions as the detector's object sets them: 45 degrees each, counterclockwise from
		// screen right; any other angle is Right.
		input.AddComponent<SwipeDetector>().Swipes = new[]
		{
			new SwipeSetting { SwipeType = SwipeType.UpRight, MinimumAngle = 22.5f, MaximumAngle = 67.5f },
			new SwipeSetting { SwipeType = SwipeType.Up, MinimumAngle = 67.5f, MaximumAngle = 112.5f },
			new SwipeSetting { SwipeType = SwipeType.UpLeft, MinimumAngle = 112.5f, MaximumAngle = 157.5f },
			new SwipeSetting { SwipeType = SwipeType.Left, MinimumAngle = 157.5f, MaximumAngle = 202.5f },
			new SwipeSetting { SwipeType = SwipeType.DownLeft, MinimumAngle = 202.5f, MaximumAngle = 247.5f },
			new SwipeSetting { SwipeType = SwipeType.Down, MinimumAngle = 247.5f, MaximumAngle = 292.5f },
			new SwipeSetting { SwipeType = SwipeType.DownRight, MinimumAngle = 292.5f, MaximumAngle = 337.5f },
		};
		input.AddComponent<TapDetector>();
		input.AddComponent<HoldDetector>();
		input.AddComponent<HyperGlyphCircleDetector>().CircleGestureSet = ScriptableObject.CreateInstance<GestureSet>();
		Object.DontDestroyOnLoad(input);

		// Gameplay events and the enemies' coordinator.
		GameObject events = new GameObject("EventDistributor");
		events.AddComponent<EventDistributor>();
		Object.DontDestroyOnLoad(events);
		AICoordinator coordinator = AICoordinator.Instance;

		// The catalogue, filled from its data before Awake as Unity's serialized data would be, and the map cache.
		GameObject central = new GameObject("CustomisationCentralStandalone");
		central.SetActive(false);
		CustomisationMgr catalogue = central.AddComponent<CustomisationMgr>();
		central.AddComponent<PlayMakerFSM>();
		CustomisationLoader.Load(catalogue);
		central.SetActive(true);
		new GameObject("CustomisationMapData").AddComponent<CustomisationMapData>();

		// The weapon and character builders: their parts come from asset bundles; each keeps itself across loads.
		new GameObject("CustomWeaponManager").AddComponent<CustomWeaponManager>();
		new GameObject("CustomCharacterManager").AddComponent<CustomCharacterManager>();

		// The tutorial, given its stages before its Awake reads their saved progress; the level manager hands it
		// the wave numbers.
		GameObject tutorial = new GameObject("TutorialManager");
		tutorial.SetActive(false);
		TutorialStageLoader.Load(tutorial.AddComponent<TutorialManager>());
		tutorial.SetActive(true);
		Object.DontDestroyOnLoad(tutorial);

		// The player's profile: loads its save in Awake and keeps itself across loads.
		GameObject state = new GameObject("CustomisationPlayerState");
		state.SetActive(false);
		CustomisationPlayer player = state.AddComponent<CustomisationPlayer>();
		player.characterNames = (CharacterNameContainer)Resources.Load("CharacterNames", typeof(CharacterNameContainer));
		state.SetActive(true);

		// Level progression and the level managers.
		GameObject progression = new GameObject("SaveData");
		progression.AddComponent<LevelProgressionData>();
		progression.AddComponent<SaveData>();
		Object.DontDestroyOnLoad(progression);
		LevelManager levels = LevelManager.Instance;
		ScoreManager score = ScoreManager.Instance;
		StaminaBridge stamina = StaminaBridge.Instance;
		ObjectiveManager objectives = ObjectiveManager.Instance;
		ChallengeMgr challenges = ChallengeMgr.Instance;
		GameObject achievements = new GameObject("AchievementManager");
		achievements.SetActive(false);
		achievements.AddComponent<AchievementManager>().factory = ScriptableObject.CreateInstance<ChallengeFactory>();
		achievements.SetActive(true);
		Object.DontDestroyOnLoad(achievements);

		// Combo recognition: the player's attacks against the catalogue's combos, kept across loads.
		GameObject combos = new GameObject("InputRecognitionManager");
		combos.SetActive(false);
		InputRecognitionManager recogniser = combos.AddComponent<InputRecognitionManager>();
		recogniser.inputFactory = Resources.Load<InputAttackFactory>("Parameters/Input/InputAttackFactory");
		recogniser.inputCategory = Resources.Load<InputCategory>("Parameters/Input/InputCategory");
		combos.SetActive(true);
		Object.DontDestroyOnLoad(combos);

		// Enemy intros: the catalogue's intro rows, picked for each floor as it loads; kept across loads.
		GameObject intros = new GameObject("EnemyIntroManager");
		intros.AddComponent<EnemyIntroManager>();
		Object.DontDestroyOnLoad(intros);

		// The Java activity's purchase answers go to the objects holding ChannelPay.
		GameObject pay = new GameObject("ChannelPay");
		pay.AddComponent<ChannelPay>();
		Object.DontDestroyOnLoad(pay);

		// The net check keeps itself across loads, downloads the announcements in Start and takes the Java activity's
		// channel, exit and account-switch messages; its picture (a placeholder) is set before its Awake writes it out.
		GameObject netCheck = new GameObject("MyNetCheck");
		netCheck.SetActive(false);
		netCheck.AddComponent<MyNetCheck>().fightbackpng = Resources.Load<Texture2D>("fightbackpng");
		netCheck.SetActive(true);

		// The splash's login object: a second after it starts it signs in through the Java activity, then loads the
		// account; it keeps itself across loads, and loads a switched account when the switch reloads the splash.
		GameObject login = new GameObject("AndroidCallBack");
		AndroidCallBack callBack = login.AddComponent<AndroidCallBack>();
		callBack.leveltype = AndroidCallBack.LevelType.Splash;
		callBack.splashclick = login.AddComponent<BoxCollider>();
		Object.DontDestroyOnLoad(login);

		// The menu bridge: finds itself by name in Awake and keeps itself across loads.
		new GameObject("MenuBridge").AddComponent<FrontendMenuBridge>();

		// In-game messages, filled from their data before the first frame.
		GameObject igm = new GameObject("InGameMessaging");
		IGMEventLoader.Load(igm.AddComponent<IGMManager>());

		// Analytics: the submitter keeps itself across loads and starts the session on its first frame.
		AnalyticsSubmitter analytics = AnalyticsSubmitter.Instance;
		analytics.AddProvider(new SwrveAnalyticsProvider());

		// Facebook: the login history, and the friend tracker with its Facebook loaders.
		GameObject facebookState = new GameObject("FacebookState");
		facebookState.AddComponent<PlayerFacebookStateContainer>();
		Object.DontDestroyOnLoad(facebookState);
		GameObject friends = new GameObject("FriendTrackerProxy");
		FriendTrackerProxy tracker = friends.AddComponent<FriendTrackerProxy>();
		tracker.friendLoaderFactory = ScriptableObject.CreateInstance<FriendLoaderFacebookFactory>();
		tracker.avatarLoaderFactory = ScriptableObject.CreateInstance<FriendAvatarLoaderFacebookFactory>();
		tracker.authenticatorFactory = Resources.Load<ProgressAuthenticatorAmazonFactory>("Cloud/ProgressAuthenticator");
		tracker.progressLoaderFactory = Resources.Load<ProgressLoaderAmazonFactory>("Cloud/ProgressLoader");
		tracker.progressSaverFactory = Resources.Load<ProgressSaverAmazonFactory>("Cloud/ProgressSaver");
		tracker.weeklyProgressSaverFactory = Resources.Load<ProgressSaverWeeklyAmazonFactory>("Cloud/WeeklyProgressSaver");
		tracker.giftClaimSaverFactory = Resources.Load<GiftClaimRequestSaverAmazonFactory>("Cloud/GiftClaimSaver");
		tracker.giftSendSaverFactory = Resources.Load<GiftSendRequestSaverAmazonFactory>("Cloud/GiftSendSaver");
		tracker.giftTrackerFactory = ScriptableObject.CreateInstance<DailyGiftTrackerFactory>();
		Object.DontDestroyOnLoad(friends);
	}
}
