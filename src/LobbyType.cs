/// <summary>Types of lobbies.</summary>
public enum LobbyType : byte
{
    /// <summary>Standard lobby.</summary>
    Default = 0,
    /// <summary>Lobby that supports SQL-like filtering of rooms.</summary>
    SqlLobby = 2,
}
