/// <summary>
/// An interface that returns true if validated.
/// </summary>
/// <typeparam name="T">Context in which to validate.</typeparam>
public interface ConditionInterface<in T>
{
	/// <summary>
	/// Method to determine condition validity.
	/// </summary>
	/// <returns><c>true</c>, if valid, <c>false</c> otherwise.</returns>
	/// <param name="context">Context.</param>
	bool IsValid(T context);
}
