/// <summary>
/// A combat process that runs for a while: started, updated every frame, then shut down.
/// </summary>
public interface CombatProcess
{
	void Startup();
	void Update(float deltaTime);
	void Shutdown();
}
