using System;
using UnityEngine;

public class waveResultsNode : MonoBehaviour {

	public GameObject m_timeElapsedLbl;
	public GameObject m_timeRemainingLbl;
	public GameObject m_maxHitsLbl;
	public GameObject m_maxMultiplierLbl;

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	private string getTimeAsString(float _fTime)
	{				
		// don't like Strings.Format here as it causes the string to allocate. May not be a significant factor tho		
		TimeSpan ts = TimeSpan.FromSeconds(_fTime);

		// Minutes are not padded once they are above 0, and hours are dropped. For example, 65.042
		// s gives "1:05:042" and 5.5 s gives "00:05:500".
		return  ((ts.Minutes > 0) ? ts.Minutes.ToString() + ":" : "00:")
				+ ((ts.Seconds < 10) ? "0" : string.Empty) + ts.Seconds.ToString()
				+ ":"
				+ ((ts.Milliseconds < 100) ? (ts.Milliseconds < 10) ? "0" : string.Empty : string.Empty) + ts.Milliseconds.ToString(); 

	}
	
	
	public void	updateData(float _fElapsedTime, float _fRemainingTime, int _iMaxHits, int _iMaxMultiplier)
	{
		UILabel label;

		label = m_timeElapsedLbl.GetComponent<UILabel>();
		label.text = getTimeAsString(_fElapsedTime);
		
		label = m_timeRemainingLbl.GetComponent<UILabel>();
		label.text = getTimeAsString(_fRemainingTime);
		
		label = m_maxHitsLbl.GetComponent<UILabel>();
		// The localized "NHits" text must contain a {0} placeholder for the hit count.
		label.text = string.Format(Localization.instance.Get("NHits"), _iMaxHits);

		label = m_maxMultiplierLbl.GetComponent<UILabel>();
		// For example, 4 shows as "X4".
		label.text = "X" + _iMaxMultiplier.ToString();
		
	}
	
}
