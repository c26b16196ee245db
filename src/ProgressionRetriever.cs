/// <summary>
/// A retriever is polled with the elapsed seconds and reports its status, then hands over the
/// decoded item through GetResult. A factory builds one retriever per friend from an authenticator
/// and a decoder.
/// </summary>
public abstract class IPlayerProgressionRetriever
{
	public abstract ProgressRetrieveStatus Update( float deltaTime );
	public abstract	FriendProgressItem GetResult();
}

public abstract class PlayerProgressionRetrieverFactory
{
	public abstract IPlayerProgressionRetriever CreateRetriever( ProgressAuthenticatorInterface authenticator, FriendProgressItem friend, IProgressResponseDecoder decoder );
}
