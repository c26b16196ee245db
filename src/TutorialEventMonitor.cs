/*
 * Holds event checkers and polls each one per Update call, removing a checker once it reports
 * finished; null checkers are ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialEventMonitor
{
	private List<TutorialEventCheck> checkers = new List<TutorialEventCheck>();
	
	public void AddChecker(TutorialEventCheck checker)
	{
		if(checker == null)
		{
			return;
		}
		
		checkers.Add(checker);
	}
	
	public void Update()
	{
		for(int i = 0; i < checkers.Count; ++i)
		{
			TutorialEventCheck checker = checkers[i];
			bool finished = checker.Update();
			
			if(finished)
			{
				checkers.Remove(checker);
			}
		}
	}
	
	public void RemoveAllCheckers()
	{
		checkers.Clear();
	}
}
