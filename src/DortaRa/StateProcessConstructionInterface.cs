using System;

namespace DortaRa
{
	/// <summary>
	/// 		Data a StateProcess is built from, for a given context.
	/// </summary>
	public interface StateProcessConstructionInterface
	{
		StateProcess Construct(StateContext context);
	}
}
