/// <summary>
/// Base for decoders that parse a response string into a progress item, which GetItem then returns.
/// </summary>
public abstract class IProgressResponseDecoder
{
	public abstract void Decode( string response );
	public abstract FriendProgressItem GetItem();
}
