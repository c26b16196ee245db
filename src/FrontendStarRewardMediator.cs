using System;
using UnityEngine;

/// <summary>
/// Persists the last star total that was animated, so an animation is not replayed for stars
/// already shown.
/// </summary>
public class FrontendStarRewardMediator : MonoBehaviour
{
	private string StarsAnimatedKey = "StarsAnimated";
	
	private static FrontendStarRewardMediator cachedStaticReference = null;

	
	/// <summary>
	/// Finds the component once in the scene and caches it. When none is found it logs an error and
	/// returns null, and it searches again on the next call.
	/// </summary>
	public static FrontendStarRewardMediator GetFromCustomisationCentral()
	{
		if(!cachedStaticReference)
		{
			var foundMemento = GameObject.FindObjectOfType(typeof(FrontendStarRewardMediator)) as FrontendStarRewardMediator;
			if (!foundMemento) 
				NTExtensions.LogErrorTime("Could not find a FrontendStarRewardMediator component");
			else
			{
				cachedStaticReference = foundMemento;
				return foundMemento;
			}
			return null;
		}
		return cachedStaticReference;
	}
	
	#region ACCESSORS
	
	public int LastStarTotalAnimated { get; set; }
	
	#endregion
	
	#region UNITY CALLS
	
	// Use this for initialization
	void Start() 
	{
		Load();
	}
	
	// Update is called once per frame
	void Update() 
	{
		
	}
	
	#endregion
	
	#region INTERFACE
	
	/// <summary>
	/// Sets the last stars animated.
	/// </summary>
	/// <param name='newTotal'>
	/// New total.
	/// </param>
	public void SetLastStarTotal(int newTotal)
	{		
		LastStarTotalAnimated = newTotal;	
		
		Save();
	}
	
	/// <summary>
	/// Resets the last star total. NOTE- This has a lot of gameplay consequetnces.
	/// </summary>
	public void ResetLastStarTotal()
	{
		LastStarTotalAnimated = 0;
		
		Save();
	}
	
	/// <summary>
	/// Resets the last star total for switching, without saving it.
	/// </summary>
	public void SwitchResetLastStarTotal()
	{
		LastStarTotalAnimated = 0;
	}
	
	#endregion
	
	#region UTILS
	
	/// <summary>
	/// Stored as "StarsAnimated|&lt;total&gt;"; Load reads the part after the '|'.
	/// </summary>
	void Save()
	{
		string keyValue = "StarsAnimated|" + LastStarTotalAnimated;
		
		PlayerPrefs.SetString(StarsAnimatedKey, keyValue);
		
		PlayerPrefs.Save();
	}
	
	void Load()
	{
		string keyValue = PlayerPrefs.GetString(StarsAnimatedKey);
		// A missing key writes the default total of 0 so the key exists from then on.
		if (keyValue == string.Empty) 
		{
			Save();
			return;
		}
		
		string[] keyIsValue = keyValue.Split('|');
		
		int valueInKey;
		// A value that does not parse leaves 0. A stored string with no '|' throws on index 1.
		int.TryParse(keyIsValue[1], out valueInKey);
		
		LastStarTotalAnimated = valueInKey;
	}
	
	#endregion
}
