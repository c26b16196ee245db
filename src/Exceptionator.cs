using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Declares a 700 by 400 screen rectangle and a button rectangle whose top sits at its bottom edge,
/// plus a queue of strings shared by every instance.
/// </summary>
public class Exceptionator : MonoBehaviour
{
	Rect exceptionalRectangle = new Rect(50, 50, 700, 400);
	Rect buttonRectangle = new Rect(600, 450, 100, 50);
	static Queue<string> exceptionalText = new Queue<string>();

	public void AddException(string inText)
	{
	}

	public static void StaticException(string inText)
	{

	}

	void Update()
	{
	}
}
