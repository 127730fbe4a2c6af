// Stand-in for Photon Unity Networking's client (PhotonNetwork, its connection states and its peer).
// It talks to the in-process cloud of PhotonCloud.cs. Answers and events come in on a later frame through
// one incoming queue, which holds them while isMessageQueueRunning is false, as PUN's dispatch does.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum PeerState
{
    PeerCreated,
    Connecting,
    ConnectedToMaster,
    JoinedLobby,
    Joining,
    Joined,
    Leaving,
}

public class NetworkingPeer
{
    public string ServerAddress
    {
        // This is a fixed description, unlike PUN, where this gives the address of the server the
        // peer is connected to.
        get { return "in-process Photon cloud stand-in"; }
    }
}

public static class PhotonNetwork
{
    public static bool automaticallySyncScene = false;

    private static PeerState state = PeerState.PeerCreated;
    private static PhotonPlayer localPlayer = new PhotonPlayer("", true);
    private static Room currentRoom = null;
    private static bool messageQueueRunning = true;
    private static NetworkingPeer peer = new NetworkingPeer();
    private static List<Incoming> incoming = new List<Incoming>();

    // A message from the server: delivered once it has arrived (a later frame) and the queue runs.
    // A message about a room is dropped when the client is no longer in that room.
    private class Incoming
    {
        public Room room;
        public Action deliver;
        public bool arrived;
    }

    public static PeerState connectionStateDetailed
    {
        get { return state; }
    }

    public static bool connected
    {
        get { return state != PeerState.PeerCreated && state != PeerState.Connecting; }
    }

    public static bool connecting
    {
        get { return state == PeerState.Connecting; }
    }

    public static bool connectedAndReady
    {
        get { return state == PeerState.ConnectedToMaster || state == PeerState.JoinedLobby || state == PeerState.Joined; }
    }

    public static NetworkingPeer networkingPeer
    {
        get { return peer; }
    }

    public static PhotonPlayer player
    {
        get { return localPlayer; }
    }

    public static string playerName
    {
        get { return localPlayer.name; }
        set { localPlayer.name = value; }
    }

    public static Room room
    {
        get { return currentRoom; }
    }

    public static bool isMasterClient
    {
        get { return currentRoom != null && currentRoom.masterClient == localPlayer; }
    }

    public static int countOfPlayers
    {
        // This adds the local player to the remote players held in this process, whereas PUN
        // reports the count that the master server sends at intervals.
        get { return (connected ? 1 : 0) + PhotonCloud.CountRemotePlayers(); }
    }

    public static int countOfRooms
    {
        // Every room held in this process is counted, hidden ones included, while PUN takes this
        // figure from the master server's statistics.
        get { return PhotonCloud.rooms.Count; }
    }

    public static bool isMessageQueueRunning
    {
        get { return messageQueueRunning; }
        set
        {
            messageQueueRunning = value;
            if (value)
            {
                Engine.Post(DispatchIncoming);
            }
        }
    }

    public static bool ConnectUsingSettings(string version)
    {
        if (state != PeerState.PeerCreated)
        {
            Debug.Log("Photon: ConnectUsingSettings ignored, the client is " + state);
            return false;
        }
        Debug.Log("Photon: connecting (version " + version + ")");
        state = PeerState.Connecting;
        // The lobby is always joined after the master connection here, whereas PUN joins it only
        // while autoJoinLobby is true. The three messages arrive together on the next frame and
        // are delivered in this order.
        Receive(null, () =>
        {
            state = PeerState.ConnectedToMaster;
            Engine.Send("OnConnectedToPhoton");
        });
        Receive(null, () =>
        {
            state = PeerState.JoinedLobby;
            Engine.Send("OnJoinedLobby");
        });
        Receive(null, () => Engine.Send("OnReceivedRoomListUpdate"));
        return true;
    }

    // The connection ends at once (a new connect may start right away); the callback comes later.
    public static void Disconnect()
    {
        if (state == PeerState.PeerCreated)
        {
            Debug.Log("Photon: Disconnect ignored, not connected");
            return;
        }
        Debug.Log("Photon: disconnect");
        if (currentRoom != null)
        {
            PhotonCloud.Close(currentRoom);
            currentRoom = null;
        }
        state = PeerState.PeerCreated;
        incoming = new List<Incoming>();
        Receive(null, () => Engine.Send("OnDisconnectedFromPhoton"));
    }

    public static bool JoinRandomRoom()
    {
        if (!CanEnterRoom("JoinRandomRoom"))
        {
            return false;
        }
        state = PeerState.Joining;
        Receive(null, () =>
        {
            Room found = PhotonCloud.FindRandomRoom();
            if (found == null)
            {
                state = PeerState.JoinedLobby;
                Engine.Send("OnPhotonRandomJoinFailed");
                return;
            }
            Enter(found);
            Engine.Send("OnJoinedRoom");
        });
        return true;
    }

    public static bool CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers)
    {
        if (!CanEnterRoom("CreateRoom"))
        {
            return false;
        }
        state = PeerState.Joining;
        Receive(null, () =>
        {
            Room created = PhotonCloud.Create(roomName, isVisible, isOpen, maxPlayers);
            if (created == null)
            {
                state = PeerState.JoinedLobby;
                Engine.Send("OnPhotonCreateRoomFailed");
                return;
            }
            Enter(created);
            Engine.Send("OnCreatedRoom");
            Engine.Send("OnJoinedRoom");
        });
        return true;
    }

    public static bool LeaveRoom()
    {
        if (currentRoom == null)
        {
            Debug.Log("Photon: LeaveRoom ignored, not in a room");
            return false;
        }
        Debug.Log("Photon: leaving room " + currentRoom.name);
        PhotonCloud.Close(currentRoom);
        currentRoom = null;
        state = PeerState.Leaving;
        Receive(null, () =>
        {
            state = PeerState.ConnectedToMaster;
            Engine.Send("OnLeftRoom");
        });
        Receive(null, () =>
        {
            state = PeerState.JoinedLobby;
            Engine.Send("OnJoinedLobby");
        });
        return true;
    }

    private static bool CanEnterRoom(string operation)
    {
        if (currentRoom != null || !connectedAndReady)
        {
            Debug.Log("Photon: " + operation + " ignored, the client is " + state);
            return false;
        }
        return true;
    }

    private static void Enter(Room entered)
    {
        entered.players.Add(localPlayer);
        if (entered.masterClient == null)
        {
            entered.masterClient = localPlayer;
        }
        currentRoom = entered;
        state = PeerState.Joined;
        Debug.Log("Photon: joined room " + entered.name);
    }

    // Queues a message from the server. It arrives on the next frame and is delivered then, in order,
    // unless the queue is stopped; a stopped queue holds it until it runs again.
    internal static void Receive(Room aboutRoom, Action deliver)
    {
        Incoming message = new Incoming();
        message.room = aboutRoom;
        message.deliver = deliver;
        incoming.Add(message);
        Engine.Post(() =>
        {
            message.arrived = true;
            DispatchIncoming();
        });
    }

    private static void DispatchIncoming()
    {
        while (messageQueueRunning && incoming.Count > 0 && incoming[0].arrived)
        {
            Incoming message = incoming[0];
            incoming.RemoveAt(0);
            if (message.room != null && message.room != currentRoom)
            {
                continue;
            }
            try
            {
                message.deliver();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
