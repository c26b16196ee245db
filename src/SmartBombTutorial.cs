using UnityEngine;

/// <summary>
/// The weapon-mode tutorial prompt made by TutorialManager: shown from Init until the smart-bomb mode expires.
/// </summary>
public class SmartBombTutorial : MonoBehaviour
{
	public void Init()
	{
		gameObject.SetActive(true);
		WeaponSelectionMode.Expired += Finish;
	}

	private void Finish()
	{
		WeaponSelectionMode.Expired -= Finish;
		Destroy(gameObject);
	}

	private void OnDestroy()
	{
		WeaponSelectionMode.Expired -= Finish;
	}
}
