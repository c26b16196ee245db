/*
 * Back button on the map: the first click asks the persistent menu bridge for the character screen
 * and starts a countdown, and when it runs out the LoadingMap scene is loaded additively, followed
 * by an asynchronous load of MainMenu. Later clicks do nothing because mainMenuRequested stays
 * set.
 */
using UnityEngine;
using System.Collections;

public class FrontendMapSmartBack : MonoBehaviour {

	public FrontendMapCameraController camera3d;
	public FrontendWireframeCameraController cameraWireframe;
	public float timeUntilReturnToMainMenu;

	private bool bWaitingToTransition = false;
	/// <summary>
	/// OnClick overwrites this with timeUntilReturnToMainMenu before Update counts down, so the
	/// countdown never uses this starting value.
	/// </summary>
	private float currentTimeUntilReturnToMainMenu = 0.35f;
	private bool mainMenuRequested = false;
	
	void OnClick()
	{
		if (bWaitingToTransition) return;

		if (mainMenuRequested == false)
		{
			mainMenuRequested = true;
			
			var bridge = FrontendMenuBridge.GetPersistentMenuBridge();
			if(bridge)
			{
				bridge.RequestCharacterScreen();
			}

			currentTimeUntilReturnToMainMenu = timeUntilReturnToMainMenu;
			bWaitingToTransition = true;
		}
	}
	
	void Update () {
		if (bWaitingToTransition)
		{
			currentTimeUntilReturnToMainMenu -= Time.deltaTime;
			
			if (currentTimeUntilReturnToMainMenu <= 0)
			{
				StartCoroutine(LoadMainMenuWithLoadingMap());
			
				bWaitingToTransition = false;
			}
		}
	}

    IEnumerator LoadMainMenuWithLoadingMap()
    {
        var async = Application.LoadLevelAdditiveAsync("LoadingMap");
        yield return async;
        AsyncOperation asyn = Application.LoadLevelAsync("MainMenu");
        // If a percentage label is present, it is given the MainMenu load operation to track.
        if (GameObject.Find("Label_percent") != null)
            GameObject.Find("Label_percent").GetComponent<lodingPercent>().RegesterAsync(asyn);
    }
}
