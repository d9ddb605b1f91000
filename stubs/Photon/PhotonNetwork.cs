// Stands in for Photon PUN's PhotonNetwork: a game's server run inside this process, with this client in it.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public enum ConnectionState
{
    Disconnected,
    Connected
}

public enum ClientState
{
    PeerCreated,
    ConnectedToMaster,
    JoinedLobby,
    Joined,
    Disconnected
}

public enum CloudRegionCode
{
    none
}

public class ServerSettings
{
    public CloudRegionCode PreferredRegion;

    /// <summary>The in-process server has no regions.</summary>
    public static CloudRegionCode BestRegionCodeInPreferences
    {
        get
        {
            return CloudRegionCode.none;
        }
    }
}

/// <summary>
/// Offline mode runs locally: connected, master client, player ID -1, and CreateRoom/JoinRoom make a room
/// with this player alone. ConnectUsingSettings connects at once to the in-process server, whose lobby
/// holds the rooms this client created and those a test added (AddLobbyRoom). Rooms are joined, created
/// and left at once; PUN's callbacks (OnConnectedToMaster, OnJoinedLobby, OnReceivedRoomListUpdate,
/// OnCreatedRoom, OnJoinedRoom, OnLeftRoom, OnDisconnectedFromPhoton, OnPhotonPlayerConnected, ...)
/// are queued and delivered in the next frame (never the frame that queued them), from a DontDestroyOnLoad
/// PhotonHandler's Update, to the GameObjects in SendMonoMessageTargets or, while that is null, to every
/// live MonoBehaviour's GameObject.
/// Disconnect in offline mode is the exception: OnDisconnectedFromPhoton is raised at once, as PUN does.
/// In an online room, every 1/sendRateOnSerialize s, the views this client owns are written (SentPackets).
/// </summary>
public static class PhotonNetwork
{
    /// <summary>An RPC sent in an online room for the other clients (targetPlayer set: for that player alone).</summary>
    public class SentRpc
    {
        public PhotonView view;
        public string methodName;
        public PhotonTargets target;
        public PhotonPlayer targetPlayer;
        public object[] parameters;

        public SentRpc(PhotonView view, string methodName, PhotonTargets target, PhotonPlayer targetPlayer, object[] parameters)
        {
            this.view = view;
            this.methodName = methodName;
            this.target = target;
            this.targetPlayer = targetPlayer;
            this.parameters = parameters;
        }
    }

    /// <summary>What a view this client owns wrote in an online room at one send tick.</summary>
    public class SentPacket
    {
        public PhotonView view;
        public object[] data;

        public SentPacket(PhotonView view, object[] data)
        {
            this.view = view;
            this.data = data;
        }
    }

    class PendingCallback
    {
        public int frame;
        public string methodName;
        public object[] args;
    }

    public static HashSet<GameObject> SendMonoMessageTargets;
    public static bool automaticallySyncScene;
    public static int sendRateOnSerialize = 10;
    public static ServerSettings PhotonServerSettings = new ServerSettings();

    /// <summary>Every RPC sent in an online room whose targets include other clients, in order.</summary>
    public static List<SentRpc> SentRpcs = new List<SentRpc>();

    /// <summary>Every packet written in an online room, in order.</summary>
    public static List<SentPacket> SentPackets = new List<SentPacket>();

    static bool offline;
    static ClientState state = ClientState.PeerCreated;
    static Room currentRoom;
    static PhotonPlayer localPlayer = new PhotonPlayer(true, -1, string.Empty);
    static List<Room> serverRooms = new List<Room>();
    static int lastViewId;
    static List<PendingCallback> pending = new List<PendingCallback>();
    static PhotonHandler handler;
    static float nextSerialize;

    static bool onMaster
    {
        get
        {
            return !offline && (state == ClientState.ConnectedToMaster || state == ClientState.JoinedLobby);
        }
    }

    public static bool offlineMode
    {
        get
        {
            return offline;
        }
        set
        {
            if (value == offline) { return; }
            if (value && connected)
            {
                Debug.LogError("PhotonNetwork.offlineMode can't be set while connected");
                return;
            }
            offline = value;
            currentRoom = null;
            localPlayer.ID = -1;
            state = ClientState.Disconnected;
            if (offline) { Queue("OnConnectedToMaster"); }
        }
    }

    public static bool connected
    {
        get
        {
            return offline || state == ClientState.ConnectedToMaster || state == ClientState.JoinedLobby || state == ClientState.Joined;
        }
    }

    public static ConnectionState connectionState
    {
        get
        {
            return connected ? ConnectionState.Connected : ConnectionState.Disconnected;
        }
    }

