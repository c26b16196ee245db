using UnityEngine;

public class FrontendHealthTimeRemainingValue : MonoBehaviour
{
	private PlayerHealthRegen phr;

	private UILabel label;

	void Start()
	{
		this.phr = PlayerHealthRegen.Instance;
		this.label = GetComponent<UILabel>();
	}

	void Update()
	{
		System.TimeSpan timeSpan = phr.GetTimeToEnoughHealthToPlay();
		this.label.text = timeSpan.ToString();
		this.label.MarkAsChanged();
	}
}
