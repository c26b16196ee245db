/// <summary>
/// The kind of custom authentication used when connecting.
/// </summary>
/// \ingroup publicApi
public enum CustomAuthenticationType : byte
{
    /// <summary>A custom authentication service.</summary>
    Custom = 0,
    /// <summary>Authentication through Steam.</summary>
    Steam = 1,
    /// <summary>Authentication through Facebook.</summary>
    Facebook = 2,
    /// <summary>No custom authentication.</summary>
    None = 255
}
