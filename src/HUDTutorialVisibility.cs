/*
 * Drives the HUD's tutorial overlays in response to events raised by the TutorialManager
 * singleton. Start hides everything, subscribes one handler per tutorial event and records the
 * finger pointer's resting position, and OnDestroy removes each subscription. Handlers switch on a
 * dimming board, labels, localized text or PlayMaker FSM events. Several handlers also spawn a tap
 * effect whose single shared reference, tapFx, lets OnTutorialArrowDisable, DistoryTapFx and
 * OnDestroy remove it. Swipe hints turn an arrow code into a label index and animate the finger
 * from its resting position in the matching direction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HUDTutorialVisibility : MonoBehaviour
{
	/// <summary>
	/// Ordinals match the cases in ShowUnityFinger: 0 is a rightward swipe, 1 down, 2 up, 3
	/// up-right, 4 down-right, 5 left, 6 up-left and 7 down-left.
	/// </summary>
	public enum Direction
	{
		Right,
		Down,
		Up,
		UpRight,
		DownRight,
		Left,
		UpLeft,
		DownLeft
	}

	/// <summary>
	/// Indexed in parallel with tutorialText by the index computed in OnTutorialArrowEnable, so
	/// both lists need an entry at every index used there.
	/// </summary>
	public List<GameObject> tutorialLabels;

	public List<GameObject> tutorialText;

	public GameObject gunLabel;

	public GameObject pickupLabel;

	public List<GameObject> tapText;

	public GameObject tapFxPrefab;

	public GameObject slowTapFxPrefab;

	/// <summary>
	/// The most recently spawned tap effect; each spawning handler overwrites it, and the cleanup
	/// paths destroy whatever it currently refers to.
	/// </summary>
	private GameObject tapFx;

	public AudioClip TutorialAudio;

	public GameObject unityblackBoad;

	public GameObject unityshowTap;

	public GameObject unityfingerObject;

	public GameObject unityAddText;

	public PlayMakerFSM Tower2unityAddTutorial;

	public PlayMakerFSM AddDamagePanel;

	/// <summary>
	/// Captured in Start; every finger animation is computed from this position rather than from
	/// wherever the finger last stopped.
	/// </summary>
	private Vector3 FingerStartPosition;

	private void Start()
	{
		OnTutorialArrowDisable();
		SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe += OnTutorialArrowEnable;
		SingletonBehaviour<TutorialManager>.Instance.OnTutorialFinish += OnTutorialArrowDisable;
		SingletonBehaviour<TutorialManager>.Instance.OnTutorialHide += OnTutorialArrowDisable;
		SingletonBehaviour<TutorialManager>.Instance.OnTutorialTap += OnTutorialTapEnable;
		SingletonBehaviour<TutorialManager>.Instance.OnTutorialBarricade += OnBarricadeTapEnable;
		SingletonBehaviour<TutorialManager>.Instance.OnTutorialGun += OnWeaponModeEnable;
		SingletonBehaviour<TutorialManager>.Instance.OnTutorialPickup += OnWeaponPickupEnable;
		SingletonBehaviour<TutorialManager>.Instance.UnitySlowWeaponTime += OnUnitySlowWeaponTimes;
		SingletonBehaviour<TutorialManager>.Instance.unityShowT2F1Text += OnUnityShowT2f1Message;
		SingletonBehaviour<TutorialManager>.Instance.UnityMidKickTextMethod += OnMidKickTextShow;
		SingletonBehaviour<TutorialManager>.Instance.HideUnityMidKickTextMethod += HideMidKickTextShow;
		SingletonBehaviour<TutorialManager>.Instance.unityAddGunTutorial += OnWeaponModeEnableUnityADD;
		SingletonBehaviour<TutorialManager>.Instance.addDamageTutorialmethod += OnAddDamageTutorial;
		SingletonBehaviour<TutorialManager>.Instance.FinishDamageTutorial += OnTutorialAddDamageTutorialFinish;
		FingerStartPosition = unityfingerObject.transform.localPosition;
	}

	private void OnUnityShowT2f1Message()
	{
		unityblackBoad.SetActive(true);
		Tower2unityAddTutorial.gameObject.SetActive(true);
		Tower2unityAddTutorial.Fsm.SendEventToFsmOnGameObject(Tower2unityAddTutorial.gameObject, string.Empty, "ShowTextTower2floor1");
	}

	private void OnMidKickTextShow()
	{
		Tower2unityAddTutorial.gameObject.SetActive(true);
		unityblackBoad.SetActive(true);
		// The key is set before the event is sent, so whatever the FSM displays through this
		// UILocalize already carries the mid-kick key.
		Tower2unityAddTutorial.GetComponent<UILocalize>().key = "MidKikcTextShow";
		Tower2unityAddTutorial.Fsm.SendEventToFsmOnGameObject(Tower2unityAddTutorial.gameObject, string.Empty, "unityMIdKickTextshow");
	}

	private void HideMidKickTextShow()
	{
		Tower2unityAddTutorial.gameObject.SetActive(false);
		unityblackBoad.SetActive(false);
	}

	private void OnUnitySlowWeaponTimes()
	{
		unityblackBoad.SetActive(true);
		Tower2unityAddTutorial.gameObject.SetActive(true);
		Tower2unityAddTutorial.Fsm.SendEventToFsmOnGameObject(Tower2unityAddTutorial.gameObject, string.Empty, "unityAddSlowWeaponTime");
		tapFx = UnityEngine.Object.Instantiate(tapFxPrefab) as GameObject;
		// GameObject.Find only returns active objects, so Button_weaponTimes must be active here
		// or the transform lookup throws.
		tapFx.transform.parent = GameObject.Find("Button_weaponTimes").transform;
		tapFx.transform.localPosition = new Vector3(0f, 0f, 0f);
		tapFx.layer = 9;
		NGUITools.PlaySound(TutorialAudio);
	}

	/// <summary>
	/// Marks the damage tutorial as completed on the persistent player data, dims the screen and
	/// defers the tap effect by one frame.
	/// </summary>
	private void OnTutorialAddDamageTutorial()
	{
		CustomisationPlayer.GetPersistentInstance().ifcompleteTutorialAddDamage = true;
		unityblackBoad.SetActive(true);
		StartCoroutine(waitOneFrame());
	}

	private IEnumerator waitOneFrame()
	{
		// Waiting for the end of the frame lets this frame's activations land before
		// GameObject.Find, which sees only active objects, looks up Button_strong.
		yield return new WaitForEndOfFrame();
		tapFx = UnityEngine.Object.Instantiate(tapFxPrefab) as GameObject;
		tapFx.transform.parent = GameObject.Find("Button_strong").transform;
		tapFx.transform.localPosition = new Vector3(0f, 0f, 0f);
		tapFx.layer = 9;
		NGUITools.PlaySound(TutorialAudio);
	}

	/// <summary>
	/// tapFx keeps its reference after Destroy, but Unity's overloaded null check reports destroyed
	/// objects as null, so later calls skip it.
	/// </summary>
	public void DistoryTapFx()
	{
		if (tapFx != null)
		{
			UnityEngine.Object.Destroy(tapFx);
		}
	}

	/// <summary>
	/// Turns a swipe code into an index into both lists, setting a localization key for the special
	/// codes. Code 2 keeps index 2 with key SwipeUp, codes 8 to 14 are remapped, and any other code
	/// is used unchanged. For example, 12 becomes index 3 with key UnityBarrelTutorial, and the
	/// finger then slides up-right.
	/// </summary>
	public void OnTutorialArrowEnable(int whichArrow)
	{
		if (whichArrow == 2)
		{
			tutorialText[whichArrow].GetComponent<UILocalize>().key = "SwipeUp";
		}
		else if (whichArrow == 8)
		{
			whichArrow = 1;
			tutorialText[whichArrow].GetComponent<UILocalize>().key = "SwipeDownADD";
		}
		else if (whichArrow == 9)
		{
			whichArrow = 4;
			tutorialText[4].GetComponent<UILocalize>().key = "lowkickTutorial01";
		}
		else if (whichArrow == 10)
		{
			whichArrow = 1;
			tutorialText[1].GetComponent<UILocalize>().key = "throwKnifeUpAvoid";
		}
		else if (whichArrow == 11)
		{
			whichArrow = 2;
			tutorialText[whichArrow].GetComponent<UILocalize>().key = "throwKnifeUpAvoid";
		}
		else if (whichArrow == 12)
		{
			whichArrow = 3;
			tutorialText[whichArrow].GetComponent<UILocalize>().key = "UnityBarrelTutorial";
		}
		else if (whichArrow == 13)
		{
			whichArrow = 0;
			tutorialText[whichArrow].GetComponent<UILocalize>().key = "Right_Baller";
		}
		else if (whichArrow == 14)
		{
			whichArrow = 5;
			tutorialText[whichArrow].GetComponent<UILocalize>().key = "Right_Baller";
		}
		// The text is shown at full opacity with its fade tween stopped, so a fade left running
		// earlier cannot hide it.
		NGUITools.SetActive(tutorialLabels[whichArrow], true);
		NGUITools.SetActive(tutorialText[whichArrow], true);
		tutorialText[whichArrow].GetComponent<TweenAlpha>().enabled = false;
		tutorialText[whichArrow].GetComponent<TweenAlpha>().alpha = 1f;
		unityblackBoad.SetActive(true);
		ShowUnityFinger(whichArrow);
	}

	/// <summary>
	/// Resets the finger, then sets its TweenPosition endpoints. Straight moves span 300 units.
	/// Diagonals move the square root of 45000, about 212.1, on each axis, which also gives a
	/// 300-unit path because 45000 plus 45000 is 90000, and they lower z by 10. Unknown indices
	/// make from equal to, so the finger stays still.
	/// </summary>
	private void ShowUnityFinger(int objNumber)
	{
		unityfingerObject.transform.localPosition = FingerStartPosition;
		Vector3 from = unityfingerObject.transform.localPosition;
		Vector3 to;
		switch (objNumber)
		{
		case 0:
			from += new Vector3(0f, -40f, 0f);
			to = from + Vector3.right * 300f;
			break;
		case 1:
			from += new Vector3(-30f, 0f, 0f);
			to = from - Vector3.up * 300f;
			break;
		case 2:
			to = from + Vector3.up * 300f;
			break;
		case 3:
			to = from + new Vector3(Mathf.Sqrt(45000f), Mathf.Sqrt(45000f), -10f);
			break;
		case 4:
			to = from + new Vector3(Mathf.Sqrt(45000f), 0f - Mathf.Sqrt(45000f), -10f);
			break;
		case 5:
			to = from - Vector3.right * 300f;
			break;
		case 6:
			to = from + new Vector3(0f - Mathf.Sqrt(45000f), Mathf.Sqrt(45000f), -10f);
			break;
		case 7:
			to = from + new Vector3(0f - Mathf.Sqrt(45000f), 0f - Mathf.Sqrt(45000f), -10f);
			break;
		default:
			to = FingerStartPosition;
			break;
		}
		unityfingerObject.GetComponent<TweenPosition>().from = from;
		unityfingerObject.GetComponent<TweenPosition>().to = to;
		// Registering the finger with the manager lets OnTutorialArrowDisable deactivate it and
		// clear the reference.
		SingletonBehaviour<TutorialManager>.Instance.MidGameObjectUnityPannel = unityfingerObject;
	}

	private void OnTutorialAddDamageTutorialFinish()
	{
		Debug.Log("canel  add damage tutorial ");
	}

	/// <summary>
	/// Active texts that have a TweenAlpha are not switched off directly. One already faded to zero
	/// alpha is deactivated, and any other is reset to full alpha and its tween replayed. Texts
	/// that lack the tween or are inactive are deactivated, and tap prompts follow the same rule.
	/// </summary>
	public void OnTutorialArrowDisable()
	{
		foreach (GameObject tutorialLabel in tutorialLabels)
		{
			NGUITools.SetActive(tutorialLabel, false);
		}
		foreach (GameObject text in tutorialText)
		{
			if (text.GetComponent<TweenAlpha>() != null && text.gameObject.activeSelf)
			{
				if (text.GetComponent<TweenAlpha>().alpha == 0f)
				{
					NGUITools.SetActive(text, false);
					continue;
				}
				text.GetComponent<TweenAlpha>().alpha = 1f;
				text.GetComponent<TweenAlpha>().Play();
			}
			else
			{
				NGUITools.SetActive(text, false);
			}
		}
		foreach (GameObject tap in tapText)
		{
			if (tap.GetComponent<TweenAlpha>() != null && tap.gameObject.activeSelf)
			{
				if (tap.GetComponent<TweenAlpha>().alpha == 0f)
				{
					NGUITools.SetActive(tap, false);
					continue;
				}
				tap.GetComponent<TweenAlpha>().alpha = 1f;
				tap.GetComponent<TweenAlpha>().Play();
			}
			else
			{
				NGUITools.SetActive(tap, false);
			}
			unityshowTap.SetActive(false);
		}
		if (SingletonBehaviour<TutorialManager>.Instance.MidGameObjectUnityPannel != null)
		{
			SingletonBehaviour<TutorialManager>.Instance.MidGameObjectUnityPannel.SetActive(false);
			SingletonBehaviour<TutorialManager>.Instance.MidGameObjectUnityPannel = null;
		}
		unityblackBoad.SetActive(false);
		unityfingerObject.SetActive(false);
		NGUITools.SetActive(gunLabel, false);
		NGUITools.SetActive(pickupLabel, false);
		if (tapFx != null)
		{
			UnityEngine.Object.Destroy(tapFx);
		}
	}

	/// <summary>
	/// Indices at or beyond the list size are ignored.
	/// </summary>
	public void OnTutorialTapEnable(int which)
	{
		if (which >= tapText.Count)
		{
			return;
		}
		NGUITools.SetActive(tapText[which], true);
		if (tapText[which].GetComponent<TweenAlpha>() != null)
		{
			tapText[which].GetComponent<TweenAlpha>().enabled = false;
			tapText[which].GetComponent<TweenAlpha>().alpha = 1f;
		}
		unityblackBoad.SetActive(true);
	}

	/// <summary>
	/// An empty tapText list makes this a no-op; otherwise the effect is parented beside the first
	/// prompt and raised 0.3 world units above it.
	/// </summary>
	public void OnBarricadeTapEnable()
	{
		if (tapText.Count == 0)
		{
			return;
		}
		Debug.Log("Barricade enable");
		NGUITools.SetActive(tapText[0], true);
		tapFx = UnityEngine.Object.Instantiate(tapFxPrefab) as GameObject;
		tapFx.transform.parent = tapText[0].transform.parent;
		tapFx.transform.position = tapText[0].transform.position;
		tapFx.transform.Translate(0f, 0.3f, 0f, Space.World);
		tapFx.layer = 9;
		NGUITools.PlaySound(TutorialAudio);
	}

	public void OnWeaponModeEnable()
	{
		unityblackBoad.SetActive(true);
		Tower2unityAddTutorial.gameObject.SetActive(true);
		Tower2unityAddTutorial.Fsm.SendEventToFsmOnGameObject(Tower2unityAddTutorial.gameObject, string.Empty, "beforeWeaponShout");
	}

	public void OnAddDamageTutorial()
	{
		AddDamagePanel.gameObject.SetActive(true);
		AddDamagePanel.Fsm.Event("tutorialAddDamage");
	}

	/// <summary>
	/// The world position copied from the gun label is replaced by the next assignment, so the
	/// effect ends up at 133.7, 315 in the gun label's parent space.
	/// </summary>
	public void OnWeaponModeEnableUnityADD()
	{
		NGUITools.SetActive(gunLabel, true);
		tapFx = UnityEngine.Object.Instantiate(slowTapFxPrefab) as GameObject;
		tapFx.transform.parent = gunLabel.transform.parent;
		tapFx.transform.position = gunLabel.transform.position;
		tapFx.transform.localPosition = new Vector3(133.7f, 315f, 0f);
		tapFx.layer = 9;
		NGUITools.PlaySound(TutorialAudio);
	}

	public void OnWeaponPickupEnable()
	{
		NGUITools.SetActive(pickupLabel, true);
		tapFx = UnityEngine.Object.Instantiate(slowTapFxPrefab) as GameObject;
		tapFx.transform.parent = pickupLabel.transform.parent;
		tapFx.transform.position = pickupLabel.transform.position;
		tapFx.transform.Translate(0f, -0.1f, 0f, Space.World);
		tapFx.layer = 9;
		NGUITools.PlaySound(TutorialAudio);
	}

	/// <summary>
	/// Skips unsubscribing when the manager is already gone; otherwise it removes every
	/// subscription made in Start.
	/// </summary>
	private void OnDestroy()
	{
		if (SingletonBehaviour<TutorialManager>.Instance == null)
		{
			return;
		}
		SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe -= OnTutorialArrowEnable;
		SingletonBehaviour<TutorialManager>.Instance.OnTutorialFinish -= OnTutorialArrowDisable;
		SingletonBehaviour<TutorialManager>.Instance.OnTutorialHide -= OnTutorialArrowDisable;
		SingletonBehaviour<TutorialManager>.Instance.OnTutorialTap -= OnTutorialTapEnable;
		SingletonBehaviour<TutorialManager>.Instance.OnTutorialBarricade -= OnBarricadeTapEnable;
		SingletonBehaviour<TutorialManager>.Instance.OnTutorialGun -= OnWeaponModeEnable;
		SingletonBehaviour<TutorialManager>.Instance.OnTutorialPickup -= OnWeaponPickupEnable;
		SingletonBehaviour<TutorialManager>.Instance.unityAddGunTutorial -= OnWeaponModeEnableUnityADD;
		SingletonBehaviour<TutorialManager>.Instance.UnitySlowWeaponTime -= OnUnitySlowWeaponTimes;
		SingletonBehaviour<TutorialManager>.Instance.unityShowT2F1Text -= OnUnityShowT2f1Message;
		SingletonBehaviour<TutorialManager>.Instance.UnityMidKickTextMethod -= OnMidKickTextShow;
		SingletonBehaviour<TutorialManager>.Instance.HideUnityMidKickTextMethod -= HideMidKickTextShow;
		SingletonBehaviour<TutorialManager>.Instance.addDamageTutorialmethod -= OnAddDamageTutorial;
		SingletonBehaviour<TutorialManager>.Instance.FinishDamageTutorial -= OnTutorialAddDamageTutorialFinish;
		if (tapFx != null)
		{
			UnityEngine.Object.Destroy(tapFx);
		}
	}

	/// <summary>
	/// Shows the black board, waits three seconds, then swaps hiddenObject for shownObject, plays
	/// the clip and hides the board.
	/// </summary>
	public void unityAddTextShow(GameObject hiddenObject, GameObject shownObject, AudioClip clip)
	{
		unityblackBoad.SetActive(true);
		StartCoroutine(IenutorShow(hiddenObject, shownObject, clip));
	}

	/// <summary>
	/// If this GameObject is deactivated or destroyed during the three-second wait, Unity stops the
	/// coroutine and the later steps never run, leaving the board shown.
	/// </summary>
	private IEnumerator IenutorShow(GameObject hiddenObject, GameObject shownObject, AudioClip clip)
	{
		yield return new WaitForSeconds(3f);
		hiddenObject.SetActive(false);
		shownObject.SetActive(true);
		NGUITools.PlaySound(clip);
		unityblackBoad.SetActive(false);
	}
}
