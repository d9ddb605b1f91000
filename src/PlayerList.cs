/*
 * Shows one lobby row with a player's nickname and a kick button, and forwards a kick to
 * Core.onlineGame.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerList : MonoBehaviour
{
    public Text Nmae;
    public GameObject Disconnect;

    private PlayerInfo player;

    private OnlineSettingMenu menu;

    public void SetPayerList(PlayerInfo player, OnlineSettingMenu menu)
    {
        this.player = player;
        Nmae.text = player.pp.NickName;
        // The kick button appears only for the master client, and never on the master client's own
        // row.
        if (PhotonNetwork.isMasterClient && player.pp != PhotonNetwork.player)
        {
            Disconnect.SetActive(true);
        }
        else
        {
            Disconnect.SetActive(false);
        }

        this.menu = menu;
    }

    public void DisconnectPlayer()
    {
        Core.onlineGame.DisconnectPlayer(player);
        // Rebuilds the whole list after the kick so the rows match the updated player info.
        menu.OnEnable();
    }

}
