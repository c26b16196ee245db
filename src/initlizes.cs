/*
 * Resets the TweenAlpha on start, enable and disable, so it only plays when playtween is called.
 */
using UnityEngine;

public class initlizes : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        GetComponent<TweenAlpha>().Reset();
    }
	public void playtween(){

		GetComponent<TweenAlpha>().Play();
	}
    void OnEnable()
    {
        GetComponent<TweenAlpha>().Reset();
    }
    void OnDisable()
    {
        GetComponent<TweenAlpha>().Reset();
    }
}
