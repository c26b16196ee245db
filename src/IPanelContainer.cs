/// <summary>
/// A HUD panel holder that can tell whether its intro panel is still showing.
/// </summary>
public interface IPanelContainer
{
	bool IsIntroPanelActive();
}
