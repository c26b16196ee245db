/// <summary>
/// Fake retriever that adds each deltaTime to a running total. Once the total is strictly greater
/// than duration, every call decodes a fixed sample JSON into the decoder's item and reports
/// success. With a duration of 0, the first update with a positive delta succeeds.
/// </summary>
public class ProgressionRetrieverStub : IPlayerProgressionRetriever
{
	string responseString = "{\"PlayerName\":\"Sample Player\",\"MaxDistrict\":\"0\",\"MaxTower\":\"1\",\"MaxFloor\":\"3\"}";
	IProgressResponseDecoder responseDecoder;
	float duration;
    float timeElapsed;

	public ProgressionRetrieverStub( string playerID, IProgressResponseDecoder decoder, float timeToComplete )
	{
		responseDecoder = decoder;
	    duration = timeToComplete;
	}

	public override ProgressRetrieveStatus Update ( float deltaTime )
	{
		timeElapsed += deltaTime;
		if( timeElapsed > duration )
		{
			responseDecoder.Decode( responseString );
			return ProgressRetrieveStatus.RetrieveSucceeded;
		}
		return ProgressRetrieveStatus.RetrieveInProgress;
	}
	
	public override FriendProgressItem GetResult ()
	{
		return responseDecoder.GetItem();
	}
}
