// Stands in for Photon PUN's RoomInfo, Room, RoomOptions and TypedLobby.
using System.Collections.Generic;

/// <summary>A room as the lobby lists it.</summary>
public class RoomInfo
{
    public string Name;
    public int MaxPlayers;
    public bool IsOpen = true;
    public bool IsVisible = true;

    /// <summary>Players in the room, in the order they joined; the master client has the lowest ID.</summary>
    internal List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal int nextActorId = 1;

    public int PlayerCount
    {
        get
        {
            return players.Count;
        }
    }

    internal PhotonPlayer MasterClient
    {
        get
        {
            PhotonPlayer master = null;
            foreach (PhotonPlayer p in players)
            {
                if (master == null || p.ID < master.ID) { master = p; }
            }
            return master;
        }
    }
}

/// <summary>The room this client is in.</summary>
public class Room : RoomInfo
{
}

public class RoomOptions
{
    public bool IsVisible = true;
    public bool IsOpen = true;
    public byte MaxPlayers;
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}
