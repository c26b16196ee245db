using UnityEngine;

public class NotifyAIofSmartBombComplete : MonoBehaviour
{
	private void Start()
	{
		// The handler is never removed, so a destroyed instance stays subscribed to the static
		// event.
		SmartBombController.SmartBombEnded += OnSmartBombEnded;
	}

	private void OnSmartBombEnded()
	{
		SingletonBehaviour<AICoordinator>.Instance.KickStartAttacking();
	}
}
