using UnityEngine;
using System.Collections;
using MyTools;



public class InScripts : MonoBehaviour {
public static InScripts instance;
	// Use this for initialization
	void Awake () {
		// The first instance stays the static one, and later copies never replace it.
		if(instance == null)
		{
			instance = this;
		}
	}

	public void WaitLevel()
	{
		StartCoroutine(waitlevle());
	}
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Waits two frames, then loads TitleScreen. The loop body runs only once.
	/// </summary>
	IEnumerator waitlevle()
	{
		yield return null;
		while(true)
		{
			yield return 1;

			Application.LoadLevel("TitleScreen");
			break;
		}
	}
	
}
