/*
 * Lists the Photon lobby's rooms as NetRoom rows, filtered by a name substring. Each refresh adds
 * rows for new visible rooms that are not full, updates the rows it sees and marks them, then
 * destroys every row left unmarked. Clicking a row joins the room directly, or opens the password
 * prompt for rooms that have one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class OnlineMenu : MonoBehaviour
{
    public GameObject CreateRoomMenu;
    public GameObject Connecting;
    public InputPassword inputPassword;

    public Transform container;
    public GameObject roomPrefab;

    public InputField search;

    List<NetRoom> roomItems = new List<NetRoom>();

    public void CreateRoom()
    {
        Core.sound.AudioTap();
        CreateRoomMenu.SetActive(true);
    }

    void OnEnable()
    {
        Connecting.SetActive(true);
        Core.online.Connect();
        // This must follow Core.online.Connect, which replaces the callback target set.
        PhotonNetwork.SendMonoMessageTargets.Add(gameObject);
        PhotonNetwork.JoinLobby();
    }

    void OnDisable()
    {
        PhotonNetwork.SendMonoMessageTargets.Remove(gameObject);
    }

    public void SearchRoom()
    {
        Core.sound.AudioTap();
        OnReceivedRoomListUpdate();
    }

    /// <summary>
    /// Photon calls this when the lobby's room list changes; SearchRoom also calls it to apply the
    /// filter.
    /// </summary>
    void OnReceivedRoomListUpdate()
    {
        RoomInfo[] rooms = PhotonNetwork.GetRoomList();

        foreach (RoomInfo room in rooms)
        {
            // The filter matches against the decoded display name, so rooms that fail it are never
            // marked and are removed below.
            if (search.text == string.Empty || new RoomName(room.Name).name.Contains(search.text))
            {
                RoomReceived(room);
            }
        }

        RemoveOldRooms();
    }

    void RoomReceived(RoomInfo room)
    {
        // Rows are matched by the raw, JSON-encoded Photon name.
        int index = roomItems.FindIndex(x => x.roomInfo.Name == room.Name);

        if (index == -1 && room.IsVisible && room.PlayerCount < room.MaxPlayers)
        {
            GameObject roomOject = Instantiate(roomPrefab, container);
            NetRoom netRoom = roomOject.GetComponent<NetRoom>();

            roomItems.Add(netRoom);

            index = roomItems.Count - 1;

            // The index is looked up at click time because removing rows shifts the positions of
            // the rest.
            roomOject.GetComponent<Button>().onClick.AddListener(() => onItemClick(roomItems.IndexOf(netRoom)));

            netRoom.SetRoom(room);

        }

        if (index != -1)
        {
            NetRoom netRoom = roomItems[index];

            // A row whose stored info shows the room as full is left unmarked here, so
            // RemoveOldRooms deletes it.
            if (netRoom.roomInfo.MaxPlayers <= netRoom.roomInfo.PlayerCount) { return; }

            netRoom.SetRoom(room);

            netRoom.Updated = true;
        }

        RectTransform tr = container.GetComponent<RectTransform>();
        Vector2 size = container.GetComponent<RectTransform>().sizeDelta;
        
        // Moves the list container down by half its height each time a room is processed.
        tr.localPosition = new Vector3(0, -size.y / 2, 0);


    }

    void RemoveOldRooms()
    {
        // Rows are first collected into a separate list, because removing from roomItems while
        // enumerating it would throw.
        List<NetRoom> removeRooms = new List<NetRoom>();

        foreach (NetRoom room in roomItems)
        {
            if (!room.Updated)
            {
                removeRooms.Add(room);
            }
            else
            {
                room.Updated = false;
            }
        }

        foreach (NetRoom room in removeRooms)
        {
            GameObject roomOject = room.gameObject;
            roomItems.Remove(room);
            Destroy(roomOject);
        }

        removeRooms.Clear();
    }

    public void onItemClick(int index)
    {
        Core.sound.AudioTap();
        NetRoom netRoom = roomItems[index];
        // Checks fullness again, using the stored info, before joining or opening the password
        // prompt.
        if (netRoom.roomInfo.MaxPlayers <= netRoom.roomInfo.PlayerCount) { return; }
        if (netRoom.havePassword) { inputPassword.SetInputPassword(netRoom.roomInfo); return; }            
        Core.online.JoinRoom(netRoom.roomInfo.Name);
    }

    public void Close()
    {
        PhotonNetwork.Disconnect();
        Connecting.SetActive(false);
        Core.hud.CloseOnline();
    }
}
