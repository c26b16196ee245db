/*
 * Subscribes to the static SmartBombEnded event from Start until the object is destroyed. Each
 * time the event fires, it asks the AICoordinator singleton to start attacking again.
 */
using UnityEngine;

public class NotifyAIofSmartBombComplete : MonoBehaviour
{
	private void Start()
	{
		SmartBombController.SmartBombEnded += OnSmartBombEnded;
	}

	private void OnDestroy()
	{
		SmartBombController.SmartBombEnded -= OnSmartBombEnded;
	}

	private void OnSmartBombEnded()
	{
		SingletonBehaviour<AICoordinator>.Instance.KickStartAttacking();
	}
}
