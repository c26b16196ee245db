// Part of a plain stand-in for NGUI (Tasharen's UI library, 2.x as the game uses it), written for this build:
// UIGrid, UIDraggablePanel, UIDragPanelContents, SpringPanel and UICenterOnChild, with the game's local
// additions (UIDraggablePanel.IsSettled, SpringPanel.Begin with a callback and ForceComplete,
// UICenterOnChild.Recenter(bool)). Positions and clip ranges move as in NGUI; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Lays its children out in cells of cellWidth x cellHeight, rows (Horizontal) or columns (Vertical),
/// maxPerLine to a line (0: one line), skipping inactive children when hideInactive; sorted by name if asked.</summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow = false;
	public bool sorted = false;
	public bool hideInactive = true;

	bool mStarted = false;

	void Start() { mStarted = true; Reposition(); }

	void Update() { if (repositionNow) { repositionNow = false; Reposition(); } }

	public static int SortByName(Transform a, Transform b) { return string.Compare(a.name, b.name); }

	/// <summary>Before Start it only asks for a reposition on the next Update, as NGUI does.</summary>
	public void Reposition()
	{
		if (!mStarted) { repositionNow = true; return; }
		Transform myTrans = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (t && (!hideInactive || NGUITools.GetActive(t.gameObject))) list.Add(t);
		}
		if (sorted) list.Sort(SortByName);
		int x = 0, y = 0;
		foreach (Transform t in list)
		{
			float depth = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, depth)
				: new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
		UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		if (drag != null) drag.UpdateScrollbars(true);
	}
}

/// <summary>A panel whose contents are dragged: moving it shifts its transform and, the other way, its UIPanel's
/// clip range, so the visible window moves over the content.</summary>
[RequireComponent(typeof(UIPanel))]
public class UIDraggablePanel : MonoBehaviour
{
	public delegate void OnDragFinished();

	public Vector3 scale = new Vector3(1f, 0f, 0f);
	public float momentumAmount = 35f;
	public Vector2 relativePositionOnReset = Vector2.zero;
	[NonSerialized] public OnDragFinished onDragFinished;
	[NonSerialized] public Vector3 currentMomentum = Vector3.zero;

	UIPanel mPanel;
	bool mPressed = false;
	Bounds mBounds;
	bool mCalculatedBounds = false;

	public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }

	/// <summary>The box of the widgets under the panel, in the panel's space (a widget's box is its local
	/// scale placed by its pivot, as in NGUI 2.x).</summary>
	public Bounds bounds
	{
		get
		{
			if (!mCalculatedBounds) { mCalculatedBounds = true; mBounds = CalculateBounds(); }
			return mBounds;
		}
	}

	Bounds CalculateBounds()
	{
		Transform root = transform;
		bool any = false;
		Vector3 min = Vector3.zero, max = Vector3.zero;
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
		{
			int col = (int)w.pivot % 3, row = (int)w.pivot / 3;
			float x0 = col == 0 ? 0f : col == 1 ? -0.5f : -1f, y0 = row == 0 ? -1f : row == 1 ? -0.5f : 0f;
			foreach (Vector3 corner in new[] { new Vector3(x0, y0, 0f), new Vector3(x0 + 1f, y0 + 1f, 0f) })
			{
				Vector3 p = root.InverseTransformPoint(w.transform.TransformPoint(corner));
				if (!any) { min = max = p; any = true; }
				else { min = Vector3.Min(min, p); max = Vector3.Max(max, p); }
			}
		}
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		if (any) b.SetMinMax(min, max);
		return b;
	}

	/// <summary>The game's addition: not held, without momentum, and no spring moving it.</summary>
	public bool IsSettled()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		return !mPressed && currentMomentum.sqrMagnitude < 0.0001f && (sp == null || !sp.enabled);
	}

	public void DisableSpring()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
	}

	/// <summary>No scroll bars here: only forgets the content bounds when asked to recalculate them.</summary>
	public void UpdateScrollbars(bool recalculateBounds) { if (recalculateBounds) mCalculatedBounds = false; }

	/// <summary>Moves the window over the content to the relative position (0..1 on each axis, 0 = left/top).</summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		DisableSpring();
		Bounds b = bounds;
		if (b.min.x == b.max.x || b.min.y == b.max.y) return;
		Vector4 cr = panel.clipRange;
		float hx = cr.z * 0.5f, hy = cr.w * 0.5f;
		float left = b.min.x + hx, right = b.max.x - hx, bottom = b.min.y + hy, top = b.max.y - hy;
		if (panel.clipping == UIDrawCall.Clipping.SoftClip)
		{
			left -= panel.clipSoftness.x; right += panel.clipSoftness.x;
			bottom -= panel.clipSoftness.y; top += panel.clipSoftness.y;
		}
		float ox = Mathf.Lerp(left, right, x);
		float oy = Mathf.Lerp(top, bottom, y);
		if (!updateScrollbars)
		{
			Vector3 pos = transform.localPosition;
			if (scale.x != 0f) pos.x += cr.x - ox;
			if (scale.y != 0f) pos.y += cr.y - oy;
			transform.localPosition = pos;
		}
		cr.x = ox; cr.y = oy;
		panel.clipRange = cr;
		if (updateScrollbars) UpdateScrollbars(false);
	}

	/// <summary>Back to relativePositionOnReset, with the bounds measured again.</summary>
	public void ResetPosition()
	{
		mCalculatedBounds = false;
		SetDragAmount(relativePositionOnReset.x, relativePositionOnReset.y, false);
		SetDragAmount(relativePositionOnReset.x, relativePositionOnReset.y, true);
	}

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		Vector4 cr = panel.clipRange;
		cr.x -= relative.x; cr.y -= relative.y;
		panel.clipRange = cr;
		UpdateScrollbars(false);
	}

	/// <summary>A press on the contents starts a drag; its release ends it and calls onDragFinished.</summary>
	public void Press(bool pressed)
	{
		if (!enabled || !NGUITools.GetActive(gameObject)) return;
		mPressed = pressed;
		if (pressed) { currentMomentum = Vector3.zero; DisableSpring(); return; }
		if (onDragFinished != null) onDragFinished();
	}

	/// <summary>Stand-in for NGUI's Drag(), which reads the touch: moves by the drag delta along the panel's axes.</summary>
	public void Drag(Vector2 delta)
	{
		if (!enabled || !NGUITools.GetActive(gameObject) || !mPressed) return;
		MoveRelative(Vector3.Scale(new Vector3(delta.x, delta.y, 0f), scale));
	}
}

