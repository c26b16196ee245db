/*
 * Placeholder credentials that send a fixed debug override header only on the Windows editor,
 * Windows player or Windows web player; every other platform gets an empty header set.
 * ExpiryTimeUtc is only stored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ProgressCredentialsPcStub : IFriendProgressCredentials
{
    public DateTime ExpiryTimeUtc { get; set; }

    public Dictionary<string, string> CreateHeaders()
    {
        if (Application.platform != RuntimePlatform.WindowsEditor &&
            Application.platform != RuntimePlatform.WindowsPlayer &&
            Application.platform != RuntimePlatform.WindowsWebPlayer)
        {
            return new Dictionary<string, string>();
        }
        return new Dictionary<string, string>
        {
            {
                "X-Auth-DebugOverrideKey",
                "NT-Debug-Server-Override"
            }
        };
    }
}
