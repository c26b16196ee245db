/*
 * Drives the wireframe tower camera and its info panels. SetupCamera records the camera's starting
 * height and the floor range over which it moves, and wires both scroll buttons to this
 * controller. Later height requests are clamped into that range, so the camera stays still below
 * the start floor and stops rising at the stop floor. When originateAt3DCamera is set, the camera
 * copies the 3D map camera's pose on enable and hands its pose back when zooming out.
 */
using UnityEngine;

[AddComponentMenu( "Frontend/Wireframe Camera Conroller" )]
public class FrontendWireframeCameraController : MonoBehaviour 
{
	public Color floorUnlockedColour = new Color( 0.0f,0.0f,1.0f );
	public Color floorLockedColour = new Color( 1.0f, 0.0f, 0.0f );
	
	public FrontendMapCameraController cameraCtrl_3D;
	public FrontendWireframeTower tower;
	public UIPanel	wireframeTowerInfo;
	public UIPanel  endlessTowerInfo;
	public UIPanel friendProgressTowerInfo;
	public FriendProgressTowerPopulator FriendProgressTowerPopulator;
	float initialY;
	float currentY;
	float startMoveHeight;
	/// <summary>
	/// Default used only until SetupCamera overwrites it.
	/// </summary>
	float stopMoveHeight = 20.0f;
	public FrontendWireframeTowerScroll scrollUpButton;
	public FrontendWireframeTowerScroll scrollDownButton;
	public GameObject fightButton;
	public bool originateAt3DCamera;
	
	void OnEnable()
	{
		if (cameraCtrl_3D != null && originateAt3DCamera)
		{
			transform.position = cameraCtrl_3D.transform.position;
			transform.rotation = cameraCtrl_3D.transform.rotation;
		}
	}
	
	public void OnZoomOutBegin()
	{
		if (originateAt3DCamera)
		{
			cameraCtrl_3D.transform.position = transform.position;
			cameraCtrl_3D.transform.rotation = transform.rotation;
		}
	}
	
	/// <summary>
	/// Must run before SetCameraAtDirectFloor, because it captures initialY from the current
	/// position. Heights are floor number times floorHeight.
	/// </summary>
	public void SetupCamera( FrontendWireframeTower inTower, float startMoveFloorNum, int stopMoveFloorNum, float floorHeight )
	{
		tower = inTower;
		initialY = transform.position.y;
		currentY = initialY;
		startMoveHeight = startMoveFloorNum * floorHeight;
		stopMoveHeight = stopMoveFloorNum * floorHeight;
		scrollUpButton.SetupControl( this );
		scrollDownButton.SetupControl( this );
	}

	public void ShowPanel( bool bEnable, UIPanel overridePanel )
	{
		// The friend-progress panel is toggled only outside the endless level, but background
		// loading starts or stops whenever the friend list is in use.
		if( friendProgressTowerInfo != null && FriendTrackerProxy.UseFriendProgressList() )
		{
			if(cameraCtrl_3D.GetCurrentLevel() != FrontendMapCameraController.Level.Endless)
            {
					NGUITools.SetActive( friendProgressTowerInfo.gameObject, bEnable );
            }
			
			if(bEnable)
			{
				SingletonBehaviour<FriendTrackerProxy>.Instance.StartBackgroundLoading();
			}
			else
			{
				SingletonBehaviour<FriendTrackerProxy>.Instance.StopBackgroundLoading();
			}
		}
		
		scrollUpButton.SetVisibility();
		scrollDownButton.SetVisibility();
	}
	public void SetCameraAtDirectFloor( int floorNum, float floorHeight )
	{
		SetCameraHeight( floorNum * floorHeight );
	}

	void SetCameraHeight( float height )
	{
		Vector3 newPos = transform.position;
		float camCompensation = 0f;
		// With startMoveHeight 10, stopMoveHeight 30 and initialY 5, a height of 20 puts the
		// camera at y 15. A height of 40 is held at y 25.
		if (height < startMoveHeight)
		{
			camCompensation = 0f;
		}
		else if (height > stopMoveHeight)
		{
			camCompensation = stopMoveHeight - startMoveHeight;
		}
		else 
		{
			camCompensation = height - startMoveHeight;
		}
		newPos.y = initialY + camCompensation;
		transform.position = newPos;
	}
}
