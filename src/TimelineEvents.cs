/// <summary>
/// Timeline commands that drive a CombatProcess such as StrikeProcess. StrikeEvent runs a whole
/// strike at one instant. StartStrikeProcess and StopStrikeProcess bracket a duration and register
/// the process with the controller, so its Update runs each frame in between.
/// </summary>
public class StrikeEvent : NTCommand
{
    private CombatProcess Strike;
    private CombatStrikeController Controller;
    public StrikeEvent(CombatProcess inStrike, CombatStrikeController inController)
    {
        Strike = inStrike;
        Controller = inController;
    }

    public override void Execute()
    {
        Strike.Startup();
        // A single pass with zero elapsed time, so only targets in range at that instant are
        // struck.
        Strike.Update(0f);
        Strike.Shutdown();
    }
}


public class StartStrikeProcess : NTCommand
{
    private CombatProcess Strike;
    private CombatStrikeController Controller;
    public StartStrikeProcess(CombatProcess inStrike, CombatStrikeController inController)
    {

        Strike = inStrike;
        Controller = inController;
    }

    public override void Execute()
    {
        Strike.Startup();
        Controller.AddProcess(Strike);
    }
}


public class StopStrikeProcess : NTCommand
{
    private CombatProcess Strike;
    private CombatStrikeController Controller;
    public StopStrikeProcess(CombatProcess inStrike, CombatStrikeController inController)
    {

        Strike = inStrike;
        Controller = inController;
    }

    public override void Execute()
    {
        Strike.Shutdown();
        Controller.RemoveProcess(Strike);
    }
}
