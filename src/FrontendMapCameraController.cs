/*
 * Drives the world map camera. Click handlers record district and tower highlights, which select a
 * wireframe tower and can raise a PlayMaker "TowerHighlightChanged" event. ZoomIn then moves the
 * finger marker and plays a sound. It also pushes the previous zoom callback onto a stack and has
 * the attached slerper move to the target plus districtZoomInOffset over zoomTime, calling the new
 * callback when finished. Enabling and disabling start and stop friend progress loading and toggle
 * the progress panel, gated by FriendTrackerProxy.UseFriendProgressList.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

[AddComponentMenu( "Frontend/Map Camera Controller" )]
[RequireComponent( typeof( FrontendCameraSlerper ) )]
public class FrontendMapCameraController : MonoBehaviour
{

	public enum Level
	{
		District,
		Endless
	}
	/// <summary>
	/// Written by ZoomIn when a zoom is accepted, and by ZoomToTower.
	/// </summary>
	private Level currentLevel;


	public delegate void OnZoomIn( );
	/// <summary>
	/// Callback of the latest accepted zoom; ZoomIn pushes the earlier one onto zoomDelegateStack,
	/// which receives null on the first zoom.
	/// </summary>
	OnZoomIn currentZoomIn;
	public Transform fingerObject;
	Stack zoomDelegateStack;
	Vector3 currentFingerHome;

	// Attached to this GameObject
	FrontendCameraSlerper slerper;

	public float zoomTime = 1;

	/// <summary>
	/// Passed to the slerper with the target position, e.g. target (10,0,10) with the default
	/// (6,5,-5).
	/// </summary>
	public Vector3 districtZoomInOffset = new Vector3( 6, 5, -5 );


	public AudioClip zoomToBuildingSound;
	public AudioClip zoomToDistrictSound;


	public FrontendWireframeCameraController camera_wireframe;
	public FrontendWireframeCameraController endless_camera_wireframe;

	/// <summary>
	/// Looked up by child name in Awake and may be null; of the three, only the District one is
	/// used, by PushAnalyticsClick.
	/// </summary>
	private Transform analyticsDispatcher_City;
	private Transform analyticsDispatcher_District;
	private Transform analyticsDispatcher_Tower;

    public UIPanel friendProgressGlobal;

    public FrontendWorldMapManager manager; 

	public FrontendMapWireframeDisplayController wireframeController;
	public PlayMakerFSM fsm;

	public Level GetCurrentLevel()
	{
		return currentLevel;
	}

	#region Animation Accessors Returning Information From Classes
	public bool IsDoneSlerping
	{
		get
		{
			return !slerper.IsSlerping();
		}
	}

    public GameObject currentDistrictHighlight {get;private set;}

	public GameObject currentTowerHighlight {get;private set;}

	public bool IsEndlessHighlighted
	{
		get
		{
			if(currentDistrictHighlight != null)
			{
				// True only when the highlighted district carries a FrontendMapEndlessInfo
				// component.
				return (currentDistrictHighlight.GetComponent<FrontendMapEndlessInfo>() != null);
			}
			return false;
		}
	}

    /// <summary>
    /// A null argument clears that highlight; a null tower leaves the wireframe selection as it
    /// was.
    /// </summary>
    public void SetHighlights(FrontendMapGameModeInfo districtHighlight, FrontendMapTowerInfo towerHighlight)
    {
		if(districtHighlight != null)
		{
			currentDistrictHighlight = districtHighlight.gameObject;
		}
		else
		{
			currentDistrictHighlight = null;
		}
		
        if(towerHighlight != null)
		{
			currentTowerHighlight = towerHighlight.gameObject;
			wireframeController.SelectTower(towerHighlight.wireframeTower);
		}
		else
		{
			currentTowerHighlight = null;
		}
    }

	public void FireTowerHighlightChanged()
	{
		if(fsm != null)
		{
			fsm.Fsm.Event("TowerHighlightChanged");
		}
	}

	#region Click Handlers
	// Support for Playmaker FSM
    public void OnClickOnDistrict(FrontendMapDistrictInfo districtInfo, Transform cameraTarget, Transform fingerHome, OnZoomIn onZoom, int districtIndex)
    {
		// ZoomIn may return early while slerping, but the highlights below are still updated.
		ZoomIn( cameraTarget, null, fingerHome, Level.District, onZoom);
		FrontendMapTowerInfo towerHighlight = manager.GetLatestTowerByDistrict(districtInfo);
        SetHighlights(districtInfo, towerHighlight);
        // With a tower, SetupWireframeTower runs instead of the FSM event.
        if (towerHighlight != null)
        {
            towerHighlight.SetupWireframeTower();
        }
        else
        {
            FireTowerHighlightChanged();
        }
    }

	// Support for Playmaker FSM
	public void OnClickOnTower(
		FrontendMapTowerInfo towerInfo, Transform cameraTarget, string thisTowerName, OnZoomIn onZoomTower,
		FrontendMapGameModeInfo districtInfo, Transform districtCameraTarget, Transform fingerHome, OnZoomIn onZoomDistrict,
		int districtIndex, LevelType levelType = LevelType.Regular)
	{
		SetHighlights(districtInfo, towerInfo);
		// Only Endless towers move the camera; regular towers change highlights and raise the
		// event.
		if(levelType == LevelType.Endless)
		{
			ZoomIn( cameraTarget, null, fingerHome, Level.Endless, onZoomTower);
		}
		FireTowerHighlightChanged();
	}
	#endregion

	public void ZoomToTower(
		FrontendMapTowerInfo towerInfo, Transform cameraTarget, 
		FrontendMapGameModeInfo districtInfo, Transform fingerHome, 
		string thisTowerName, OnZoomIn thisTowerZoom, 
		Transform districtCameraTarget, OnZoomIn thisDistrictZoom, bool isEndless)
	{
		SetHighlights(districtInfo, towerInfo);
		// ZoomIn overwrites this with District unless a slerp is running, in which case
		// currentLevel stays Endless.
		currentLevel = Level.Endless;
		ZoomIn( cameraTarget, null, fingerHome, Level.District, thisDistrictZoom);
		// Runs whether or not the zoom was accepted.
		towerInfo.SetupWireframeTower();
	}
	#endregion

	void Awake()
	{
		zoomDelegateStack = new Stack();
		
		slerper = GetComponent<FrontendCameraSlerper>();

		analyticsDispatcher_City = transform.FindChild("AnalyticsDispatcher_City");
		analyticsDispatcher_District = transform.FindChild("AnalyticsDispatcher_District");
		analyticsDispatcher_Tower = transform.FindChild("AnalyticsDispatcher_Tower");
	}
	
	void ZoomIn( Transform newTransform, Transform oldTransform, Transform fingerHome, Level level, OnZoomIn onZoom)
	{
		// A zoom requested mid-transition is dropped entirely: no level change, sound, callback
		// push or move.
		if ( slerper.IsSlerping() )
		{
			return;
		}

		camera_wireframe.OnZoomOutBegin();
		
		currentLevel = level;
		
		if(currentLevel == Level.District )
		{
			NGUITools.PlaySound( zoomToDistrictSound );
			PushAnalyticsClick( Level.District );
		}
		else if(currentLevel == Level.Endless )
		{
			// Zooming to Endless hides the progress panel and stops friend loading.
			ShowProgressPanel( false );
			FriendProgressLoading( false );
			NGUITools.PlaySound( zoomToBuildingSound );
		}
		
		fingerObject.position = fingerHome.position;
		currentFingerHome = fingerHome.position;
		zoomDelegateStack.Push( currentZoomIn );
		currentZoomIn = onZoom;
		// onZoom must be non-null, since the delegate is built from its Invoke.
		CameraSlerper.OnFinishDelegate zoomDelegate = currentZoomIn.Invoke;
		
		slerper.DoTransitionTo(districtZoomInOffset,
		newTransform.position, zoomTime, zoomDelegate );
	}
	
	void OnLevelWasLoaded()
	{
		// Every scene load while this object exists pauses level time.
		SingletonBehaviour<LevelManager>.Instance.LevelTime.PauseTimeinLevel = true;
	}

	void PushAnalyticsClick(Level targetLevel )
	{
		// Only district zooms dispatch analytics; other levels send nothing.
		if(targetLevel == Level.District )
		{
			if(analyticsDispatcher_District != null)
				analyticsDispatcher_District.BroadcastMessage("OnClick");
		}
	}

    /// <summary>
    /// Hides the panel and stops background loading so neither outlives the map.
    /// </summary>
    public void OnDisable()
    {
        ShowProgressPanel( false );
        FriendProgressLoading( false );
    }

    public void OnEnable()
    {
        FriendProgressLoading( true );
    }

    void OnFinishTowerZoomOut()
    {
        ShowProgressPanel( true );
    }

    void ShowProgressPanel( bool bEnable )
    {
        // Does nothing unless the panel is assigned and the friend progress list is in use.
        if ( friendProgressGlobal != null &&  FriendTrackerProxy.UseFriendProgressList() ) 
        {
            NGUITools.SetActive( friendProgressGlobal.gameObject, bEnable );
        }
    }

    void FriendProgressLoading( bool bEnable )
    {
        // Requires a live FriendTrackerProxy instance as well as the list being in use.
        if ( SingletonBehaviour< FriendTrackerProxy >.Instance != null && FriendTrackerProxy.UseFriendProgressList() )
        {
            if ( bEnable )
            {
                SingletonBehaviour< FriendTrackerProxy >.Instance.StartBackgroundLoading();
            }
            else
            {
                SingletonBehaviour< FriendTrackerProxy >.Instance.StopBackgroundLoading();
            }
        }
    
    }
}
