/// <summary>
/// Active cloud region code in this client.
/// </summary>
public enum CloudRegionCode
{
    /// <summary>
    /// Numeric values are explicit, so reordering members does not change the values.
    /// </summary>
    eu = 0,
    us = 1,
    asia = 2,
    jp = 3,
    none = 4,
}
/// <summary>
/// Available server (types) for internally used field "server".
/// </summary>
public enum ServerConnection
{
    MasterServer = 0,
    GameServer = 1,
    NameServer = 2,
}
/// <summary>
/// Set of values for PhotonNetwork.connectionState.
/// </summary>
public enum ConnectionState
{
    Disconnected = 0,
    Connecting = 1,
    Connected = 2,
    Disconnecting = 3,
    InitializingApplication = 4,
}
