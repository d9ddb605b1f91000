/*
 * Collects a room name, a player limit and a password, and passes them to the online manager to
 * create a room, or clears and hides the form.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreateRoomMenu : MonoBehaviour
{
    public InputField nameRoom;
    public Dropdown nnplayers;
    public InputField passwordField;

    public void Apply()
    {
        if (nameRoom.text == string.Empty)
        {
            Core.sound.AudioAlarm();
            return;
        }

        Core.sound.AudioTap();
        // The dropdown index is offset by two, so index 0 means two players and index 2 means
        // four.
        int maxPlayers = nnplayers.value + 2;
        Core.online.CreateRoom(nameRoom.text, (byte)maxPlayers, passwordField.text);
       
    }

    public void Close()
    {
        Core.sound.AudioTap();
        nameRoom.text = string.Empty;
        passwordField.text = string.Empty;
        gameObject.SetActive(false);
    }

}
