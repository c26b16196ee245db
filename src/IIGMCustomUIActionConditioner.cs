/// <summary>
/// Lets a button veto the click that an IGMCustomUIAction sends it, with its own fallback instead.
/// </summary>
public interface IIGMCustomUIActionConditioner
{
	bool IsActionValid();
	void OnFailureFallback();
}
