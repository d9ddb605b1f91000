/*
 * Reads the password stored in a room's JSON-encoded name, opens the prompt, and joins that room
 * only when the typed text matches exactly; otherwise it plays the alarm sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputPassword : MonoBehaviour
{
    string password;
    RoomInfo room;
    public InputField pas;

    public void SetInputPassword(RoomInfo room)
    {
        this.room = room;
        RoomName roomName = JsonCore.JsonController.JsonStringToClass<RoomName>(room.Name);
        password = roomName.password;
       
        gameObject.SetActive(true);
    }

    public void Aplay()
    {

        if (password == pas.text) { Core.sound.AudioTap(); Core.online.JoinRoom(room.Name); }
        else { Core.sound.AudioAlarm(); }
    }

    public void Cancel()
    {
        gameObject.SetActive(false);
    }
}
