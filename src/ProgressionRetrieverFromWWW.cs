/*
 * Wraps one WWW request and a decoder so that a caller can poll the request each frame and then
 * read the decoded FriendProgressItem.
 */
#define NT_NOT_GOLDMASTER
using UnityEngine;

public class ProgressionRetrieverFromWWW : IPlayerProgressionRetriever
{
    private WWW				www;
    private IProgressResponseDecoder	decoder;
    private float			duration;
    private float  			timeElapsed;
    
    public ProgressionRetrieverFromWWW(WWW inWWW, IProgressResponseDecoder inDecoder, float timeToComplete)
    {
        decoder = inDecoder;
        duration = timeToComplete;
        www = inWWW;
    }
        
    public override ProgressRetrieveStatus Update(float deltaTime)
    {
        timeElapsed += deltaTime;
    	// An error takes precedence over completion and timeout: one beginning with 403 gives
    	// RetrieveNotAuthenticated, and any other gives RetrieveFailed.
    	if(!string.IsNullOrEmpty(www.error))
	    {
            return www.error.StartsWith("403") ? ProgressRetrieveStatus.RetrieveNotAuthenticated : ProgressRetrieveStatus.RetrieveFailed;
        }
    	if(www.isDone)
	    {
	        decoder.Decode(www.text.ToString());
	        return ProgressRetrieveStatus.RetrieveSucceeded;
	    }
    	// For example, with a 3-second duration and 0.016-second frames, the timeout is reached on
    	// the 188th call if the request has not finished.
    	if(timeElapsed >= duration)
	    {
	        return ProgressRetrieveStatus.RetrieveFailed;
	    }
    	return ProgressRetrieveStatus.RetrieveInProgress;
    }
    
    public override FriendProgressItem GetResult()
	{
        return decoder.GetItem();
    }
}