/// <summary>Passes presses and drags on a panel's contents to the draggable panel.</summary>
public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;

	void Start() { if (draggablePanel == null) draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject); }

	void OnPress(bool pressed)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggablePanel != null) draggablePanel.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggablePanel != null) draggablePanel.Drag(delta);
	}
}

/// <summary>Springs a panel's transform to a target local position (moving its clip range the other way),
/// on unscaled time; disables itself and calls onFinished on arrival.</summary>
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	[NonSerialized] public OnFinished onFinished;

	float mThreshold = 0f;

	void Update()
	{
		float delta = Time.unscaledDeltaTime;
		if (mThreshold == 0f) mThreshold = Mathf.Max((target - transform.localPosition).magnitude * 0.005f, 0.00001f);
		Vector3 after = NGUIMath.SpringLerp(transform.localPosition, target, strength, delta);
		bool arrived = mThreshold >= Vector3.Magnitude(after - target);
		MoveTo(arrived ? target : after);
		if (arrived) Arrive();
	}

	void MoveTo(Vector3 after)
	{
		Vector3 offset = after - transform.localPosition;
		transform.localPosition = after;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector4 cr = panel.clipRange;
			cr.x -= offset.x; cr.y -= offset.y;
			panel.clipRange = cr;
		}
		UIDraggablePanel drag = GetComponent<UIDraggablePanel>();
		if (drag != null) drag.UpdateScrollbars(false);
	}

	void Arrive()
	{
		enabled = false;
		if (onFinished != null) onFinished();
	}

	/// <summary>The game's addition: a running spring jumps to its target and finishes now.</summary>
	public void ForceComplete()
	{
		if (!enabled) return;
		MoveTo(target);
		Arrive();
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		if (!sp.enabled) { sp.mThreshold = 0f; sp.enabled = true; }
		return sp;
	}

	/// <summary>The game's addition: Begin with the arrival callback set.</summary>
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength, OnFinished onFinished)
	{
		SpringPanel sp = Begin(go, pos, strength);
		sp.onFinished = onFinished;
		return sp;
	}
}

/// <summary>Springs the draggable panel above it so that the child nearest the panel's centre is centred.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;
	[NonSerialized] public SpringPanel.OnFinished onFinished;

	UIDraggablePanel mDrag;

	void OnEnable() { Recenter(); }
	void OnDragFinished() { if (enabled) Recenter(); }

	public void Recenter()
	{
		if (mDrag == null)
		{
			mDrag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
			if (mDrag == null)
			{
				Debug.LogWarning(GetType() + " requires " + typeof(UIDraggablePanel) + " on a parent object in order to work", this);
				enabled = false;
				return;
			}
			mDrag.onDragFinished = OnDragFinished;
		}
		UIPanel panel = mDrag.panel;
		if (panel == null) return;

		Vector4 clip = panel.clipRange;
		Transform dt = panel.cachedTransform;
		Vector3 center = dt.localPosition;
		center.x += clip.x;
		center.y += clip.y;
		if (dt.parent != null) center = dt.parent.TransformPoint(center);

		Vector3 offsetCenter = center - mDrag.currentMomentum * (mDrag.momentumAmount * 0.1f);
		mDrag.currentMomentum = Vector3.zero;

		float min = float.MaxValue;
		Transform closest = null;
		Transform trans = transform;
		for (int i = 0, imax = trans.childCount; i < imax; ++i)
		{
			Transform t = trans.GetChild(i);
			float sqrDist = Vector3.SqrMagnitude(t.position - offsetCenter);
			if (sqrDist < min) { min = sqrDist; closest = t; }
		}

		if (closest == null) return;
		Vector3 offset = dt.InverseTransformPoint(closest.position) - dt.InverseTransformPoint(center);
		if (mDrag.scale.x == 0f) offset.x = 0f;
		if (mDrag.scale.y == 0f) offset.y = 0f;
		if (mDrag.scale.z == 0f) offset.z = 0f;
		SpringPanel.Begin(mDrag.gameObject, dt.localPosition - offset, springStrength).onFinished = onFinished;
	}

	/// <summary>The game's addition: recenters, at once when immediate (the spring completes now).</summary>
	public void Recenter(bool immediate)
	{
		Recenter();
		if (!immediate || mDrag == null) return;
		SpringPanel sp = mDrag.GetComponent<SpringPanel>();
		if (sp != null) sp.ForceComplete();
	}
}
