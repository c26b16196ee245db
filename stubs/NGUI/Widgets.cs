// Part of a plain stand-in for NGUI (Tasharen's UI library, 2.x as the game uses it), written for this build:
// the widgets (UIWidget, UILabel, UISprite, UITexture), UIAtlas, UIPanel and UIRoot as state holders. No drawing.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Base of the drawn UI elements: colour, alpha, depth, pivot. As in NGUI 2.x, a widget's size is its
/// transform's local scale (width and height read and write it).</summary>
public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mDepth = 0;
	protected bool mChanged = true;
	UIPanel mPanel;

	public Color color { get { return mColor; } set { if (mColor != value) { mColor = value; mChanged = true; } } }
	public float alpha { get { return mColor.a; } set { Color c = mColor; c.a = value; color = c; } }
	/// <summary>The alpha with the panel's alpha applied.</summary>
	public float finalAlpha { get { UIPanel p = panel; return p != null ? mColor.a * p.alpha : mColor.a; } }
	public Pivot pivot { get { return mPivot; } set { if (mPivot != value) { mPivot = value; mChanged = true; } } }
	public int depth { get { return mDepth; } set { if (mDepth != value) { mDepth = value; mChanged = true; } } }
	public int width { get { return Mathf.RoundToInt(transform.localScale.x); } set { Vector3 s = transform.localScale; s.x = value; transform.localScale = s; mChanged = true; } }
	public int height { get { return Mathf.RoundToInt(transform.localScale.y); } set { Vector3 s = transform.localScale; s.y = value; transform.localScale = s; mChanged = true; } }
	public Transform cachedTransform { get { return transform; } }
	public UIPanel panel { get { if (mPanel == null) mPanel = NGUITools.FindInParents<UIPanel>(gameObject); return mPanel; } set { mPanel = value; } }
	public virtual Material material { get; set; }
	public virtual Texture mainTexture { get { return material != null ? material.mainTexture : null; } set { } }
	/// <summary>Set when a property changed since the widget was last "drawn" (never cleared here: nothing draws).</summary>
	public bool hasChanged { get { return mChanged; } set { mChanged = value; } }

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
	public enum Type { Simple, Sliced, Tiled, Filled }
	public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }

	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";
	[SerializeField] Type mType = Type.Simple;
	[SerializeField] FillDirection mFillDirection = FillDirection.Radial360;
	[SerializeField] float mFillAmount = 1f;
	[SerializeField] bool mInvert = false;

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
	/// <summary>Whether the atlas has the named sprite.</summary>
	public bool isValid { get { return mAtlas != null && mAtlas.GetSprite(mSpriteName) != null; } }
	public Type type { get { return mType; } set { if (mType != value) { mType = value; mChanged = true; } } }
	public FillDirection fillDirection { get { return mFillDirection; } set { if (mFillDirection != value) { mFillDirection = value; mChanged = true; } } }
	public float fillAmount { get { return mFillAmount; } set { float v = Mathf.Clamp01(value); if (mFillAmount != v) { mFillAmount = v; mChanged = true; } } }
	public bool invert { get { return mInvert; } set { if (mInvert != value) { mInvert = value; mChanged = true; } } }
	public override Material material { get { return mAtlas != null ? mAtlas.spriteMaterial : null; } set { } }
}

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;
	[SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);
	Material mMat;

	public override Texture mainTexture { get { return mTexture; } set { if (mTexture != value) { mTexture = value; mChanged = true; } } }
	public override Material material { get { return mMat; } set { mMat = value; mChanged = true; } }
	public Rect uvRect { get { return mRect; } set { if (mRect != value) { mRect = value; mChanged = true; } } }
}

/// <summary>A sprite sheet: the names of its sprites (and their rectangles).</summary>
public class UIAtlas : MonoBehaviour
{
	[Serializable]
	public class Sprite
	{
		public string name = "Unity Bug";
		public Rect outer = new Rect(0f, 0f, 1f, 1f);
		public Rect inner = new Rect(0f, 0f, 1f, 1f);
	}

	[SerializeField] Material material;
	[SerializeField] List<Sprite> sprites = new List<Sprite>();

	public Material spriteMaterial { get { return material; } set { material = value; } }
	public List<Sprite> spriteList { get { return sprites; } set { sprites = value ?? new List<Sprite>(); } }
	public Sprite GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (Sprite s in sprites) if (s != null && s.name == name) return s;
		return null;
	}
	public List<string> GetListOfSprites()
	{
		List<string> list = new List<string>();
		foreach (Sprite s in sprites) if (s != null && !string.IsNullOrEmpty(s.name)) list.Add(s.name);
		list.Sort(StringComparer.Ordinal);
		return list;
	}
}

public class UIDrawCall
{
	public enum Clipping { None, HardClip, AlphaClip, SoftClip }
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
	public void Refresh() { foreach (UIWidget w in GetComponentsInChildren<UIWidget>()) w.MarkAsChanged(); }
}

/// <summary>The root of a UI hierarchy; Broadcast sends a message through every root's hierarchy.</summary>
public class UIRoot : MonoBehaviour
{
	static readonly List<UIRoot> mRoots = new List<UIRoot>();
	public int manualHeight = 720;

	protected virtual void Awake() { mRoots.Add(this); }
	protected virtual void OnDestroy() { mRoots.Remove(this); }

	public static void Broadcast(string funcName)
	{
		foreach (UIRoot root in mRoots.ToArray()) if (root != null) root.BroadcastMessage(funcName, SendMessageOptions.DontRequireReceiver);
	}
	public static void Broadcast(string funcName, object param)
	{
		if (param == null) { Debug.LogError("SendMessage is bugged when you try to pass 'null' in the parameter field. It behaves as if no parameter was specified."); return; }
		foreach (UIRoot root in mRoots.ToArray()) if (root != null) root.BroadcastMessage(funcName, param, SendMessageOptions.DontRequireReceiver);
	}
}
