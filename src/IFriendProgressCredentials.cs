using System;
using System.Collections.Generic;

/// <summary>
/// Credentials for the progress service, valid until ExpiryTimeUtc, sent as request headers.
/// </summary>
public interface IFriendProgressCredentials
{
	DateTime ExpiryTimeUtc { get; }
	Dictionary<string, string> CreateHeaders();
}
