/*
 * Shows recognised combos in a fixed set of notifier slots, filled round robin. PushDisplayCombo
 * writes a combo's name and reward into the next slot, plays a sound and queues a timed
 * DisplayCombo. Update ticks every queued timeout; when the oldest expires, it starts
 * CleanupNotifier and rotates comboNotifierIndices so that the slots ease to new heights along
 * scoreFlyingCurve. CleanupNotifier plays one slot's position and alpha tweens at a time, and
 * ResetTweeners clears that slot afterwards. Each frame, EnsureInvisible applies every slot's
 * wanted label visibility and hides all labels in cinematic mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HUDComboNotifier : MonoBehaviour {

	float finalDelay;

	public float fadeDelay = 1;

	List<DisplayCombo> displayCombos = new List<DisplayCombo>();
	public float DisplayComboTimeout = 10f; // Don't display any notifiers for longer than this

	public List<GameObject> comboNotifiers = new List<GameObject>(); // A list of all the notifiers that need displaying

	List<Notifier> notifiers = new List<Notifier>();

	/// <summary>
	/// We wish to animate our displays on the bottom line so the player's eye can short-circuit to just the 
	/// otherwise hidden text. So we need some way of swapping them around continuously.
	/// </summary>
	List<int> comboNotifierIndices = new List<int>();
	/// <summary>
	/// Local positions captured in Start; the rotation blends between these, not the live
	/// positions.
	/// </summary>
	List<Vector3> originalComboNotifierTransforms = new List<Vector3>();

	bool animating;
	int whichFlyingNotifier = 0;

	public AnimationCurve scoreFlyingCurve;
	float showStarted;

	public List<AudioClip> comboAudio = new List<AudioClip>();

	int pointValue;

	int nextNotifier; // Which notifier we wish to use next

	TweenPosition topPosition;
	TweenAlpha topAlpha;

	CustomisationPlayer player;
	bool isEndless;


	// Use this for initialization
	void Start () {

		player = CustomisationPlayer.GetPersistentInstance();

		for(int i = 0; i < comboNotifiers.Count; ++i)
		{
			comboNotifierIndices.Add(i);

			originalComboNotifierTransforms.Add(comboNotifiers[i].transform.localPosition);

			notifiers.Add(new Notifier());
			notifiers[i].notifier = comboNotifiers[i];

			Transform pointsTransform = notifiers[i].notifier.transform.FindChild("Label_REWARD_AMOUNT");
			Transform nameTransform = notifiers[i].notifier.transform.FindChild("Label_COMBO_NAME");
			notifiers[i].nameTransform = nameTransform;
			notifiers[i].pointsTransform = pointsTransform;
		}
		
		SingletonBehaviour<InputRecognitionManager>.Instance.RegisterComboNotifier(this);

		isEndless = SingletonBehaviour<LevelManager>.Instance.CurrentLevelType == LevelType.Endless;
	}
	
	// Update is called once per frame
	void Update () {

		// Real time is used, so the slide still runs while the timescale is zero.
		float currentTime = Time.realtimeSinceStartup;

		if(currentTime - showStarted <= fadeDelay)
		{
			for(int i = 0; i < comboNotifiers.Count; ++i)
			{
				int nextIndex = comboNotifierIndices[i] + 1;
				if(nextIndex >= comboNotifiers.Count)
				{
					nextIndex = 0;
				}

				Vector3 startPos = originalComboNotifierTransforms[comboNotifierIndices[i]];
				Vector3 endPos = originalComboNotifierTransforms[nextIndex];

				// Only y is blended, and x and z come from the next index. If the current index's
				// position has y 100, the next has y 40 and the curve gives 0.5, the notifier sits
				// at y 70.
				float diff = (startPos.y - endPos.y) * scoreFlyingCurve.Evaluate(currentTime - showStarted);


				comboNotifiers[i].transform.localPosition = new Vector3(endPos.x, endPos.y + diff, endPos.z);
			}
		}

		if(displayCombos.Count > 0)
		{
			foreach(DisplayCombo combo in displayCombos)
			{
				combo.Update();
			}

			// Only the oldest combo is checked, so at most one expires per frame and later ones
			// wait behind it.
			if(displayCombos[0].Finished())
			{
				StartCoroutine(CleanupNotifier(displayCombos[0]));
				displayCombos.Remove(displayCombos[0]);

				ShiftNotifiers();
			}
		}

		EnsureInvisible();
	}

	/// <summary>
	/// Being an iterator, the body runs only when enumerated, for example by StartCoroutine.
	/// </summary>
	public IEnumerator PushDisplayCombo(Combo combo)
	{
		// nextNotifier wraps to zero after each push, so this is reached only when there are no
		// slots at all.
		if(nextNotifier >= comboNotifiers.Count)
		{
			NTExtensions.LogErrorTime("Cannot display combo - Combo Notifiers not set up correctly.");
			yield break;
		}

		GameObject notifier = comboNotifiers[nextNotifier];

		DisplayCombo newCombo = new DisplayCombo(combo, DisplayComboTimeout, notifier);

		if(!Singleton<CinematicMode>.Instance.IsActive && comboAudio.Count > 0)
		{
			// The clip is picked by how many combos are already queued and is clamped to the last
			// clip: with 3 clips and 5 queued, clip 2 plays.
			int audioIndex = displayCombos.Count;

			if(audioIndex >= comboAudio.Count)
			{
				audioIndex = comboAudio.Count - 1;
			}

			if(audioIndex >= 0 && audioIndex < comboAudio.Count)
			{
				NGUITools.PlaySound(comboAudio[audioIndex]);
			}
		}

		displayCombos.Add(newCombo);
		// SetupNotifier indexes notifiers by nextNotifier, so it must run before the increment
		// below.
		SetupNotifier(notifier, newCombo);

		nextNotifier++;
		if(nextNotifier >= comboNotifiers.Count)
		{
			nextNotifier = 0;
		}
	}
	
	void SetupNotifier(GameObject notifier, DisplayCombo combo)
	{
		UILabel label = notifiers[nextNotifier].nameTransform.gameObject.GetComponent<UILabel>();
		if(label != null)
		{
			label.text = Localization.instance.Get(combo.combo.Definition.fancyNameLocalisationKey).ToUpper(); 
			label.MarkAsChanged();

			notifiers[nextNotifier].wantsNameActive = true;
		}

		UILabel points = notifiers[nextNotifier].pointsTransform.gameObject.GetComponent<UILabel>();
		if(points != null && !isEndless)
		{
			// The reward shown is the definition's amount times the player's combo score
			// multiplier; endless levels show no reward.
			points.text = (combo.combo.Definition.rewardAmount * player.GetComboScoreMultiplier()).ToString(); 
			points.MarkAsChanged();

			notifiers[nextNotifier].wantsRewardActive = true;
		}
	}
	
	/// <summary>
	/// Waits a frame at a time while another fly-out runs, so fly-outs run one after another, since
	/// they share topPosition, topAlpha and whichFlyingNotifier.
	/// </summary>
	IEnumerator CleanupNotifier(DisplayCombo combo)
	{
		while(animating)
		{
			yield return new WaitForEndOfFrame();
		}
	
		whichFlyingNotifier = comboNotifiers.IndexOf(combo.notifier);
		
		topPosition = combo.notifier.GetComponent<TweenPosition>();
		// Added as a one-shot, so the callback drops off after firing and the next fly-out adds it
		// again.
		EventDelegate.Add(topPosition.onFinished, new EventDelegate.Callback(ResetTweeners), true);
		topPosition.enabled = true;

		topAlpha = combo.notifier.GetComponent<TweenAlpha>();
		topAlpha.enabled = true;

		notifiers[whichFlyingNotifier].wantsNameActive = true;
		if(!isEndless)
		{
			notifiers[whichFlyingNotifier].wantsRewardActive = true;
		}

		// Restarts the slot slide in Update for the next fadeDelay seconds.
		showStarted = Time.realtimeSinceStartup;
		animating = true;
	}

	void ShiftNotifiers()
	{
		for(int i = 0; i < comboNotifiers.Count; ++i)
		{
			// Each slot's index moves down by one, wrapping from 0 to the last index, so with 3
			// slots the indices 0, 1, 2 become 2, 0, 1.
			comboNotifierIndices[i]--;

			if(comboNotifierIndices[i] < 0)
			{
				comboNotifierIndices[i] = comboNotifiers.Count - 1; // Wrap around
			}
		}
	}

	/// <summary>
	/// We must ensure no notifiers are active while in cinematic mode. This is how we do it.
	/// </summary>
	void EnsureInvisible()
	{
		// What we wish to be ON
		bool wantsCombosVisible = !Singleton<CinematicMode>.Instance.IsActive;

		// Each label ends up active only when its wants flag is set and cinematic mode is off.
		foreach(Notifier notifier in notifiers)
		{
			if(wantsCombosVisible && notifier.wantsRewardActive)
				notifier.pointsTransform.gameObject.SetActive(true);
			else if(!notifier.wantsRewardActive || !wantsCombosVisible)
				notifier.pointsTransform.gameObject.SetActive(false);

			if(wantsCombosVisible && notifier.wantsNameActive)
				notifier.nameTransform.gameObject.SetActive(true);
			else if(!notifier.wantsNameActive || !wantsCombosVisible)
				notifier.nameTransform.gameObject.SetActive(false);

			// In cinematic mode, a running fly-out jumps to its end and is cleared at once; after
			// that, animating is false, so this runs at most once per frame.
			if(topPosition != null && topAlpha != null && !wantsCombosVisible && animating)
			{
				topPosition.SkipToEnd();
				topAlpha.SkipToEnd();
				ResetTweeners();
			}
		}
	}

	void ResetTweeners(UITweener tween)
	{
		ResetTweeners();
	}

	void ResetTweeners()
	{
		topPosition.Reset();
		topPosition.enabled = false;

		topAlpha.Reset();
		topAlpha.enabled = false;

		// Hides the flown slot's labels until SetupNotifier fills it again.
		notifiers[whichFlyingNotifier].wantsNameActive = false;
		notifiers[whichFlyingNotifier].wantsRewardActive = false;

		animating = false;
	}
	
	void OnDestroy()
	{
		if(SingletonBehaviour<InputRecognitionManager>.Instance != null)
		{
			SingletonBehaviour<InputRecognitionManager>.Instance.UnregisterComboNotifier(this);
		}
	}

	#region Helper classes

	/// <summary>
	/// Countdown for one queued combo: Update subtracts scaled Time.deltaTime, so it stops while
	/// the timescale is zero. With the 10 s default at 60 fps, Finished turns true after about 600
	/// frames.
	/// </summary>
	public class DisplayCombo
	{
		public Combo combo;
		float timeout;
		public GameObject notifier;

		public DisplayCombo(Combo _combo, float _timeout, GameObject _notifier)
		{
			combo = _combo;
			timeout = _timeout;
			notifier = _notifier;
		}

		public void Reset(float time)
		{
			timeout = time;
		}

		public void Update()
		{
			timeout -= Time.deltaTime;
		}

		public bool Finished()
		{
			return timeout <= 0;
		}
	}

	/// <summary>
	/// Label handles for one slot, plus the visibility each label wants; EnsureInvisible turns
	/// these flags into SetActive calls.
	/// </summary>
	public class Notifier
	{
		public GameObject notifier;
		public Transform nameTransform;
		public Transform pointsTransform;

		public bool wantsRewardActive;
		public bool wantsNameActive;
	}
	#endregion
}
