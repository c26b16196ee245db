/// <summary>
/// A secifies all Cloud Server regions with AppIDs.
/// The value is available as PhotonNetwork.CloudRegion.
/// </summary>
/// \ingroup publicApi
public enum CloudServerRegion
{
    /// <summary>Best region. Fastest overall.</summary>
    /// \ingroup publicApi
    EU = 0,
    /// <summary>USA, West Coast.</summary>
    /// \ingroup publicApi
    US = 1,
    /// <summary>Fastest Asian servers.</summary>
    /// \ingroup publicApi
    Asia = 2,
    /// <summary>Currently on East Asia (more locations later). Still in Beta! Please report your pings and experiences.</summary>
    /// \ingroup publicApi
    Japan = 3,
}
