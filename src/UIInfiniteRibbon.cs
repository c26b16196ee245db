using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's endless NGUI ribbon: lays its children in a row like UIGrid and, as the draggable
/// panel moves, moves a child lying more than half the row away from the centre to the other end.
/// </summary>
public class UIInfiniteRibbon : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;

	void Start()
	{
		Reposition();
	}

	void LateUpdate()
	{
		List<Transform> cells = GetCells();
		bool horizontal = arrangement == Arrangement.Horizontal;
		float span = cells.Count * (horizontal ? cellWidth : cellHeight);
		if (span <= 0f)
		{
			return;
		}
		Vector2 center = GetCenter();
		foreach (Transform cell in cells)
		{
			Vector3 p = cell.localPosition;
			float offset = horizontal ? p.x - center.x : p.y - center.y;
			float shift = offset > span * 0.5f ? -span : (offset < -span * 0.5f ? span : 0f);
			if (shift != 0f)
			{
				if (horizontal) p.x += shift; else p.y += shift;
				cell.localPosition = p;
			}
		}
	}

	List<Transform> GetCells()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || NGUITools.GetActive(t.gameObject))
			{
				list.Add(t);
			}
		}
		return list;
	}

	public void Reposition()
	{
		List<Transform> cells = GetCells();
		for (int i = 0; i < cells.Count; ++i)
		{
			float depth = cells[i].localPosition.z;
			cells[i].localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * i, 0f, depth) : new Vector3(0f, -cellHeight * i, depth);
		}
		UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		if (drag != null)
		{
			drag.UpdateScrollbars(true);
		}
	}

	/// <summary>The centre of the clipping panel's view, in the ribbon's local space.</summary>
	public Vector2 GetCenter()
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		if (panel == null)
		{
			return Vector2.zero;
		}
		Vector4 clip = panel.clipRange;
		Vector3 center = transform.InverseTransformPoint(panel.transform.TransformPoint(new Vector3(clip.x, clip.y, 0f)));
		return new Vector2(center.x, center.y);
	}
}
