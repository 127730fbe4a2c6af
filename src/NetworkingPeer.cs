/// <summary>This enum is used in PUN to differentiate how a new room gets entered (it's used internally for the join process).</summary>
internal enum JoinType
{
    /// <summary>Used internally when creating a room.</summary>
    CreateGame = 0,
    /// <summary>Used internally when joining a room.</summary>
    JoinGame = 1,
    /// <summary>Used internally when joining any room from the matchmaking process.</summary>
    JoinRandomGame = 2,
    /// <summary>Used internally when creating a room on demand (while joining a room or when joining a random one).</summary>
    JoinOrCreateOnDemand = 3,
}
/// <summary>
/// Options for the matchmaking rules used when joining a random room.
/// </summary>
public enum MatchmakingMode : byte
{
    /// <summary>
    /// Fills up rooms (oldest first) to get players together as fast as possible. Default.
    /// </summary>
    FillRoom = 0,
    /// <summary>
    /// Distributes players across available rooms sequentially but takes filter into account.
    /// </summary>
    SerialMatching = 1,
    /// <summary>
    /// Distributes players randomly across available rooms.
    /// </summary>
    RandomMatching = 2,
}
/// <summary>
/// Types of custom authentication supported by Photon.
/// </summary>
public enum CustomAuthenticationType : byte
{
    /// <summary>
    /// None is 255 rather than 0, so the enum's default value is Custom, not None.
    /// </summary>
    None = 255,
    Custom = 0,
    /// <summary>
    /// Steam and Facebook are the fixed provider codes 1 and 2.
    /// </summary>
    Steam = 1,
    Facebook = 2,
}
/// <summary>Levels of logging detail used in PUN.</summary>
public enum PhotonLogLevel
{
    /// <summary>
    /// Values rise with detail: 0 logs errors only and 2 logs everything.
    /// </summary>
    ErrorsOnly = 0,
    Informational = 1,
    Full = 2,
}
