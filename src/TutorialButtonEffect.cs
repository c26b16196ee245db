/*
 * Highlights a weapon button with a one-off particle effect and label while a weapon is equipped.
 * The effect is spawned only while the TutorialManager flag is unset, and spawning it sets that
 * flag. It plays its audio once cinematic mode is inactive, stops while a tutorial is active, and
 * is destroyed when the button is clicked.
 */
using UnityEngine;

public class TutorialButtonEffect : MonoBehaviour
{
	public GameObject prefab;
	private GameObject newEffect;	
	
	private bool m_DesiredActiveFlag;
	
	public GameObject label;
	
	public AudioClip TutorialAudio;
	
	private bool m_PlayedAudio;
	
	void OnEnable()
	{
		CustomisationPlayer customPlayer = CustomisationPlayer.GetPersistentInstance();
		if(customPlayer == null)
		{
			return;
		}
		
		m_DesiredActiveFlag = customPlayer.HasEquippedWeapon();
		m_PlayedAudio = false;
		
		// Label visibility follows whether the effect exists, and LateUpdate re-applies the same
		// rule every frame.
		if(newEffect != null)
		{
			label.SetActive(m_DesiredActiveFlag);
		}
		else
		{
			label.SetActive(false);
		}
				
		if(m_DesiredActiveFlag && !SingletonBehaviour<TutorialManager>.Instance.weaponButtonTutorialFired)
		{
			// The effect is parented to the button's parent rather than the button itself, and
			// placed at the button's position.
			newEffect = Instantiate(prefab) as GameObject;
			newEffect.transform.parent = gameObject.transform.parent;
			newEffect.transform.position = gameObject.transform.position;
			newEffect.layer = 9;			
			SingletonBehaviour<TutorialManager>.Instance.weaponButtonTutorialFired = true;
		}

	}
	
	void OnClick()
	{
		if(newEffect != null)
		{
			Destroy(newEffect);
		}
	}
	
	void Update()
	{
		if(newEffect == null)
		{
			return;
		}
		
		ParticleSystem particle = newEffect.GetComponent<ParticleSystem>();
		if(particle == null)
		{
			return;
		}

		
		if(!m_PlayedAudio && !Singleton<CinematicMode>.Instance.IsActive)
		{
			m_PlayedAudio = true;
			NGUITools.PlaySound(TutorialAudio);
		}
		
		if(SingletonBehaviour<TutorialManager>.Instance != null && SingletonBehaviour<TutorialManager>.Instance.IsTutorialActiveNow)
		{
			if(particle.isPlaying)
			{
				particle.Stop();
				particle.Clear();		
			}
		}
		else
		{
			if(!particle.isPlaying && m_DesiredActiveFlag)
			{
				particle.Play();
			}
		}
	}
	
	void LateUpdate()
	{
		if(newEffect != null)
		{
			label.SetActive(m_DesiredActiveFlag);
		}
		else
		{
			label.SetActive(false);
		}
	}
}
