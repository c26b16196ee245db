/*
 * Ramps a ParticleSystemRenderer's length scale linearly from startSize to endSize over
 * transitionTime seconds, then holds it at endSize.
 */
using UnityEngine;

public class RampLengthScaleOverTime : MonoBehaviour
{

	public float startSize = 1f;
	public float endSize = 2f;
	public float transitionTime = 1f;
	private float fScaleDeltaPerSecond = 1f;

	private ParticleSystemRenderer pRenderer;
	private bool bShrinking;

	// Use this for initialization
	void Start ()
	{
		// Bring the paramteterts in check, if they are bad.
		startSize = startSize<0 ? 0 : startSize;
		endSize = endSize<0 ? 0 : endSize;
		transitionTime = transitionTime<0.001f ? 0.001f : transitionTime;

		// Example: 1 to 2 over 1 second gives +1 per second; 2 to 1 gives -1 and sets bShrinking.
		fScaleDeltaPerSecond = (endSize - startSize) / transitionTime;
		bShrinking = fScaleDeltaPerSecond < 0.0f;

		pRenderer = gameObject.GetComponent<ParticleSystemRenderer>();
		
		if (pRenderer)
		{
			pRenderer.lengthScale = startSize;
		}
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (pRenderer)
		{
			pRenderer.lengthScale += fScaleDeltaPerSecond * Time.deltaTime;
			// Mathf.Clamp expects the minimum first, so the bounds swap when shrinking.
			if (bShrinking)
			{
				pRenderer.lengthScale = Mathf.Clamp(pRenderer.lengthScale, endSize, startSize);
			}
			else
			{
				pRenderer.lengthScale = Mathf.Clamp(pRenderer.lengthScale, startSize, endSize);
			}
		}
	}
}
