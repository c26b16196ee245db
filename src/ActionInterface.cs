using System.Collections;

/// <summary>
/// An interface that executes an action and then cleans itself up.
/// </summary>
/// <typeparam name="T">The context that's passed to each method call.</typeparam>
public interface ActionInterface<in T>
{
	/// <summary>
	/// The method to run the given action with the given context.
	/// </summary>
	/// <param name="context">Contect.</param>
	/// <returns>An IEnumerator that will yield for any slow things, or are actions slow? Who knows!</returns>
	IEnumerator Run(T context);

	/// <summary>
	/// Easy way to clean up.
	/// </summary>
	/// <param name="context">Context with which to reset. My God why?</param>
	/// <param name="interrupted">If set to <c>true</c> the action was broken, and this is cleanup.</param>
	void Finish(T context, bool interrupted);
}
