// Stands in for the Swrve analytics SDK's Unity component (SwrveComponent): holds the game id, key and
// config it is given and owns the SDK stand-in. Nothing is sent anywhere.
using Swrve;
using UnityEngine;

public class SwrveComponent : MonoBehaviour
{
	public int GameId;
	public string ApiKey;
	public SwrveConfig Config = new SwrveConfig();
	public bool FlushEventsOnApplicationQuit;
	public SwrveSDK SDK = new SwrveSDK();

	public void Init(int gameId, string apiKey)
	{
		GameId = gameId;
		ApiKey = apiKey;
	}
}
