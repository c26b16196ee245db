/// <summary>
/// Marks a ribbon or grid element that FrontendUtils can centre on and find at the centre.
/// </summary>
public interface IFrontendSelectorButton
{
}
