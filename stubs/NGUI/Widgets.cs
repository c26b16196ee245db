// Part of a plain stand-in for NGUI (Tasharen's UI library, 2.x as the game uses it), written for this build:
// the widgets (UIWidget, UILabel, UISprite, UITexture), UIAtlas, UIPanel and UIRoot as state holders. No drawing.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Base of the drawn UI elements: colour, alpha, pivot.</summary>
public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	protected bool mChanged = true;

	public Color color { get { return mColor; } set { if (mColor != value) { mColor = value; mChanged = true; } } }
	public float alpha { get { return mColor.a; } set { Color c = mColor; c.a = value; color = c; } }
	public Pivot pivot { get { return mPivot; } set { if (mPivot != value) { mPivot = value; mChanged = true; } } }

	public virtual void MarkAsChanged() { mChanged = true; }
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	/// <summary>As NGUI 2.x: null is stored as "".</summary>
	public string text
	{
		get { return mText; }
		set
		{
			if (string.IsNullOrEmpty(value)) { mText = ""; mChanged = true; }
			else if (mText != value) { mText = value; mChanged = true; }
		}
	}
}

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";
	[SerializeField] float mFillAmount = 1f;

	/// <summary>As NGUI: setting an atlas while no sprite is named picks the atlas's first sprite.</summary>
	public UIAtlas atlas
	{
		get { return mAtlas; }
		set
		{
			if (mAtlas == value) return;
			mAtlas = value;
			if (string.IsNullOrEmpty(mSpriteName) && mAtlas != null && mAtlas.spriteList.Count > 0) mSpriteName = mAtlas.spriteList[0].name;
			mChanged = true;
		}
	}
	public string spriteName
	{
		get { return mSpriteName; }
		set
		{
			if (string.IsNullOrEmpty(value)) { if (string.IsNullOrEmpty(mSpriteName)) return; mSpriteName = ""; mChanged = true; }
			else if (mSpriteName != value) { mSpriteName = value; mChanged = true; }
		}
	}
	public float fillAmount { get { return mFillAmount; } set { float v = Mathf.Clamp01(value); if (mFillAmount != v) { mFillAmount = v; mChanged = true; } } }
}

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;

	public Texture mainTexture { get { return mTexture; } set { if (mTexture != value) { mTexture = value; mChanged = true; } } }
}

/// <summary>A sprite sheet: the names of its sprites.</summary>
public class UIAtlas : MonoBehaviour
{
	[Serializable]
	public class Sprite
	{
		public string name = "Unity Bug";
	}

	[SerializeField] List<Sprite> sprites = new List<Sprite>();

	public List<Sprite> spriteList { get { return sprites; } set { sprites = value ?? new List<Sprite>(); } }
}

public class UIDrawCall
{
	public enum Clipping { None, SoftClip }
}

/// <summary>Holds the widgets under it: an alpha that applies to them all and the clip range (x, y the centre,
/// z, w the size) that the draggable panels move.</summary>
public class UIPanel : MonoBehaviour
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = Vector4.zero;
	[SerializeField] Vector2 mClipSoftness = new Vector2(40f, 40f);

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }
	public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }
	public Vector2 clipSoftness { get { return mClipSoftness; } set { mClipSoftness = value; } }
	public Transform cachedTransform { get { return transform; } }
}

/// <summary>The root of a UI hierarchy; Broadcast sends a message through every root's hierarchy.</summary>
public class UIRoot : MonoBehaviour
{
	static readonly List<UIRoot> mRoots = new List<UIRoot>();

	protected virtual void Awake() { mRoots.Add(this); }
	protected virtual void OnDestroy() { mRoots.Remove(this); }

	public static void Broadcast(string funcName, object param)
	{
		if (param == null) { Debug.LogError("SendMessage is bugged when you try to pass 'null' in the parameter field. It behaves as if no parameter was specified."); return; }
		foreach (UIRoot root in mRoots.ToArray()) if (root != null) root.BroadcastMessage(funcName, param, SendMessageOptions.DontRequireReceiver);
	}
}
