/// <summary>
/// A camera effect that keeps a boss and the hero in view together, tuned by its parameters asset.
/// </summary>
public class CameraTrackBossEffect
{
	public CameraTrackBossEffectParameters Parameters { get; private set; }

	public CameraTrackBossEffect(CameraTrackBossEffectParameters parameters)
	{
		Parameters = parameters;
	}
}
