using System;

/// <summary>
/// Reasons why a client lost or could not open its connection.
/// </summary>
/// \ingroup publicApi
public enum DisconnectCause
{
    /// <summary>The connection attempt failed.</summary>
    ExceptionOnConnect = 1023,
    /// <summary>The connection attempt was refused by a security check.</summary>
    SecurityExceptionOnConnect = 1022,
    /// <summary>The client timed out.</summary>
    [Obsolete("Replaced by clearer: DisconnectByClientTimeout")]
    TimeoutDisconnect = 1040,
    /// <summary>The client timed out.</summary>
    DisconnectByClientTimeout = 1040,
    /// <summary>Receiving data failed.</summary>
    InternalReceiveException = 1039,
    /// <summary>The server timed out the client.</summary>
    [Obsolete("Replaced by clearer: DisconnectByServerTimeout")]
    DisconnectByServer = 1041,
    /// <summary>The server timed out the client.</summary>
    DisconnectByServerTimeout = 1041,
    /// <summary>The server logic dropped the client.</summary>
    DisconnectByServerLogic = 1043,
    /// <summary>The server has reached its user limit.</summary>
    DisconnectByServerUserLimit = 1042,
    /// <summary>Some other exception occurred.</summary>
    Exception = 1026,
    /// <summary>The chosen region is not valid for this application.</summary>
    InvalidRegion = 32756,
    /// <summary>The maximum number of concurrent users was reached.</summary>
    MaxCcuReached = 32757
}
