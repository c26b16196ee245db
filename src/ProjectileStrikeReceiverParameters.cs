/// <summary>
/// Marks the data assets that ProjectileFactory builds a ProjectileStrikeReceiver from.
/// </summary>
public interface ProjectileStrikeReceiverParameters
{
}
