/// <summary>
/// Builds one ProgressionRetrieverStub per request with the response delay given at construction.
/// The authenticator is not passed on, and from the friend only its playerID is handed to the stub.
/// </summary>
public class ProgressionRetrieverStubFactory : PlayerProgressionRetrieverFactory
{
    private float responseTime;
	public ProgressionRetrieverStubFactory(float duration)
	{ 
        responseTime = duration;
	}

	public override IPlayerProgressionRetriever CreateRetriever( ProgressAuthenticatorInterface authenticator, FriendProgressItem friend, IProgressResponseDecoder decoder )
	{
		IPlayerProgressionRetriever retriever = new ProgressionRetrieverStub( friend.playerID, decoder, responseTime );
		return retriever;
	}
}
