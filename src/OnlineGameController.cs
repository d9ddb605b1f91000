/*
 * Coordinates a Photon room across scenes: it keeps a table of connected players and their pawns,
 * refreshed every two seconds and on join or leave events, and routes scene changes through RPCs.
 * Moves started outside the "Map" scene wait until the master client has counted a request from
 * every player. Other RPCs pull a joining player into the sender's current room, or make one
 * chosen player exit online play. Awake registers the single instance on Core and keeps it across
 * scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon;
using System;

public class OnlineGameController : Photon.MonoBehaviour {

    public Sprite player;
    public PlayerInfo[] playersInfo;
    /// <summary>
    /// Maps each PhotonPlayer owner to its Player component; entries are overwritten, never
    /// removed, on each refresh.
    /// </summary>
    ExitGames.Client.Photon.Hashtable playerPawns = new ExitGames.Client.Photon.Hashtable();
    public List<WaitPlayer> waitPlayerScene = new List<WaitPlayer>();
    /// <summary>
    /// Keeps the RefreshPlayers loop running; OnDestroy clears it to end the loop.
    /// </summary>
    bool isUpdated = true;

    /// <summary>
    /// Runs on the master client. WaitPlayer equality compares only the scene, so each scene gets
    /// one counter. Each call adds one; with three players, the third call for "Cave" reaches 3,
    /// clears all counters and tells everyone to load it.
    /// </summary>
    [PunRPC]
    public void AddDictionaryWaitScene(string nameLevel)
    {
        if (!waitPlayerScene.Contains(new WaitPlayer(nameLevel, 0)))
        { waitPlayerScene.Add(new WaitPlayer(nameLevel, 0)); }

        foreach(WaitPlayer w in waitPlayerScene)
        {
            if(w.scene == nameLevel)
            {
                w.nnplayer++;
                if (w.nnplayer == PhotonNetwork.room.PlayerCount) {

                    // Clearing the list during the foreach is only valid because of the break that
                    // follows.
                    waitPlayerScene.Clear();
                    photonView.RPC("_GoToScene", PhotonTargets.All, nameLevel);
                    break;
                }
            }
        }
    }

    public void FollowPlayerenterRoom()
    {
        // Sends the spot one unit in front of the local player to the others, so they can be
        // placed beside this player.
        photonView.RPC("_FollowPlayerenterRoom", PhotonTargets.Others, Core.player.transform.position + Core.player.transform.forward);
    }

    [PunRPC]
    public void _FollowPlayerenterRoom(Vector3 pos, PhotonMessageInfo info)
    {
        StartCoroutine(WaitToMovePlayer(pos, info));
    }

    /// <summary>
    /// After a 0.1 s delay, finds the sender's current room in the player table; when the local
    /// player is in a different room, moves it there and to the sent position.
    /// </summary>
    IEnumerator WaitToMovePlayer(Vector3 pos, PhotonMessageInfo info)
    {
        yield return new WaitForSeconds(0.1f);
        ProceduralRoom proceduralRoom = null;
        foreach (PlayerInfo p in playersInfo)
        {
            if (p.pp == info.sender && p.player != null)
            {
                proceduralRoom = p.player.curentRoom;
                break;
            }
        }
        // If the sender has no entry or no pawn, proceduralRoom stays null, and that null is
        // compared and assigned as it stands.
        if (Core.player.curentRoom != proceduralRoom)
        {
            Core.player.curentRoom = proceduralRoom;
            Core.player.SetPosintin(pos);
        }
    }

    public void RemoveWaitingPlayer(string nameLevel)
    {
        photonView.RPC("_RemoveWaitingPlayer", PhotonTargets.MasterClient, nameLevel);
    }

    [PunRPC]
    public void _RemoveWaitingPlayer(string nameLevel)
    {
        foreach (WaitPlayer w in waitPlayerScene)
        {
            if (w.scene == nameLevel) { w.nnplayer--; }
        }
    }

    public void Awake()
    {
        // Removes the "(Clone)" suffix Unity adds to instantiated objects, so the object name
        // stays the same across spawns.
        name = name.Replace("(Clone)", string.Empty);
        Core.onlineGame = this;
        DontDestroyOnLoad(this);
    }

    public void Start()
    {
        StartCoroutine(RefreshPlayers());
        // Registering the GameObject lets Photon deliver its callback messages, such as
        // OnPhotonPlayerConnected, to this component.
        PhotonNetwork.SendMonoMessageTargets.Add(this.gameObject);
    }

    public void OnDestroy()
    {
        isUpdated = false;
        StopAllCoroutines();
        PhotonNetwork.SendMonoMessageTargets.Remove(this.gameObject);
    }

    IEnumerator RefreshPlayers()
    {
        while (isUpdated)
        {
            RefreshPlayersTable();
            yield return new WaitForSeconds(2f);
        }
    }

    public void GoToScene(string nameLevel)
    {
        // With no room, the scene loads only locally. In "Map", everyone loads at once. Anywhere
        // else, the request goes to the master client, which waits for all players.
        if (!PhotonNetwork.inRoom) { _GoToScene(nameLevel); return; }
        if (Core.gameManager.Scene == "Map")
        {
            photonView.RPC("_GoToScene", PhotonTargets.All, nameLevel);
        }
        else
        {
            photonView.RPC("AddDictionaryWaitScene", PhotonTargets.MasterClient, nameLevel);
        }
    }

    [PunRPC]
    public void _GoToScene(string nameLevel)
    {
        Core.gameManager.GoToPhotonScene(nameLevel);
    }

    public void GoStart()
    {
        if (!PhotonNetwork.inRoom) { _GoStart(); return; }
        photonView.RPC("_GoStart", PhotonTargets.All);
    }

    [PunRPC]
    public void _GoStart()
    {
        Core.gameManager.GoPhotonStart();
    }

    public void GoLastScene()
    {
        if (!PhotonNetwork.inRoom) { _GoLastScene(); return; }
        photonView.RPC("_GoLastScene", PhotonTargets.All);
    }

    [PunRPC]
    public void _GoLastScene()
    {
        Core.gameManager.GoLastPhotonScene();
    }

    /// <summary>
    /// Rebuilds playersInfo in the order of PhotonNetwork.playerList, fills in each player's pawn
    /// and view id where one exists, then orders the array by view id, highest first.
    /// </summary>
    public void RefreshPlayersTable()
    {
        GameObject[] playerObjects = GameObject.FindGameObjectsWithTag("Player");
        int nnplayers = PhotonNetwork.room.PlayerCount;
        for (int i = 0; i < playerObjects.Length; i++)
        {
            Player p = playerObjects[i].GetComponent<Player>();
            if (p != null)
            {
                if (p.photonView.owner != null)
                {
                    // Tagged objects without a Player component or an owner are skipped.
                    playerPawns[p.photonView.owner] = p;
                }
            }
        }
        playersInfo = new PlayerInfo[nnplayers];
        for (int i = 0; i < nnplayers; i++)
        {
            PhotonPlayer pp = PhotonNetwork.playerList[i];
            playersInfo[i].pp = pp;
            Player p = (Player)playerPawns[pp];
            // A player with no pawn yet keeps only pp, and its id is left at the array's default
            // value.
            if (p == null) { continue; }
            playersInfo[i].id = p.photonView.viewID;
            playersInfo[i].player = p;
        }
        int[] viewIds = new int[nnplayers];
        for (int i = 0; i < nnplayers; i++) { viewIds[i] = playersInfo[i].id; }
        // Array.Sort with a key array reorders playersInfo by the matching viewIds ascending;
        // reversing makes it descending, so ids 3, 7, 5 end as 7, 5, 3.
        Array.Sort(viewIds, playersInfo);
        Array.Reverse(playersInfo);
    }

    public void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        Debug.Log("Disconnect: " + otherPlayer);

        if (GameUI.messageBox != null)
        {
            GameUI.messageBox.Show("Disconnect: " + otherPlayer, player);
        }
        RefreshPlayersTable();

    }

    public void OnPhotonPlayerConnected(PhotonPlayer otherPlayer)
    {
        Debug.Log("Connect: " + otherPlayer);
        if (GameUI.messageBox != null)
        {
            GameUI.messageBox.Show("Connect: " + otherPlayer, player);
        }
        RefreshPlayersTable();
    }

    public void DisconnectPlayer(PlayerInfo player)
    {
        // Targets only that player's client, which then runs the HUD's exit-online action.
        photonView.RPC("_DisconnectPlayer", player.pp);
    }

    [PunRPC]
    public void _DisconnectPlayer()
    {
        Core.hud.ExitOnlineClick();
    }

}
