using System;
using UnityEngine;

[Serializable]
public class AnimData
{
	//script that entirely relates to configuring behaviors of our animations.  not necessarily scripting for the animations themselves

	public AnimationClip Anim;
	/// <summary>
	/// Blend time in seconds for this clip.
	/// </summary>
	public float BlendTime = 0.1f;
}
