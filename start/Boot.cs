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
		input.AddComponent<SwipeDetector>().Swipes = new SwipeSetting[0];
		input.AddComponent<TapDetector>();
		input.AddComponent<HoldDetector>();
		Object.DontDestroyOnLoad(input);

		// Analytics: the submitter keeps itself across loads and starts the session on its first frame.
		AnalyticsSubmitter analytics = AnalyticsSubmitter.Instance;

		// Facebook: the login history, and the friend tracker with its Facebook loaders.
		GameObject facebookState = new GameObject("FacebookState");
		facebookState.AddComponent<PlayerFacebookStateContainer>();
		Object.DontDestroyOnLoad(facebookState);
		GameObject friends = new GameObject("FriendTrackerProxy");
		FriendTrackerProxy tracker = friends.AddComponent<FriendTrackerProxy>();
		tracker.friendLoaderFactory = ScriptableObject.CreateInstance<FriendLoaderFacebookFactory>();
		tracker.avatarLoaderFactory = ScriptableObject.CreateInstance<FriendAvatarLoaderFacebookFactory>();
		Object.DontDestroyOnLoad(friends);
	}
}
