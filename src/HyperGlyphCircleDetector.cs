/*
 * Collects the screen path of each touch and re-runs glyph recognition on every move, invoking
 * OnCircleGesture once the recognizer names the path "Circle". After a match, moves are ignored
 * until the next touch begins, so a single touch fires the callback at most once. Start loads
 * CircleGestureSet into the recognizer and subscribes to InputFacade.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HyperGlyphCircleDetector : SingletonBehaviour<HyperGlyphCircleDetector>, TouchInputListener 
{
	public GestureSet CircleGestureSet;
	public Action OnCircleGesture;
	
	private List<Vector2> m_Points = new List<Vector2>();	
	private bool m_StartedGesture;
	
	public void OnTouchBegan (Vector2 screenPosition)
	{
		m_Points.Clear();
		m_StartedGesture = true;
		m_Points.Add(screenPosition);		
	}
	
	public void OnTouchMoved (Vector2 screenPosition)
	{
		if(!m_StartedGesture)
		{
			return;
		}
		
		m_Points.Add(screenPosition);
		// The whole path gathered so far is recognized on every move, so the cost grows with the
		// length of the touch.
		HyperGlyphResult result = HyperGlyph.Recognize(m_Points);
		
		if(result.glyphname == "Circle")
		{
			m_StartedGesture = false;
			if(OnCircleGesture != null)
			{
				OnCircleGesture();
			}
		}
	}
	
	public void OnTouchEnded (Vector2 screenPosition)
	{
	}
		
	void Start ()
	{
		HyperGlyph.Init(CircleGestureSet);
	
		if (InputFacade.Instance != null)
		{
			InputFacade.RegisterListener(this);
		}
	}
	
	void OnDestroy ()
	{
		if (InputFacade.Instance != null)
		{
			InputFacade.UnRegisterListener(this);
		}
	}
}
