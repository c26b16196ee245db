// Part of a plain stand-in for NGUI (Tasharen's UI library, 2.x as the game uses it), written for this build:
// UICamera (fallThrough; the host or a test sends NGUI's messages with SendMessage), UIButton,
// UIButtonScale, UIButtonSound, UIPlaySound, UICheckbox and UISpriteAnimation.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>NGUI's event camera. Input isn't ray-cast here: the host or a test delivers OnClick/OnPress/OnHover
/// with SendMessage; fallThrough is where NGUI sends events that hit nothing.</summary>
public class UICamera : MonoBehaviour
{
	public static GameObject fallThrough;
}

/// <summary>NGUI 2.x's button (with UIButtonColor's part): enabled while its collider is, showing the
/// disabled colour on its target widget otherwise.</summary>
public class UIButton : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;
	public float duration = 0.2f;

	protected Color mColor;
	protected bool mStarted = false;

	void Init()
	{
		mStarted = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		UIWidget widget = tweenTarget.GetComponent<UIWidget>();
		mColor = widget != null ? widget.color : Color.white;
	}

	/// <summary>The target's colour when the button started.</summary>
	public Color defaultColor
	{
		get { if (!mStarted) Init(); return mColor; }
		set { if (!mStarted) Init(); mColor = value; }
	}

	public bool isEnabled
	{
		get { if (!enabled) return false; Collider col = GetComponent<Collider>(); return col != null && col.enabled; }
		set
		{
			Collider col = GetComponent<Collider>();
			if (col == null) return;
			if (col.enabled != value) { col.enabled = value; UpdateColor(value, false); }
		}
	}

	void Start() { if (!mStarted) Init(); }

	void OnEnable() { if (mStarted && !isEnabled) UpdateColor(false, true); }

	void OnDisable()
	{
		if (mStarted && tweenTarget != null)
		{
			TweenColor tc = tweenTarget.GetComponent<TweenColor>();
			if (tc != null) { tc.color = mColor; tc.enabled = false; }
		}
	}

	void OnHover(bool isOver)
	{
		if (!isEnabled) return;
		if (!mStarted) Init();
		if (tweenTarget != null) TweenColor.Begin(tweenTarget, duration, isOver ? hover : mColor);
	}

	void OnPress(bool isPressed)
	{
		if (!isEnabled) return;
		if (!mStarted) Init();
		if (tweenTarget != null) TweenColor.Begin(tweenTarget, duration, isPressed ? pressed : mColor);
	}

	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		if (!tweenTarget) return;
		if (!mStarted) Init();
		Color c = shouldBeEnabled ? defaultColor : disabledColor;
		TweenColor tc = TweenColor.Begin(tweenTarget, 0.15f, c);
		if (immediate) { tc.color = c; tc.enabled = false; }
	}
}

/// <summary>Scales the target up on hover and press.</summary>
public class UIButtonScale : MonoBehaviour
{
	public Transform tweenTarget;
	public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
	public float duration = 0.2f;

	Vector3 mScale;
	bool mStarted = false;
	bool mHighlighted = false;

	void Start()
	{
		if (mStarted) return;
		mStarted = true;
		if (tweenTarget == null) tweenTarget = transform;
		mScale = tweenTarget.localScale;
	}

	void OnDisable()
	{
		if (mStarted && tweenTarget != null)
		{
			TweenScale ts = tweenTarget.GetComponent<TweenScale>();
			if (ts != null) { ts.scale = mScale; ts.enabled = false; }
		}
	}

	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		Start();
		TweenScale.Begin(tweenTarget.gameObject, duration, isPressed ? Vector3.Scale(mScale, pressed) : (mHighlighted ? Vector3.Scale(mScale, hover) : mScale)).method = UITweener.Method.EaseInOut;
	}

	void OnHover(bool isOver)
	{
		if (!enabled) return;
		Start();
		TweenScale.Begin(tweenTarget.gameObject, duration, isOver ? Vector3.Scale(mScale, hover) : mScale).method = UITweener.Method.EaseInOut;
		mHighlighted = isOver;
	}
}

