using System;
using UnityEngine;

/// <summary>
/// One step of a tweened notice: its tweener, and the tweeners started from the beginning when it
/// finishes, so a notice can slide in, wait and slide out as a chain.
/// </summary>
[Serializable]
public class ChallengeTweener
{
	public UITweener tweener;
	public UITweener[] next;

	public void Trigger()
	{
		if (next == null)
		{
			return;
		}
		foreach (UITweener t in next)
		{
			if (t != null)
			{
				t.ResetToBeginning();
				t.PlayForward();
			}
		}
	}
}
