// Stand-in for Photon's data types: PhotonPlayer, Room, PhotonMessageInfo, PhotonStream, PhotonTargets and
// ExitGames' Hashtable (the custom-properties table). Custom properties set here are seen by everyone at
// once, as the cloud of this stand-in lives in the same process.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    // A missing key reads as null; assigning a key sets or overwrites it.
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get
            {
                object value;
                TryGetValue(key, out value);
                return value;
            }
            set { base[key] = value; }
        }
    }
}

public class PhotonPlayer
{
    public string name;
    public bool isLocal;
    private ExitGames.Client.Photon.Hashtable properties = new ExitGames.Client.Photon.Hashtable();

    internal PhotonPlayer(string name, bool isLocal)
    {
        this.name = name;
        this.isLocal = isLocal;
    }

    public ExitGames.Client.Photon.Hashtable customProperties
    {
        get { return properties; }
    }

    public void SetCustomProperties(ExitGames.Client.Photon.Hashtable propertiesToSet)
    {
        Room.Merge(properties, propertiesToSet);
    }

    public override string ToString()
    {
        return "'" + name + "'" + (isLocal ? " (local)" : "");
    }
}

public class Room
{
    public string name;
    public int maxPlayers;
    public bool open;
    public bool visible;
    internal List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal PhotonPlayer masterClient;
    private ExitGames.Client.Photon.Hashtable properties = new ExitGames.Client.Photon.Hashtable();

    internal Room(string name, bool visible, bool open, int maxPlayers)
    {
        this.name = name;
        this.visible = visible;
        this.open = open;
        this.maxPlayers = maxPlayers;
    }

    public int playerCount
    {
        get { return players.Count; }
    }

    public ExitGames.Client.Photon.Hashtable customProperties
    {
        get { return properties; }
    }

    public void SetCustomProperties(ExitGames.Client.Photon.Hashtable propertiesToSet)
    {
        Merge(properties, propertiesToSet);
    }

    // As in Photon, a null value removes the key.
    internal static void Merge(ExitGames.Client.Photon.Hashtable target, ExitGames.Client.Photon.Hashtable changes)
    {
        foreach (KeyValuePair<object, object> entry in changes)
        {
            if (entry.Value == null)
            {
                target.Remove(entry.Key);
            }
            else
            {
                target[entry.Key] = entry.Value;
            }
        }
    }

    public override string ToString()
    {
        return "Room '" + name + "' " + playerCount + "/" + maxPlayers + (open ? " open" : " closed");
    }
}

public enum PhotonTargets
{
    All,
    AllViaServer,
}

public class PhotonMessageInfo
{
    public PhotonPlayer sender;

    public PhotonMessageInfo(PhotonPlayer sender)
    {
        this.sender = sender;
    }
}

// Only the type: no view of the game is observed.
public class PhotonStream
{
}
