/*
 * Wraps Photon connection, room creation and joining in coroutines that connect first when needed.
 * The game starts in offline mode; Connect leaves it and polls until the client connects or falls
 * back to disconnected. Rooms are named with a RoomName JSON string that holds the display name
 * and the password. Photon callbacks spawn the online game controller when a room is joined; on
 * disconnect they destroy it and return to offline mode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon;

public class OnlineManager : Photon.PunBehaviour
{
    public static bool statusLoading = false;

    /// <summary>
    /// Passed to ConnectUsingSettings as the game version.
    /// </summary>
    public string version = "0.01";

    public static bool offlineMode
    {
        get
        {
            return PhotonNetwork.offlineMode;
        }
        set
        {
            PhotonNetwork.offlineMode = value;
        }
    }

    void Awake()
    {
        // Starting offline lets Photon calls work locally before any server connection exists.
        offlineMode = true;
        PhotonNetwork.automaticallySyncScene = true;

        name = name.Replace("(Clone)", string.Empty);
    }

    public void Connect()
    {
        // Replaces any earlier callback targets with a new set holding only this object;
        // OnlineMenu adds itself after calling Connect, so that order must stay.
        PhotonNetwork.SendMonoMessageTargets = new HashSet<GameObject>();
        PhotonNetwork.SendMonoMessageTargets.Add(gameObject);
        StartCoroutine(_Connect());
    }

    void ConnectUsingSettings()
    {
        PhotonNetwork.ConnectUsingSettings(version);
        PhotonNetwork.PhotonServerSettings.PreferredRegion = ServerSettings.BestRegionCodeInPreferences;

        PhotonNetwork.player.NickName = Core.pis.nickName;
    }

    IEnumerator _Connect()
    {
        // Offline mode counts as connected, so it is ended with Disconnect before going online.
        if (offlineMode)
        {
            PhotonNetwork.Disconnect();
        }

        offlineMode = false;

        // The player's nickname is set in ConnectUsingSettings.
        if (!PhotonNetwork.connected) { ConnectUsingSettings(); }
        
        while(!PhotonNetwork.connected)
        {
            Debug.Log(PhotonNetwork.connectionState);
            // Stops waiting once the state drops back to Disconnected, so a failed attempt does
            // not poll forever; otherwise the state is checked once a second.
            if (PhotonNetwork.connectionState == ConnectionState.Disconnected) { Debug.Log("WTF"); yield break; }
            yield return new WaitForSeconds(1);
        }
    }

    public void JoinRoom(string nameRoom)
    {
        StartCoroutine(_JoinRoom(nameRoom));
    }

    IEnumerator _JoinRoom(string nameRoom)
    {
        if (!PhotonNetwork.connected) { yield return StartCoroutine(_Connect()); }
        // JoinRoom returns true when the request was sent, not when the room was entered; the
        // start scene loads at that point.
        if (PhotonNetwork.JoinRoom(nameRoom))
        {
            Core.gameManager.GoStart();
        }
        yield return new WaitForSeconds(1f);
    }

    public void CreateRoom(string nameRoom, byte nnplayer, string password)
    {
        StartCoroutine(_CreateRoom(nameRoom, nnplayer, password));
    }

    IEnumerator _CreateRoom(string nameRoom, byte nnplayer, string password)
    {
        if (!PhotonNetwork.connected) { yield return StartCoroutine(_Connect()); }
        RoomOptions roomOptions = new RoomOptions()
        {
            MaxPlayers = nnplayer,
            IsOpen = true,
            IsVisible = true
        };
        // The display name and the password are serialized together into the room's Photon name,
        // which others decode to list and check it.
        RoomName roomName = new RoomName(nameRoom, password);
        if (PhotonNetwork.CreateRoom(roomName.GetRoonJson(), roomOptions, TypedLobby.Default))
        {
            Core.gameManager.GoStart();
        }
        yield return new WaitForSeconds(1f);
    }

    public void CreateRoomEmpty()
    {
        RoomOptions roomOptions = new RoomOptions();
        PhotonNetwork.CreateRoom("Empty", roomOptions, TypedLobby.Default);
    }

    public override void OnConnectedToMaster()
    {
        Debug.Log("OnConnectedToMaster");
    }

    public override void OnDisconnectedFromPhoton()
    {
       
        // The controller is destroyed and the error shown only when an online session was active;
        // offline mode is restored in either case.
        if (Core.onlineGame != null)
        {
            PhotonNetwork.Destroy(Core.onlineGame.gameObject);
            Core.hud.ShowOops();
        }
        offlineMode = true;
        Debug.Log("OnDisconnectedFromPhoton");
        
    }

    public override void OnJoinedLobby()
    {
        Debug.Log("OnJoinedLobby");
    }

    public override void OnJoinedRoom()
    {
        Debug.Log("OnJoinedRoom");
        // Each client creates its game controller only after it is inside a room.
        Core.gameManager.SpawnOnlineGameConntroller();
    }
 }
