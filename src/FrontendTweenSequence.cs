/*
 * Chains tweens: in Start it subscribes to onFinished of every UITweener on this object. When one
 * finishes, it plays nextTween and each auxiliary tween forward. It expects exactly one tweener
 * and one sequence component on the object, but it only logs errors and still wires every tweener
 * it finds.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Tween Sequence")]
public class FrontendTweenSequence : MonoBehaviour 
{	
	//To use this you add it to an object. One none of the tweeners are playing tell this one to play the next.
	public UITweener	nextTween;
	public UITweener[]	auxillaryNextTweens;
	
	void Start()
	{
		UITweener[] myTweeners = gameObject.GetComponents<UITweener>();
				
		// With several tweeners, each one's finish would call CallBack, playing the next tweens
		// once per finish.
		if (myTweeners.Length != 1)
		{
			NTExtensions.LogErrorTime("The Tween sequence needs to be on a game object that has exactly one tweener occuring and will wait for it to finish");
		}
		
		foreach (UITweener tweener in myTweeners)
		{
			EventDelegate.Add(tweener.onFinished, CallBack);
		}
		
		
		FrontendTweenSequence[] myLTSTs = gameObject.GetComponents<FrontendTweenSequence>();
		if (myLTSTs.Length != 1)
		{
			NTExtensions.LogErrorTime("There can only be one Tween Sequence on a game object");		
		}
		else if (myLTSTs[0] != this) 
		{
			NTExtensions.LogErrorTime("Impossible that this line fires");
		}
	}
	
	/// <summary>
	/// Takes the finished tweener, ignores it, and runs the shared parameterless CallBack.
	/// </summary>
	void	CallBack(UITweener tweener)
	{
		CallBack();
	}
	
	void	CallBack()
	{
		// Play(true) plays forward. Empty slots in either field are skipped.
		if (nextTween)	nextTween.Play(true);
		
		for (int i = 0, imax = auxillaryNextTweens.Length; i < imax; ++i)
		{
			if (auxillaryNextTweens[i])	auxillaryNextTweens[i].Play(true);	
		}
	}
}
