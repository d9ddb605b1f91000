/*
 * One room-list row: it decodes the room name into a display name and a password, shows the
 * password marker when that password is non-empty, and shows occupancy such as 2/4.
 */
using UnityEngine;
using UnityEngine.UI;

public class NetRoom : MonoBehaviour
{
    public Text title;
    public Text nnplayers;
    public GameObject password;

    public bool havePassword;
    public RoomInfo roomInfo;
    /// <summary>
    /// OnlineMenu sets this whenever a list refresh sees the room and clears it afterwards; rows
    /// still false at that point are destroyed.
    /// </summary>
    public bool Updated { get; set; }

    public void SetRoom(RoomInfo roomInfo)
    {
        RoomName roomName = new RoomName(roomInfo.Name);
        this.roomInfo = roomInfo;
        title.text = roomName.name;
        if(roomName.password != string.Empty) { havePassword = true; password.SetActive(true); }
        else { havePassword = false; password.SetActive(false); }
        nnplayers.text = roomInfo.PlayerCount + "/" + roomInfo.MaxPlayers;
    }
}
