/// <summary>
/// The receipt server's answer (its reply text is parsed by name), or None when there was no answer.
/// </summary>
public enum ReceiptVerifyReturnCode
{
	None,
	ReceiptVerified,
	TestReceipt,
	InvalidReceipt,
	InvalidRequest,
	FailedToContactPlatformReceiptServer,
	UnrecognisedResponse
}
