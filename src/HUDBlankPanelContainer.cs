/// <summary>
/// The container used when a level has no star panel: it never shows an intro panel.
/// </summary>
public class HUDBlankPanelContainer : IPanelContainer
{
	public bool IsIntroPanelActive()
	{
		return false;
	}
}
