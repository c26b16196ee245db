/// <summary>
/// A seeded generator of values in [0, 1), so a seed repeats the same endless-mode sequence.
/// </summary>
public class RandomNumberGenerator
{
	private System.Random random;

	public RandomNumberGenerator(int seed)
	{
		random = new System.Random(seed);
	}

	public float GetValue()
	{
		return (float)random.NextDouble();
	}
}
