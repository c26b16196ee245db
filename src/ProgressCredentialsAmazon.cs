/*
 * Credentials for the progress server; the authenticator fills in the identity fields.
 * CreateHeaders turns all four string values into X-Auth request headers and sends an empty string
 * for any that is null.
 */
using System;
using System.Collections.Generic;

public class ProgressCredentialsAmazon : IFriendProgressCredentials
{
	public string IdProvider { get; set; }
	public string PlayerId { get; set; }
    public string AccessId { get; set; }
    public string SecretKey { get; set; }
    public DateTime ExpiryTimeUtc { get; set; }
    public Dictionary<string, string> CreateHeaders()
    {
		return new Dictionary<string, string>
		{
			{
				"X-Auth-Prov",
				this.IdProvider ?? string.Empty
			},
			{
				"X-Auth-ID",
				this.PlayerId ?? string.Empty
			},
			{
				"X-Auth-AID",
				this.AccessId ?? string.Empty
			},
			{
				"X-Auth-SKey",
				this.SecretKey ?? string.Empty
			}
		};
    }
}
