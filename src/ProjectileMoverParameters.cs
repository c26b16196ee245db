/// <summary>
/// Marks the data assets that ProjectileFactory builds a ProjectileMover from.
/// </summary>
public interface ProjectileMoverParameters
{
}
