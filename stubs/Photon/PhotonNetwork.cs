// Stand-in for Photon's PhotonNetwork: an in-process lobby with no network. Connecting joins the
// lobby at once; joining or creating a room sends OnJoinedRoom / OnCreatedRoom to the running
// scripts; as on Photon's server, a room name already taken is refused. rooms holds the lobby's
// rooms, so a test can list rooms held by other players.
using System.Collections.Generic;
using UnityEngine;

public enum PhotonLogLevel
{
    ErrorsOnly,
    Informational,
    Full
}

public enum PeerState
{
    PeerCreated,
    JoinedLobby,
    Joined
}

public class RoomInfo
{
    public string name;
    public int playerCount;
}

public class RoomOptions
{
    public int maxPlayers;
}

public class TypedLobby
{
}

public static class PhotonNetwork
{
    public static PhotonLogLevel logLevel;
    public static bool automaticallySyncScene;
    public static PeerState connectionStateDetailed = PeerState.PeerCreated;
    public static string playerName = string.Empty;
    public static readonly List<RoomInfo> rooms = new List<RoomInfo>();

    public static bool connectedAndReady
    {
        get { return connectionStateDetailed != PeerState.PeerCreated; }
    }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        Debug.Log("Photon: connected, game version " + gameVersion);
        connectionStateDetailed = PeerState.JoinedLobby;
        return true;
    }

    public static RoomInfo[] GetRoomList()
    {
        return rooms.ToArray();
    }

    public static bool JoinRoom(string roomName)
    {
        RoomInfo room = rooms.Find(r => r.name == roomName);
        if (room == null)
        {
            return false;
        }
        room.playerCount++;
        connectionStateDetailed = PeerState.Joined;
        Engine.Broadcast("OnJoinedRoom");
        return true;
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (rooms.Exists(r => r.name == roomName))
        {
            Debug.Log("Photon: create room failed, " + roomName + " is taken");
            return false;
        }
        rooms.Add(new RoomInfo { name = roomName, playerCount = 1 });
        connectionStateDetailed = PeerState.Joined;
        Engine.Broadcast("OnCreatedRoom");
        Engine.Broadcast("OnJoinedRoom");
        return true;
    }

    public static void LoadLevel(string levelName)
    {
        Application.LoadLevel(levelName);
    }
}
