/// <summary>
/// State of one progress post; SaveInvalid when no request is in flight.
/// </summary>
public enum ProgressSaveStatus
{
	SaveInvalid,
	SaveInProgress,
	SaveSucceeded,
	SaveFailed,
	SaveNotAuthenticated
}
