using System;

namespace DortaRa
{
	/// <summary>
	/// 		Data a StateFactory builds a State from (a transition's target state).
	/// </summary>
	public interface StateConstructionInterface
	{
	}
}
