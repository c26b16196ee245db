/*
 * Draws an IMGUI debug panel that lists animated actors in the scene and, for each one toggled on,
 * its active animation states. Start passes DrawDebug to the DebugManager. On each draw,
 * ShowActors shows a show/hide toggle. While the list is open, it rescans the scene, drops
 * destroyed actors and draws one toggle per actor. DrawDebug then goes through the list and calls
 * GetAnimations for each shown actor that has an Animation component. The actor list is kept
 * between draws, so each actor's toggle stays as it was set.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationDebugger : SingletonBehaviour<AnimationDebugger>
{
	bool showList = false;
	List<ActorToShow> allActors = new List<ActorToShow>();
	
	void Start()
	{	
		SingletonBehaviour<DebugManager>.Instance.AddDebugDisplay(DrawDebug);
	}

	void GetAnimations(GameObject actor)
	{
		Animation theAnim = actor.GetComponent("Animation") as Animation;
		if (theAnim == null)
		{
			return;
		}
		if (theAnim != null && theAnim.GetClipCount() == 0)
		{
			return;
		}

		GUILayout.Label("Playing animation: " + theAnim.isPlaying);

		GUILayout.BeginHorizontal();
		GUILayout.Label("Animation");
		GUILayout.Label("Time");
		GUILayout.Label("Weight");
		GUILayout.EndHorizontal();
		foreach (AnimationState state in theAnim)
		{
			// Only states that are playing or still carry weight are listed, so a clip fading out
			// during a blend still shows until its weight reaches zero.
			if (theAnim.IsPlaying(state.name) || state.weight > 0.0f)
			{
				GUILayout.BeginHorizontal();
				GUILayout.BeginVertical("box");
				GUILayout.BeginHorizontal();
				GUILayout.Label(state.name);
				GUILayout.Label(string.Format("{0:0.00}", state.time));
				GUILayout.Label(string.Format("{0:0.00}", state.weight));
				GUILayout.EndHorizontal();
				GUILayout.Space(1);
				GUILayout.EndVertical();
				GUILayout.EndHorizontal();
			}
		}
	}
	public void DrawDebug()
	{
		// Non-development builds draw nothing, not even the toggles.
		if (!Debug.isDebugBuild)
		{
			return;
		}

		ShowActors();
		for (int idx = 0; idx < allActors.Count; idx++)
		{
			if (!allActors[idx].Show)
				continue;

			GUILayout.Space(1);
			GameObject currentObj = allActors[idx].Actor;
			if (currentObj == null)
			{
				GUILayout.Label("No GameObject selected");
				return;
			}
			Animation anim = currentObj.GetComponent("Animation") as Animation;
			if (anim == null)
			{
				GUILayout.Label("No Animation component found");
				return;
			}

			GUILayout.Space(1);
			if (Application.isPlaying)
			{
				GetAnimations(currentObj);
			}
		}
	}

	protected class ActorToShow
	{
		public GameObject Actor;
		public bool Show;
	}
	private void GetAllActors(ref List<ActorToShow> allActors)
	{
		// This scene search runs on every draw while the list is open.
		var skelMeshes = FindObjectsOfType(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer[];
		for (int idx = 0; idx < skelMeshes.Length; ++idx)
		{
			// The FindIndex check keeps one entry per parent object, so a character with several
			// skinned meshes under the same parent appears once.
			if (skelMeshes[idx] != null &&
				skelMeshes[idx].transform != null &&
				skelMeshes[idx].transform.parent != null &&
				skelMeshes[idx].transform.parent.gameObject != null &&
				allActors.FindIndex(x => x.Actor == skelMeshes[idx].transform.parent.gameObject) < 0)
			{
				ActorToShow x = new ActorToShow();
				x.Actor = skelMeshes[idx].transform.parent.gameObject;
				allActors.Add(x);
			}
		}
	}

	void ShowActors()
	{
		showList = GUILayout.Toggle(showList, (showList ? "Hide" : "Show") + " animations");
		if (showList)
		{
			GetAllActors(ref allActors);
			for (int idx = 0; idx < allActors.Count; ++idx)
			{
				if (allActors[idx].Actor == null)
				{
					// The index steps back after RemoveAt so that the entry shifted into this slot
					// is still checked.
					allActors.RemoveAt(idx--);
				}
				else
					allActors[idx].Show = GUILayout.Toggle(allActors[idx].Show, allActors[idx].Actor.name);
			}
		}
	}

	/// <summary>
	/// Shows the weight scaled by the length over the length; for example, weight 0.5 and length 2
	/// print "1/2".
	/// </summary>
	private void ProgressBar(float weight, float length, string label)
	{
		// Get a rectangle for the progress bar
		Rect r = GUILayoutUtility.GetRect(60, 18, "TextField");
		GUI.Label(r, weight * length + "/" + length);
		GUILayout.Space(1);
	}
}
