using UnityEngine;

/// <summary>
/// Fills the enemy intro panel from the intro manager's event and shows it.
/// </summary>
public class HUDEnemyIntro : MonoBehaviour 
{
	public GameObject EnemyIntroPanel;			// The complete panel for the whole enemy intro display
	public GameObject EnemyIntroStartButton;	// Our button for “starting“ the intro] it's really just a fade out
	public UILabel TextLabel;					// The title
	public UILabel DescriptionLabel;			// The description
	public UITexture portraitSprite;			// Our unlit portrait texture
	public UITexture outlineSprite;				// Our unlit outline texture

	//=============================================================================
	void  Start ()
	{
		SingletonBehaviour<EnemyIntroManager>.Instance.OnEnemyIntro += OnEnemyIntro;
	}


	//=============================================================================
	void Update () 
	{
	}
	
	//=============================================================================
	void  OnEnemyIntro ( EnemyParameters whichEnemy , string nameText ,  string descText , Texture portraitTexture , Texture outlineTexture)
	{
		// nameText and descText are localisation keys, not display text.
		TextLabel.text = Localization.instance.Get(nameText); 
		TextLabel.MarkAsChanged();

		DescriptionLabel.text = Localization.instance.Get(descText); 
		DescriptionLabel.MarkAsChanged();

		portraitSprite.mainTexture = portraitTexture; 
		portraitSprite.MarkAsChanged();

		outlineSprite.mainTexture = outlineTexture; 
		outlineSprite.MarkAsChanged();

		// The panel is activated before the click is sent so the button's handlers run on an
		// active object.
		EnemyIntroPanel.SetActive(true);
		EnemyIntroStartButton.SendMessage("OnClick"); // Until we're back in the running, don't make the enemy wait. So just start the intro manually in the background.
		return;
	}

	void OnDestroy()
	{
		// The manager can be torn down first during scene unload, so the null check avoids
		// touching a destroyed singleton.
		if(SingletonBehaviour<EnemyIntroManager>.Instance != null)
		{
			SingletonBehaviour<EnemyIntroManager>.Instance.OnEnemyIntro -= OnEnemyIntro;
		}
	}
}
