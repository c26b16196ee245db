/*
 * Hides this object and moves its parent to z -385 unless the saved first-purchase flag and
 * MyNetCheck.firstPurchase are both true; OnEnable checks again.
 */
using UnityEngine;

public class firstPurchase : MonoBehaviour
{
	private CustomisationPlayer cPlyer;
    // Use this for initialization
    void Start()
    {
        cPlyer = CustomisationPlayer.GetPersistentInstance();
		if (!bool.Parse(cPlyer.getsetmFirstPurchase) || !MyNetCheck.firstPurchase)
		{
			gameObject.SetActive(false);
            transform.parent.localPosition = new Vector3(0, 0, -385);
		}
    }
	
	void OnEnable()
	{
		Start();
	}

}
