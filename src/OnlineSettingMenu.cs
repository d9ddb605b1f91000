/*
 * Keeps the lobby settings panel in sync with the current online players. Each time the panel is
 * enabled it shows the player count against the room's maximum. It then matches the pooled
 * PlayerList rows one-to-one with Core.onlineGame.playersInfo, creating rows when there are too
 * few and hiding the extra ones. Close and ExitLobby hand control back to Core.hud.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class OnlineSettingMenu : MonoBehaviour
{
    public PlayerList playerListPref;
    public Transform container;

    public Text count;

    /// <summary>
    /// Rows are kept and reused across enables instead of being destroyed, so the list only ever
    /// grows.
    /// </summary>
    public List<PlayerList> playerLists = new List<PlayerList>();

    public void OnEnable()
    {
        count.text = PhotonNetwork.playerList.Length + " / " + PhotonNetwork.room.MaxPlayers;

        PlayerInfo[] players = Core.onlineGame.playersInfo;

        // The loop runs to the longer of the two lists. With 3 players and 5 rows, rows 0–2 are
        // refilled and shown and rows 3–4 are hidden. With 5 players and 3 rows, two new rows are
        // instantiated and added.
        int max = Mathf.Max(players.Length, playerLists.Count);

        for (int i = 0; i < max; i++)
        {
            if (players.Length > i && playerLists.Count > i)
            {
                playerLists[i].SetPayerList(players[i], this);
                playerLists[i].gameObject.SetActive(true);
                
            }else if (players.Length > i && playerLists.Count <= i)
            {
                PlayerList playerList = Instantiate(playerListPref, container).GetComponent<PlayerList>();
                playerList.SetPayerList(players[i], this);
                playerLists.Add(playerList);
            } else if(players.Length <= i && playerLists.Count > i)
            {
                playerLists[i].gameObject.SetActive(false);
            }

        }
    }

    public void Close()
    {
        Core.hud.HUD.SetActive(true);
        Core.hud.OnlineSettingMenu.SetActive(false);
    }

    public void ExitLobby()
    {
        Core.hud.ShowExitOnline();
    }
}
