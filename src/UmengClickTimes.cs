/*
 * A click sends the "UmengCount" event chosen by umengtype: 62 for shop, 63 for gold, 64 for
 * crash. None sends nothing.
 */
using UnityEngine;

public class UmengClickTimes : MonoBehaviour {
	public	enum UmengEventType
	{
		None,
		ShopClick,
		GoldClick,
		CrashClick,
	}
	public UmengEventType umengtype;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnClick()
	{
		switch(umengtype)
		{
		case UmengEventType.ShopClick:
			AndroidStaticMethod.AndroidMethod("UmengCount",62);
			break;
		case UmengEventType.GoldClick:
			AndroidStaticMethod.AndroidMethod("UmengCount",63);
			break;
		case UmengEventType.CrashClick:
			AndroidStaticMethod.AndroidMethod("UmengCount",64);
			break;
		}
	}
}
