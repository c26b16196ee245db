/// <summary>
/// State of one progress retrieval, polled until it is no longer in progress.
/// </summary>
public enum ProgressRetrieveStatus
{
	RetrieveInProgress,
	RetrieveSucceeded,
	RetrieveFailed,
	RetrieveNotAuthenticated
}
