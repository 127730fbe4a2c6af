// Stand-in for the Photon cloud (its rooms and the other players in them), kept in this process. Join and
// Leave are this stand-in's host API, not Photon's: the example's `join` / `leave` commands and the tests
// use them to bring remote players to the local player's table. Remote players have no client of their own,
// so they send nothing, and a room closes when the local player leaves it.
using System.Collections.Generic;
using UnityEngine;

public static class PhotonCloud
{
    internal static List<Room> rooms = new List<Room>();

    // A remote player enters the room the local player is in, if it is open and has a free seat.
    public static bool Join(string name, int coins, int level)
    {
        Room room = PhotonNetwork.room;
        if (room == null)
        {
            Debug.Log("Photon cloud: " + name + " cannot join, the local player is in no room");
            return false;
        }
        if (!room.open)
        {
            Debug.Log("Photon cloud: " + name + " cannot join, room " + room.name + " is closed");
            return false;
        }
        if (room.playerCount >= room.maxPlayers)
        {
            Debug.Log("Photon cloud: " + name + " cannot join, room " + room.name + " is full");
            return false;
        }
        if (Find(room, name) != null)
        {
            Debug.Log("Photon cloud: " + name + " is already in room " + room.name);
            return false;
        }
        PhotonPlayer player = new PhotonPlayer(name, false);
        player.customProperties["DisplayName"] = name;
        player.customProperties["BC_COIN"] = coins;
        player.customProperties["LEVEL"] = level;
        room.players.Add(player);
        Debug.Log("Photon cloud: " + name + " joined room " + room.name);
        PhotonNetwork.Receive(room, () => Engine.Send("OnPhotonPlayerConnected", player));
        return true;
    }

    // A remote player leaves the local player's room.
    public static bool Leave(string name)
    {
        Room room = PhotonNetwork.room;
        PhotonPlayer player = room == null ? null : Find(room, name);
        if (player == null)
        {
            Debug.Log("Photon cloud: no remote player " + name + " in the local player's room");
            return false;
        }
        room.players.Remove(player);
        Debug.Log("Photon cloud: " + name + " left room " + room.name);
        PhotonNetwork.Receive(room, () => Engine.Send("OnPhotonPlayerDisconnected", player));
        return true;
    }

    internal static int CountRemotePlayers()
    {
        int count = 0;
        foreach (Room room in rooms)
        {
            foreach (PhotonPlayer player in room.players)
            {
                if (!player.isLocal)
                {
                    count++;
                }
            }
        }
        return count;
    }

    // The oldest open, visible room with a free seat, or null.
    internal static Room FindRandomRoom()
    {
        foreach (Room room in rooms)
        {
            if (room.open && room.visible && room.playerCount < room.maxPlayers)
            {
                return room;
            }
        }
        return null;
    }

    // A new room, or null when the name is taken. A null name gets a unique one, as the server assigns.
    internal static Room Create(string name, bool visible, bool open, int maxPlayers)
    {
        if (name == null)
        {
            name = System.Guid.NewGuid().ToString();
        }
        foreach (Room existing in rooms)
        {
            if (existing.name == name)
            {
                return null;
            }
        }
        Room room = new Room(name, visible, open, maxPlayers);
        rooms.Add(room);
        return room;
    }

    // The room closes; its remote players, who have no client of their own, go with it.
    internal static void Close(Room room)
    {
        rooms.Remove(room);
        room.players.Clear();
    }

    private static PhotonPlayer Find(Room room, string name)
    {
        foreach (PhotonPlayer player in room.players)
        {
            if (!player.isLocal && player.name == name)
            {
                return player;
            }
        }
        return null;
    }
}
