/*
 * Shows the persistent player's level as "LvL n" in the UILabel on this object, polling it every
 * frame.
 */
using UnityEngine;

[AddComponentMenu( "Frontend/Character Level Value" )]
[RequireComponent( typeof( UILabel ) )]
public class FrontendCharacterLevelValue : MonoBehaviour
{
	private CustomisationPlayer playerInstance;

	/// <summary>
	/// Starting at -1 makes the first successful Update always write the label; after that, it is
	/// rewritten only when the level changes, for example from 4 to 5.
	/// </summary>
	private int currentPlayerLevel = -1;

	private void Start()
	{
		playerInstance = CustomisationPlayer.GetPersistentInstance();
	}

	private void Update()
	{
		// Logs a warning every frame while the player is missing.
		if( playerInstance == null )
		{
			NTExtensions.LogWarningTime( "Missing player instance" );
			return;
		}
		int newPlayerLevel = playerInstance.GetCurrentLevel();
		if( newPlayerLevel != this.currentPlayerLevel )
		{
			currentPlayerLevel = newPlayerLevel;
			UILabel levelLabel = this.GetComponent<UILabel>();
			levelLabel.text = "LvL " + this.currentPlayerLevel.ToString();
			levelLabel.MarkAsChanged();
		}
	}
}
