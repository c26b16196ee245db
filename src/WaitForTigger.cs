/*
 * Re-enables a collider 2.5 seconds after Start; on the object named Button_SwitchAccount, it also
 * enables that object's TweenPosition after the first 0.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class WaitForTigger : MonoBehaviour
{
	public BoxCollider tigger;
	public TweenPosition switchbutton;
	void Awake()
	{
		if(transform.name=="Button_SwitchAccount")
			switchbutton=transform.GetComponent<TweenPosition>();
	}
	void Start ()
	{
		StartCoroutine(WaitforModerIsTegger());
	}
	
	void Update ()
	{
	
	}
	IEnumerator WaitforModerIsTegger()
	{
		yield return new WaitForSeconds(0.5f);
		if(transform.name=="Button_SwitchAccount")
			switchbutton.enabled=true;
		yield return new WaitForSeconds(2f);
		tigger.enabled=true;
	}
}
