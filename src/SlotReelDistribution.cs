/*
 * Serializable wrapper around a list of integers, kept by reference as given.
 */
using System.Collections.Generic;

[System.Serializable]
public class SlotReelDistribution
{
	public List<int> numbers;
	
	public SlotReelDistribution(List<int> numbers)
	{
		this.numbers = numbers;
	}
}
