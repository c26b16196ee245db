/*
 * Builds a progress retriever for one friend by sending a store request. The request puts the
 * friend's player ID, including its network, in the query string, adds credential headers and
 * applies a response timeout.
 */
using UnityEngine;
using System.Collections;

public class ProgressionRetrieverFromWWWFactory : PlayerProgressionRetrieverFactory
{
    private string PlayerStoreURL;
    /// <summary>
    /// The constructor always overwrites this default.
    /// </summary>
    private float responseTimeout = 3.0f;
    
    public ProgressionRetrieverFromWWWFactory(string URL, float timeout)
    {
    	PlayerStoreURL = URL;
        responseTimeout = timeout;
    }
    
    public override IPlayerProgressionRetriever CreateRetriever(ProgressAuthenticatorInterface authenticator, FriendProgressItem friend, IProgressResponseDecoder inDecoder)
	{
        if (authenticator != null && ! authenticator.HasValidCredentials)
        {
            // Give up
            "Must have valid credentials at this point to load progress, aborting query.".LogErrorTime();
            // Callers must handle null, which is returned when credentials are invalid and no
            // request is sent.
            return null;
        }

        string requestURL = PlayerStoreURL + "?playerId=" + friend.PlayerIDWithNetwork;

        Hashtable headers = new Hashtable();
        if (authenticator != null)
        {
            foreach (var header in authenticator.CurrentCredentials.CreateHeaders())
            {
                // A null header value is sent as the literal text dummy instead.
                headers.Add(header.Key, header.Value ?? "dummy");
            }
        }

        WWW request = new WWW(requestURL, new byte[1], headers);
        
        IPlayerProgressionRetriever result = new ProgressionRetrieverFromWWW(request, inDecoder, responseTimeout);
        
        return result;
    }
}
