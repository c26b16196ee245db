using ExitGames.Client.Photon;


/// \ingroup publicApi
public enum ConnectionState
{
    // server connection
    /// <summary>Not connected to a server but also no connect attempt pending (being offline at start is a NetworkState like this, too)</summary>
    /// <remarks>
    /// The state Disconnected can have more meaning, if the client was previously connected.
    /// There were network issue or the server might have actively disconencted the client. See DisconnectCause.
    /// </remarks>
    /// \ingroup publicApi
    Disconnected = 0,
    /// <summary>The low level connection to a server is established. What's next depends on the used server, so follow-up logic is up to the developer (e.g. sent authenticate).</summary>
    /// \ingroup publicApi
    Connecting,
    /// <summary>Used on Master Server. This client is now connected to the Nameserver. Depending on the AppID and PhotonServerSettings, clients might need to authenticate.</summary>
    /// \ingroup publicApi
    Connected,
    /// <summary>This client is disconnecting from a (temporary) server.. Up next is Disconnected.</summary>
    /// \ingroup publicApi
    Disconnecting,
    /// <summary>Transition between servers is running. Typically this is done, when switching servers (so NameServer was involved).</summary>
    /// \ingroup publicApi
    InitializingApplication
}