    public static ClientState connectionStateDetailed
    {
        get
        {
            if (offline) { return currentRoom != null ? ClientState.Joined : ClientState.ConnectedToMaster; }
            return state;
        }
    }

    public static bool inRoom
    {
        get
        {
            return currentRoom != null;
        }
    }

    public static bool isMasterClient
    {
        get
        {
            return offline || (currentRoom != null && currentRoom.MasterClient == localPlayer);
        }
    }

    public static Room room
    {
        get
        {
            return currentRoom;
        }
    }

    public static PhotonPlayer player
    {
        get
        {
            return localPlayer;
        }
    }

    public static PhotonPlayer[] playerList
    {
        get
        {
            return currentRoom != null ? currentRoom.players.ToArray() : new PhotonPlayer[] { localPlayer };
        }
    }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (connected && !offline)
        {
            Debug.LogWarning("ConnectUsingSettings: already connected");
            return false;
        }
        offline = false;
        currentRoom = null;
        localPlayer.ID = -1;
        state = ClientState.ConnectedToMaster;
        Debug.Log("PhotonNetwork: connected to the in-process server, game version " + gameVersion);
        Queue("OnConnectedToMaster");
        return true;
    }

    public static bool JoinLobby()
    {
        if (!onMaster)
        {
            Debug.LogError("JoinLobby: not connected to the master server");
            return false;
        }
        state = ClientState.JoinedLobby;
        Queue("OnJoinedLobby");
        Queue("OnReceivedRoomListUpdate");
        return true;
    }

    /// <summary>The visible rooms of the lobby, while in it.</summary>
    public static RoomInfo[] GetRoomList()
    {
        List<RoomInfo> list = new List<RoomInfo>();
        if (!offline && state == ClientState.JoinedLobby)
        {
            foreach (Room r in serverRooms)
            {
                if (r.IsVisible) { list.Add(r); }
            }
        }
        return list.ToArray();
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (roomOptions == null) { roomOptions = new RoomOptions(); }
        if (offline)
        {
            return JoinOfflineRoom(roomName, roomOptions);
        }
        if (!onMaster)
        {
            Debug.LogError("CreateRoom: not connected to the master server");
            return false;
        }
        if (roomName == null) { roomName = Guid.NewGuid().ToString(); }
        if (FindServerRoom(roomName) != null)
        {
            Queue("OnPhotonCreateRoomFailed", new object[] { (short)32766, "A game with the same name already exists" });
            return true;
        }
        Room r = new Room { Name = roomName, MaxPlayers = roomOptions.MaxPlayers, IsOpen = roomOptions.IsOpen, IsVisible = roomOptions.IsVisible };
        serverRooms.Add(r);
        Enter(r);
        Queue("OnCreatedRoom");
        Queue("OnJoinedRoom");
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        if (offline)
        {
            return JoinOfflineRoom(roomName, new RoomOptions());
        }
        if (!onMaster)
        {
            Debug.LogError("JoinRoom: not connected to the master server");
            return false;
        }
        Room r = FindServerRoom(roomName);
        if (r == null)
        {
            Queue("OnPhotonJoinRoomFailed", new object[] { (short)32758, "Game does not exist" });
        }
        else if (!r.IsOpen)
        {
            Queue("OnPhotonJoinRoomFailed", new object[] { (short)32764, "Game closed" });
        }
        else if (r.MaxPlayers > 0 && r.PlayerCount >= r.MaxPlayers)
        {
            Queue("OnPhotonJoinRoomFailed", new object[] { (short)32765, "Game full" });
        }
        else
        {
            Enter(r);
            Queue("OnJoinedRoom");
        }
        return true;
    }

    public static bool LeaveRoom(bool becomeInactive = true)
    {
        if (currentRoom == null)
        {
            Debug.LogWarning("LeaveRoom: not in a room");
            return false;
        }
        Exit();
        Queue("OnLeftRoom");
        return true;
    }

    public static void Disconnect()
    {
        if (offline)
        {
            offline = false;
            currentRoom = null;
            localPlayer.ID = -1;
            state = ClientState.Disconnected;
            SendMonoMessage("OnDisconnectedFromPhoton");
            return;
        }
        if (!connected) { return; }
        if (currentRoom != null) { Exit(); }
        state = ClientState.Disconnected;
        Queue("OnDisconnectedFromPhoton");
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data = null)
    {
        if (currentRoom == null && !offline)
        {
            Debug.LogError("PhotonNetwork.Instantiate " + prefabName + ": not in a room");
            return null;
        }
        return Spawn(prefabName, position, rotation, localPlayer.ID, data);
    }

    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        if (currentRoom == null && !offline)
        {
            Debug.LogError("PhotonNetwork.InstantiateSceneObject " + prefabName + ": not in a room");
            return null;
        }
        if (!isMasterClient)
        {
            Debug.LogError("PhotonNetwork.InstantiateSceneObject " + prefabName + ": only the master client may");
            return null;
        }
        return Spawn(prefabName, position, rotation, 0, data);
    }

    public static void Destroy(PhotonView targetView)
    {
        if (targetView != null) { Destroy(targetView.gameObject); }
    }

    /// <summary>In an online room only the owner or the master client may destroy a networked object.</summary>
    public static void Destroy(GameObject targetGo)
    {
        if (targetGo == null) { return; }
        PhotonView view = targetGo.GetComponent<PhotonView>();
        if (currentRoom != null && !offline && view != null && !view.isMine && !isMasterClient)
        {
            Debug.LogError("PhotonNetwork.Destroy " + targetGo.name + ": neither its owner nor the master client");
            return;
        }
        UnityEngine.Object.Destroy(targetGo);
    }

    internal static PhotonPlayer FindPlayer(int id)
    {
        if (id == 0) { return null; }
        if (id == localPlayer.ID) { return localPlayer; }
        if (currentRoom != null)
        {
            foreach (PhotonPlayer p in currentRoom.players)
            {
                if (p.ID == id) { return p; }
            }
        }
        return null;
    }

    // Tests only: what other players do on the server.

    /// <summary>Tests only: another player's room appears in the lobby, with playerCount players in it.</summary>
    public static Room AddLobbyRoom(string name, int playerCount, int maxPlayers)
    {
        Room r = new Room { Name = name, MaxPlayers = maxPlayers };
        for (int i = 0; i < playerCount; i++)
        {
            r.players.Add(new PhotonPlayer(false, r.nextActorId++, string.Empty));
        }
        serverRooms.Add(r);
        if (!offline && state == ClientState.JoinedLobby) { Queue("OnReceivedRoomListUpdate"); }
        return r;
    }

    /// <summary>Tests only: a room of the lobby closes.</summary>
    public static bool RemoveLobbyRoom(string name)
    {
        Room r = FindServerRoom(name);
        if (r == null || r == currentRoom) { return false; }
        serverRooms.Remove(r);
        if (!offline && state == ClientState.JoinedLobby) { Queue("OnReceivedRoomListUpdate"); }
        return true;
    }

    /// <summary>Tests only: another player joins the room this client is in.</summary>
    public static PhotonPlayer AddOtherPlayer(string nickName)
    {
        if (currentRoom == null || offline)
        {
            Debug.LogError("AddOtherPlayer: not in an online room");
            return null;
        }
        PhotonPlayer other = new PhotonPlayer(false, currentRoom.nextActorId++, nickName);
        currentRoom.players.Add(other);
        Queue("OnPhotonPlayerConnected", other);
        return other;
    }

    /// <summary>Tests only: another player leaves the room this client is in; the master client passes on if it was that player.</summary>
    public static bool RemoveOtherPlayer(PhotonPlayer other)
    {
        if (currentRoom == null || other == localPlayer || !currentRoom.players.Contains(other)) { return false; }
        bool wasMaster = currentRoom.MasterClient == other;
        currentRoom.players.Remove(other);
        Queue("OnPhotonPlayerDisconnected", other);
        if (wasMaster) { Queue("OnMasterClientSwitched", currentRoom.MasterClient); }
        return true;
    }

    /// <summary>Tests only: a fresh server and client, nothing pending.</summary>
    public static void Reset()
    {
        offline = false;
        state = ClientState.PeerCreated;
        currentRoom = null;
        localPlayer = new PhotonPlayer(true, -1, string.Empty);
        serverRooms.Clear();
        SentRpcs.Clear();
        SentPackets.Clear();
        nextSerialize = 0;
        pending.Clear();
        SendMonoMessageTargets = null;
        automaticallySyncScene = false;
        lastViewId = 0;
    }

    static bool JoinOfflineRoom(string roomName, RoomOptions roomOptions)
    {
        if (currentRoom != null)
        {
            Debug.LogError("PhotonNetwork: already in a room");
            return false;
        }
        currentRoom = new Room { Name = roomName ?? "offline room", MaxPlayers = roomOptions.MaxPlayers, IsOpen = roomOptions.IsOpen, IsVisible = roomOptions.IsVisible };
        currentRoom.players.Add(localPlayer);
        Queue("OnCreatedRoom");
        Queue("OnJoinedRoom");
        return true;
    }

    static Room FindServerRoom(string name)
    {
        return serverRooms.Find(r => r.Name == name);
    }

    static void Enter(Room r)
    {
        localPlayer.ID = r.nextActorId++;
        r.players.Add(localPlayer);
        currentRoom = r;
        state = ClientState.Joined;
    }

    static void Exit()
    {
        currentRoom.players.Remove(localPlayer);
        if (currentRoom.players.Count == 0) { serverRooms.Remove(currentRoom); }
        currentRoom = null;
        localPlayer.ID = -1;
        if (!offline) { state = ClientState.ConnectedToMaster; }
    }

    static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, int ownerId, object[] data)
    {
        GameObject prefab = Resources.Load<GameObject>(prefabName);
        if (prefab == null)
        {
            Debug.LogError("PhotonNetwork: no prefab " + prefabName + " in Resources");
            return null;
        }
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
        foreach (PhotonView view in go.GetComponentsInChildren<PhotonView>(true))
        {
            view.viewID = ++lastViewId;
            view.ownerId = ownerId;
            view.instantiationData = data;
        }
        return go;
    }

    static void Queue(string methodName, params object[] args)
    {
        pending.Add(new PendingCallback { frame = Time.frameCount, methodName = methodName, args = args });
        if (handler == null)
        {
            GameObject go = new GameObject("PhotonMono");
            UnityEngine.Object.DontDestroyOnLoad(go);
            handler = go.AddComponent<PhotonHandler>();
        }
    }

    /// <summary>Delivers the callbacks queued before this frame (PhotonHandler calls it each frame).</summary>
    internal static void DispatchPending()
    {
        List<PendingCallback> due = pending.FindAll(c => c.frame < Time.frameCount);
        pending.RemoveAll(c => c.frame < Time.frameCount);
        foreach (PendingCallback callback in due)
        {
            SendMonoMessage(callback.methodName, callback.args);
        }
    }

    /// <summary>
    /// In an online room, once every 1/sendRateOnSerialize s, writes each view this client owns through its
    /// components' OnPhotonSerializeView and keeps what they wrote (PhotonHandler calls it each frame).
    /// </summary>
    internal static void RunViewUpdate()
    {
        if (!inRoom || offline || Time.time < nextSerialize) { return; }
        nextSerialize = Time.time + 1f / sendRateOnSerialize;
        foreach (PhotonView view in UnityEngine.Object.FindObjectsOfType<PhotonView>())
        {
            if (!view.isMine) { continue; }
            PhotonStream stream = new PhotonStream(true, null);
            view.Serialize(stream, localPlayer);
            object[] data = stream.ToArray();
            if (data.Length > 0) { SentPackets.Add(new SentPacket(view, data)); }
        }
    }

    /// <summary>Calls the method of that name on every component of the target GameObjects that has one.</summary>
    static void SendMonoMessage(string methodName, params object[] args)
    {
        List<GameObject> targets = new List<GameObject>();
        if (SendMonoMessageTargets != null)
        {
            targets.AddRange(SendMonoMessageTargets);
        }
        else
        {
            foreach (UnityEngine.MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<UnityEngine.MonoBehaviour>())
            {
                if (!targets.Contains(mb.gameObject)) { targets.Add(mb.gameObject); }
            }
        }
        foreach (GameObject go in targets)
        {
            if (go == null || !go.activeInHierarchy) { continue; }
            foreach (UnityEngine.MonoBehaviour mb in go.GetComponents<UnityEngine.MonoBehaviour>())
            {
                MethodInfo method = FindMethod(mb.GetType(), methodName, args.Length);
                if (method == null) { continue; }
                try
                {
                    method.Invoke(mb, method.GetParameters().Length == 0 ? null : args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogError(e.InnerException);
                }
            }
        }
    }

    static MethodInfo FindMethod(Type type, string methodName, int argCount)
    {
        for (; type != null && type != typeof(UnityEngine.MonoBehaviour); type = type.BaseType)
        {
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                int count = method.GetParameters().Length;
                if (method.Name == methodName && (count == 0 || count == argCount)) { return method; }
            }
        }
        return null;
    }
}

/// <summary>Delivers PhotonNetwork's queued callbacks and writes the views each frame.</summary>
public class PhotonHandler : UnityEngine.MonoBehaviour
{
    void Update()
    {
        PhotonNetwork.DispatchPending();
        PhotonNetwork.RunViewUpdate();
    }
}
