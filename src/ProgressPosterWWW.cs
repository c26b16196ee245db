/*
 * A MonoBehaviour whose Start and Update are both empty, so attaching it does nothing.
 */
using UnityEngine;

public class ProgressPosterWWW : MonoBehaviour 
{

	void Start () 
	{
	}
	
	void Update () 
	{
	}
}