/// <summary>Plays a sound on click (or hover/press, as its trigger says).</summary>
public class UIPlaySound : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease }

	public AudioClip audioClip;
	public Trigger trigger = Trigger.OnClick;
	public float volume = 1f;
	public float pitch = 1f;

	void OnHover(bool isOver)
	{
		if (enabled && ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut)))
			NGUITools.PlaySound(audioClip, volume, pitch);
	}
	void OnPress(bool isPressed)
	{
		if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)))
			NGUITools.PlaySound(audioClip, volume, pitch);
	}
	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick) NGUITools.PlaySound(audioClip, volume, pitch);
	}
}

/// <summary>The older name of UIPlaySound, same behaviour.</summary>
public class UIButtonSound : UIPlaySound { }

/// <summary>NGUI 2.x's checkbox: a click toggles it; a change fades the check sprite, calls onStateChange and
/// sends functionName(bool) to the event receiver. Radio groups share a radioButtonRoot.</summary>
public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange(bool state);

	public UISprite checkSprite;
	public bool instantTween = false;
	public bool startsChecked = true;
	public Transform radioButtonRoot;
	public bool optionCanBeNone = false;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	[NonSerialized] public OnStateChange onStateChange;

	bool mChecked = true;
	bool mStarted = false;

	public bool isChecked
	{
		get { return mChecked; }
		set { if (radioButtonRoot == null || value || optionCanBeNone || !mStarted) Set(value); }
	}

	void Awake() { if (checkSprite != null) checkSprite.alpha = startsChecked ? 1f : 0f; }

	void Start()
	{
		if (eventReceiver == null) eventReceiver = gameObject;
		mChecked = !startsChecked;
		mStarted = true;
		Set(startsChecked);
	}

	void OnClick() { if (enabled) isChecked = !isChecked; }

	void Set(bool state)
	{
		if (!mStarted)
		{
			mChecked = state;
			startsChecked = state;
			if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
			return;
		}
		if (mChecked == state) return;
		if (radioButtonRoot != null && state)
		{
			foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
				if (cb != this && cb.radioButtonRoot == radioButtonRoot) cb.Set(false);
		}
		mChecked = state;
		if (checkSprite != null)
		{
			if (instantTween) checkSprite.alpha = mChecked ? 1f : 0f;
			else TweenAlpha.Begin(checkSprite.gameObject, 0.15f, mChecked ? 1f : 0f);
		}
		if (onStateChange != null) onStateChange(mChecked);
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>Steps the UISprite on its object through the atlas's sprites that start with namePrefix (sorted),
/// at framesPerSecond; without looping it stops after the last frame (isPlaying false) until Reset.</summary>
public class UISpriteAnimation : MonoBehaviour
{
	[SerializeField] int mFPS = 30;
	[SerializeField] string mPrefix = "";
	[SerializeField] bool mLoop = true;

	UISprite mSprite;
	float mDelta = 0f;
	int mIndex = 0;
	bool mActive = true;
	readonly List<string> mSpriteNames = new List<string>();

	public bool loop { get { return mLoop; } set { mLoop = value; } }
	public bool isPlaying { get { return mActive; } }

	void Start() { RebuildSpriteList(); }

	void Update()
	{
		if (!mActive || mSpriteNames.Count <= 1 || mFPS <= 0) return;
		mDelta += Time.deltaTime;
		float rate = 1f / mFPS;
		if (rate < mDelta)
		{
			mDelta = rate > 0f ? mDelta - rate : 0f;
			if (++mIndex >= mSpriteNames.Count) { mIndex = 0; mActive = loop; }
			if (mActive) { mSprite.spriteName = mSpriteNames[mIndex]; mSprite.MakePixelPerfect(); }
		}
	}

	void RebuildSpriteList()
	{
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		mSpriteNames.Clear();
		if (mSprite == null || mSprite.atlas == null) return;
		foreach (UIAtlas.Sprite s in mSprite.atlas.spriteList)
			if (s != null && (string.IsNullOrEmpty(mPrefix) || s.name.StartsWith(mPrefix, StringComparison.Ordinal))) mSpriteNames.Add(s.name);
		mSpriteNames.Sort(StringComparer.Ordinal);
	}

	public void Reset()
	{
		mActive = true;
		mIndex = 0;
		if (mSprite != null && mSpriteNames.Count > 0) { mSprite.spriteName = mSpriteNames[mIndex]; mSprite.MakePixelPerfect(); }
	}
}
