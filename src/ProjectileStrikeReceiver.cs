/// <summary>
/// How a projectile responds when something strikes it.
/// </summary>
public interface ProjectileStrikeReceiver : StrikeReceiver
{
}
