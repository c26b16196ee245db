/*
 * Spawns a tutorial effect once, shifted half a unit left of the parent, plays its sound and sets
 * the manager flag; destroying this object destroys the effect.
 */
using UnityEngine;

public class TutorialEffects : MonoBehaviour
{
	private GameObject newEffect;	
	
	public GameObject effect;
	public AudioClip TutorialAudio;
	
	void Start() 
	{
		if(!SingletonBehaviour<TutorialManager>.Instance.tutorialEffectFired)
		{
			newEffect = Instantiate(effect) as GameObject;
			newEffect.transform.position = gameObject.transform.parent.transform.position;
			
			newEffect.transform.SetX(newEffect.transform.position.x - 0.5f);
			
			NGUITools.PlaySound(TutorialAudio);			
			SingletonBehaviour<TutorialManager>.Instance.tutorialEffectFired = true;
		}
	}
	
	void Update() 
	{
	}
	
	void OnDestroy()
	{
		Destroy(newEffect);
	}
}
