/*
 * Asks the scene's CustomCharacterManager to build the character named characterName onto this
 * GameObject when enabled, and only logs if the manager is missing or not yet ready.
 */
using UnityEngine;

public class CustomCharacterAssembler : MonoBehaviour
{
	public string characterName;

	private CustomCharacterManager characterManager;

	private void Awake()
	{
		characterManager = FindObjectOfType(typeof(CustomCharacterManager)) as CustomCharacterManager;
	}

	private void OnEnable()
	{
		if (characterManager == null)
		{
			NTExtensions.LogErrorTime("CustomCharacterManager does not exist!!");
			return;
		}
		if (!characterManager.IsReady())
		{
			NTExtensions.LogWarningTime("CustomCharacterManager is not ready yet!!");
			return;
		}
		AssembleCharacter();
	}

	private void AssembleCharacter()
	{
		if (characterManager != null)
		{
			characterManager.ApplyChangesTo(base.gameObject, characterName);
		}
	}

	/// <summary>
	/// Lets other code start assembly later, since OnEnable gives up when the manager is not ready.
	/// </summary>
	public void ExternalAssembleCharacter()
	{
		AssembleCharacter();
	}
}
