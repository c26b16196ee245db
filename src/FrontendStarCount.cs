using UnityEngine;

/// <summary>
/// This is for the character screen where you see your crowns written as text number.
/// It more or less copies the Sprite Text Screen in terms of how it works so I will
/// mark things that it differs if they thing people are going to stumble upon those
/// places. (of copying the sprite text count)
/// </summary>
public class FrontendStarCount : MonoBehaviour 
{
	// The Label we set our crown count on.
	UILabel label;
	
	// Are we waiting for data to load from the game? 
	bool isSet;
	
	// Use this for initialization
	void Start () 
	{
		label = GetComponent<UILabel>();
	}
	
	/// <summary>
	/// Cleared on every enable, so the total is read again each time the screen is shown.
	/// </summary>
	void OnEnable()
	{
		isSet = false;
	}
	
	// Update is called once per frame
	void Update() 
	{
		// Waits until LevelProgressionData exists, then sets the text once.
		if (LevelProgressionData.Instance != null && !isSet) 
		{
			//So we wait for the load. We set it to isSet because we don't
			//want to continue setting it.
			SetText();
		}
	}
	
	// This sets the text of the label.
	void SetText()
	{
		if (LevelProgressionData.Instance == null)
			return;
		//Here we get our data from the LevelProgressionData which has the data that the game gives to us.
		
		// The text only has two characters in it - the } which is the font char index,
		// and the number. We set the text to the number to show it as the font.
		
		//This is the main difference to why in the copy the function is the most common to copy
		//without much changes.
		label.text = "}" + LevelProgressionData.Instance.GetTotalStarCount().ToString();
		label.MarkAsChanged();
		
		isSet = true;
	}

	
	void OnDestroy() 
	{

	}
}
