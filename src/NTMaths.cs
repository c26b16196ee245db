/// <summary>
/// Small maths helpers.
/// </summary>
public static class NTMaths
{
	public static float Square(float value)
	{
		return value * value;
	}
}
