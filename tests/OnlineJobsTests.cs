/*
 * xUnit tests for online play. They belong to the shared "Engine" collection, so xUnit never runs
 * them in parallel with the other engine tests that touch the same static state. Each test builds
 * a scene through OnlineKit, PlayerKit or FloorKit, adds lobby rooms or remote players to
 * PhotonNetwork, steps frames and then inspects menus, Core state and PhotonNetwork.SentRpcs.
 * Remote behaviour is simulated in two ways: ExecuteRpc calls that name another player as sender,
 * and one view's written stream fed into another view's Read.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Online co-op (issue 11) through the Photon stand-in: the online menu, creating and joining a room,
// play in a room, and what is synced by RPC and serialization.
[Collection("Engine")]
public class OnlineJobsTests
{
    /// <summary>
    /// Same step as the other kits, so Engine.Run and PlayerKit.Run measure time alike.
    /// </summary>
    const float dt = OnlineKit.dt;

    [Fact]
    public void OnlineBoxOpensMenuThatConnectsListsSearchesAndCloses()
    {
        GameUI ui = OnlineKit.Scene();
        // Three lobby rooms: an open one with 1 of 4 players, a passworded one with 2 of 3, and a
        // full one with 2 of 2. The full one is expected not to be listed.
        PhotonNetwork.AddLobbyRoom(OnlineKit.Room("Alpha", ""), 1, 4);
        string bravo = OnlineKit.Room("Bravo", "pw");
        PhotonNetwork.AddLobbyRoom(bravo, 2, 3);
        PhotonNetwork.AddLobbyRoom(OnlineKit.Room("Full", ""), 2, 2);
        // The box stands two units in front of the player, so pressing Use reaches it.
        GameObject box = new GameObject("OnlineBox", typeof(Outline), typeof(OnlineBox));
        box.transform.position = Core.player.transform.position + Vector3.forward * 2;
        Engine.Run(2, dt);

        InventoryKit.Press("Use");
        OnlineMenu menu = ui.Online.GetComponent<OnlineMenu>();
        Assert.True(ui.Online.activeSelf);
        Assert.False(ui.HUD.activeSelf);
        Assert.True(GameUI.pause);
        Engine.Run(3, dt);

        Assert.False(menu.Connecting.activeSelf);
        Assert.Equal("Status: JoinedLobby", menu.Connecting.GetComponent<ConnectingDialogue>().status.text);
        // Each row reads "name count/max", with " lock" added for a passworded room. The full room
        // is left out.
        Assert.Equal(new List<string> { "Alpha 1/4", "Bravo 2/3 lock" }, OnlineKit.Rows(menu));

        // Search "o" keeps only Bravo, since neither "Alpha" nor "Full" contains an "o".
        menu.search.text = "o";
        menu.SearchRoom();
        Engine.Run(1, dt);
        Assert.Equal(new List<string> { "Bravo 2/3 lock" }, OnlineKit.Rows(menu));

        menu.search.text = string.Empty;
        // With the search cleared and Bravo gone from the lobby, the list refreshes within three
        // frames.
        PhotonNetwork.RemoveLobbyRoom(bravo);
        Engine.Run(3, dt);
        Assert.Equal(new List<string> { "Alpha 1/4" }, OnlineKit.Rows(menu));

        menu.Close();
        Engine.Run(2, dt);
        Assert.False(ui.Online.activeSelf);
        Assert.True(ui.HUD.activeSelf);
        Assert.False(GameUI.pause);
        Assert.True(PhotonNetwork.offlineMode);
    }

    [Fact]
    public void ConnectingOffersCancelAfterFiveSecondsAndHidesOnceConnected()
    {
        OnlineKit.Scene();
        ConnectingDialogue c = OnlineKit.OpenMenu().Connecting.GetComponent<ConnectingDialogue>();
        // After Reset the status reads PeerCreated, and the reopened dialogue stays up.
        PhotonNetwork.Reset();
        c.gameObject.SetActive(true);
        // At 4.5 s there is no cancel button, and after one more second (5.5 s) it shows. The test
        // places the threshold between these two times.
        PlayerKit.Run(4.5f);
        Assert.StartsWith("Connecting", c.connect.text);
        Assert.Equal("Status: PeerCreated", c.status.text);
        Assert.False(c.cancel.activeSelf);
        PlayerKit.Run(1);
        Assert.True(c.cancel.activeSelf);
        Core.online.Connect();
        Engine.Run(1, dt);
        Assert.False(c.gameObject.activeSelf);
    }

    [Fact]
    public void CreateRoomNeedsANameThenMakesMasterGoesToStartAndSpawnsController()
    {
        OnlineKit.Scene();
        OnlineMenu menu = OnlineKit.OpenMenu();
        menu.CreateRoom();
        CreateRoomMenu create = menu.CreateRoomMenu.GetComponent<CreateRoomMenu>();
        Assert.True(create.gameObject.activeSelf);
        // Applying with an empty name plays the alarm, and no room is joined.
        create.Apply();
        Assert.Same(InventoryKit.alarm, InventoryKit.LastSound());
        Engine.Run(2, dt);
        Assert.False(PhotonNetwork.inRoom);

        create.nameRoom.text = "Den";
        create.passwordField.text = "pw";
        // The test expects slider value 3 to give a room with MaxPlayers 5.
        create.nnplayers.value = 3;
        create.Apply();
        Engine.Run(3, dt);

        // RoomName parses the room's name string back into its name and password, so both travel
        // inside Room.Name.
        RoomName name = new RoomName(PhotonNetwork.room.Name);
        Assert.Equal("Den", name.name);
        Assert.Equal("pw", name.password);
        Assert.Equal(5, PhotonNetwork.room.MaxPlayers);
        Assert.True(PhotonNetwork.isMasterClient);
        Assert.Equal(Core.gameManager.Scenes[0], SceneManager.GetActiveScene().name);
        Assert.NotNull(Core.onlineGame);
        // The controller is a scene view, and the local player is its first playersInfo entry.
        Assert.True(Core.onlineGame.photonView.isSceneView);
        Assert.Same(Core.player, Core.onlineGame.playersInfo[0].player);
        Assert.True(Core.hud.exitOnlineBtn.activeSelf);
    }

    [Fact]
    public void ChoosingAPasswordRoomAsksForItThenJoins()
    {
        OnlineKit.Scene();
        string den = OnlineKit.Room("Den", "pw");
        PhotonNetwork.AddLobbyRoom(den, 1, 4);
        OnlineMenu menu = OnlineKit.OpenMenu();

        // Clicking a passworded row opens the password input. A wrong password plays the alarm and
        // doesn't join.
        OnlineKit.Row(menu, "Den").GetComponent<Button>().onClick.Invoke();
        Assert.True(menu.inputPassword.gameObject.activeSelf);
        menu.inputPassword.pas.text = "nope";
        menu.inputPassword.Aplay();
        Assert.Same(InventoryKit.alarm, InventoryKit.LastSound());
        Engine.Run(2, dt);
        Assert.False(PhotonNetwork.inRoom);

        menu.inputPassword.pas.text = "pw";
        menu.inputPassword.Aplay();
        Engine.Run(3, dt);
        Assert.Equal(den, PhotonNetwork.room.Name);
        // The lobby room had one player, so joining makes two, and the joiner is not master.
        Assert.Equal(2, PhotonNetwork.room.PlayerCount);
        Assert.False(PhotonNetwork.isMasterClient);
        Assert.Equal(Core.gameManager.Scenes[0], SceneManager.GetActiveScene().name);
        Assert.Equal(0, Core.player.typeNetwork);
    }

    [Fact]
    public void InRoomTableRefreshesAndSettingsMenuRowsGiveTheMasterAKick()
    {
        Player bobPawn;
        // Hosts a room of three and returns a remote player with its pawn, which the controller's
        // table already links.
        PhotonPlayer bob = OnlineKit.Host(3, out bobPawn);
        Assert.Same(bobPawn, OnlineKit.Info(bob).player);

        PhotonPlayer carol = PhotonNetwork.AddOtherPlayer("Carol");
        Engine.Run(2, dt);
        // A pawn whose ownerId matches the new player. The table links it only after a refresh,
        // and 21 frames (0.7 s at 30 fps) are enough for that.
        Player carolPawn = PlayerKit.NewPlayer(Vector3.left * 2);
        carolPawn.photonView.ownerId = carol.ID;
        Assert.Null(OnlineKit.Info(carol).player);
        Engine.Run(21, dt);
        Assert.Same(carolPawn, OnlineKit.Info(carol).player);

        Core.hud.ShowOnlineSetting();
        OnlineSettingMenu menu = Core.hud.OnlineSettingMenu.GetComponent<OnlineSettingMenu>();
        Assert.False(Core.hud.HUD.activeSelf);
        // Count over max: three players in a room of three.
        Assert.Equal("3 / 3", menu.count.text);
        Assert.Equal(3, menu.playerLists.Count);
        PlayerList carolRow = menu.playerLists.Find(r => r.Nmae.text == "Carol");
        // The local player's own row shows no Disconnect button, while another player's row does.
        Assert.False(menu.playerLists.Find(r => r.Nmae.text == PhotonNetwork.player.NickName).Disconnect.activeSelf);
        Assert.True(carolRow.Disconnect.activeSelf);

        carolRow.DisconnectPlayer();
        // The kick is the last RPC sent, and it targets only the kicked player.
        PhotonNetwork.SentRpc kick = PhotonNetwork.SentRpcs[PhotonNetwork.SentRpcs.Count - 1];
        Assert.Equal("_DisconnectPlayer", kick.methodName);
        Assert.Same(carol, kick.targetPlayer);

        PhotonNetwork.RemoveOtherPlayer(carol);
        Engine.Run(2, dt);
        menu.Close();
        Core.hud.ShowOnlineSetting();
        // After the player leaves, the three rows are kept, but only two stay active and the count
        // reads "2 / 3".
        Assert.Equal("2 / 3", menu.count.text);
        Assert.Equal(3, menu.playerLists.Count);
        Assert.Equal(2, menu.playerLists.FindAll(r => r.gameObject.activeSelf).Count);
    }

    [Fact]
    public void WhatAnotherPlayerSendsByRpcIsCarriedOutHere()
    {
        Player pawn;
        PhotonPlayer bob = OnlineKit.Host(4, out pawn);
        // RPCs from the remote sender run on his pawn here. The test expects item 25 in clothes
        // slot 1 to turn on clothesAll[4], and item 0 to give a weapon object whose name starts
        // with "Knife".
        pawn.photonView.ExecuteRpc("_AnimSetBool", new object[] { "Shoot", true }, bob);
        pawn.photonView.ExecuteRpc("_ChangeClothes", new object[] { 1, Core.ToByteArray(Core.inventory.GetFastItem(25)) }, bob);
        pawn.photonView.ExecuteRpc("_ChangeWeapon", new object[] { Core.ToByteArray(Core.inventory.GetFastItem(0)) }, bob);
        Assert.True(pawn.GetComponent<Animator>().GetBool("Shoot"));
        Assert.True(pawn.clothesAll[4].activeSelf);
        Assert.StartsWith("Knife", pawn.weapon.weaponObj.name);

        SimpleZombie zombie = PlayerKit.Enemy<SimpleZombie>(Vector3.forward * 20);
        ObjectInventory box = InventoryKit.Container(Vector3.back * 20);
        InventoryNetwork net = box.gameObject.AddComponent<InventoryNetwork>();
        box.gameObject.AddComponent<PhotonView>();
        Engine.Run(2, dt);
        // 30 damage from the remote is expected to leave 170 health and send _showDamage. 500
        // damage kills and sends _dead.
        zombie.photonView.ExecuteRpc("_DamageMessage", new object[] { 30f }, bob);
        Assert.Equal(170f, zombie.health);
        Assert.Contains(PhotonNetwork.SentRpcs, r => r.methodName == "_showDamage");
        zombie.photonView.ExecuteRpc("_DamageMessage", new object[] { 500f }, bob);
        Assert.True(zombie.die);
        Assert.Contains(PhotonNetwork.SentRpcs, r => r.methodName == "_dead");

        FastItem apple = Core.inventory.GetFastItem(17);
        // A remote marking the box busy hides it (visible false). Items are then added and removed
        // by their serialized bytes.
        net.photonView.ExecuteRpc("_SetBusy", new object[] { true }, bob);
        net.photonView.ExecuteRpc("_AddItem", new object[] { Core.ToByteArray(apple), false }, bob);
        Assert.False(box.visible);
        Assert.Contains(apple, box.items);
        net.photonView.ExecuteRpc("_RemoveItem", new object[] { Core.ToByteArray(apple) }, bob);
        Assert.DoesNotContain(apple, box.items);
    }

    [Fact]
    public void LeavingARoomAliveReloadsOfflineDeadShowsDeadMenuDroppedShowsOops()
    {
        Player pawn;
        OnlineKit.Host(4, out pawn);
        // _DisconnectPlayer aimed at the local player leaves the room, returns to offline mode and
        // the first scene, and removes the controller, with no Oops shown.
        Core.onlineGame.photonView.ExecuteRpc("_DisconnectPlayer", new object[0], PhotonNetwork.player);
        Engine.Run(3, dt);
        Assert.False(PhotonNetwork.inRoom);
        Assert.True(PhotonNetwork.offlineMode);
        Assert.True(Core.onlineGame == null);
        Assert.Equal(Core.gameManager.Scenes[0], SceneManager.GetActiveScene().name);
        Assert.False(Core.hud.exitOnlineBtn.activeSelf);
        Assert.False(Core.hud.Oops.activeSelf);

        OnlineKit.Host(4, out pawn);
        // Exiting while at zero health shows the dead menu instead.
        Core.player.health = 0;
        Core.hud.ExitOnlineClick();
        Engine.Run(2, dt);
        Assert.False(PhotonNetwork.inRoom);
        Assert.True(Core.hud.DeadMenu.activeSelf);

        OnlineKit.Host(4, out pawn);
        // A dropped connection shows Oops, sets isWrong and returns to offline mode.
        PhotonNetwork.Disconnect();
        Engine.Run(2, dt);
        Assert.True(Core.onlineGame == null);
        Assert.True(Core.hud.Oops.activeSelf);
        Assert.True(GameUI.isWrong);
        Assert.True(PhotonNetwork.offlineMode);
    }

    [Fact]
    public void SceneChangeWaitsForEveryPlayerAndLeavingTheWaitWithdrawsTheAsk()
    {
        Player pawn;
        PhotonPlayer bob = OnlineKit.Host(4, out pawn);
        // The master asking for a scene change waits for the others, paused. Closing the wait
        // withdraws the ask.
        Core.gameManager.GoToScene("Store");
        Engine.Run(2, dt);
        Assert.True(Core.hud.waitingPlayer.activeSelf);
        Assert.True(GameUI.pause);
        Core.hud.CloseWaitingPlayers();
        Assert.False(Core.hud.waitingPlayer.activeSelf);

        Core.gameManager.GoToScene("Store");
        Engine.Run(2, dt);
        Assert.Equal(Core.gameManager.Scenes[0], SceneManager.GetActiveScene().name);
        // The second ask loads the scene only once the remote also asks for "Store". The
        // controller survives the load and _GoToScene is sent.
        Core.onlineGame.photonView.ExecuteRpc("AddDictionaryWaitScene", new object[] { "Store" }, bob);
        Engine.Run(2, dt);
        Assert.Equal("Store", SceneManager.GetActiveScene().name);
        Assert.True(Core.onlineGame != null);
        Assert.Contains(PhotonNetwork.SentRpcs, r => r.methodName == "_GoToScene");
    }

    [Fact]
    public void ADownedPlayerIsRevivedWithUseAndTheLastOneUpGetsTheDeadMenu()
    {
        Player pawn;
        PhotonPlayer bob = OnlineKit.Host(4, out pawn);
        // The remote pawn is downed. Holding Use near it for 10.5 s revives it to 31 health,
        // removes WaitOtherPlayer and sends _WakeUp.
        pawn.photonView.ExecuteRpc("_WaitPlayers", new object[0], bob);
        Engine.Run(2, dt);
        InventoryKit.Press("Use");
        PlayerKit.Run(10.5f);
        Assert.False(pawn.wait);
        Assert.Equal(31f, pawn.health);
        Assert.Null(pawn.GetComponent<WaitOtherPlayer>());
        Assert.Contains(PhotonNetwork.SentRpcs, r => r.methodName == "_WakeUp");

        // The local player goes down while the remote is up, so no dead menu shows. It appears
        // once the remote is downed too.
        Core.player.Dead();
        Assert.Contains(PhotonNetwork.SentRpcs, r => r.methodName == "_WaitPlayers");
        Engine.Run(3, dt);
        Assert.False(Core.hud.dead);
        pawn.photonView.ExecuteRpc("_WaitPlayers", new object[0], bob);
        Engine.Run(3, dt);
        Assert.True(Core.hud.dead);
    }

    [Fact]
    public void DropsReachOthersAndAPickedUpItemIsDestroyedByItsOwner()
    {
        Player pawn;
        PhotonPlayer bob = OnlineKit.Host(4, out pawn);
        FastItem apple = Core.inventory.GetFastItem(17);
        Vector3 near = Core.player.transform.position + Vector3.forward;
        // The item is loaded from Resources by its item name and is owned by the remote. Its
        // _DropItem makes the body non-kinematic.
        GameObject bobs = Object.Instantiate(Resources.Load<GameObject>("Items/" + apple.GetItem().name), near, Quaternion.identity);
        bobs.GetComponent<PhotonView>().ownerId = bob.ID;
        bobs.GetComponent<PhotonView>().ExecuteRpc("_DropItem", new object[] { Core.ToByteArray(apple) }, bob);
        Assert.False(bobs.GetComponent<Rigidbody>().isKinematic);
        Engine.Run(2, dt);

        // Picking up the remote's item adds it here and sends _DestroyMaster to its owner. The
        // object itself remains until that owner destroys it.
        InventoryKit.Press("Use");
        PlayerKit.Run(2);
        Assert.Contains(apple, Core.pis.inventory.items);
        PhotonNetwork.SentRpc destroy = PhotonNetwork.SentRpcs.Find(r => r.methodName == "_DestroyMaster");
        Assert.Same(bob, destroy.targetPlayer);
        Assert.True(bobs != null);

        // A local drop sends _DropItem from a view owned here. When the remote then sends
        // _DestroyMaster, the object is gone by the next frame.
        InventoryScript.Instantiate(Core.inventory.GetFastItem(11), Vector3.back * 20, Quaternion.identity);
        PhotonNetwork.SentRpc drop = PhotonNetwork.SentRpcs.Find(r => r.methodName == "_DropItem");
        Assert.True(drop.view.isMine);
        drop.view.ExecuteRpc("_DestroyMaster", new object[0], bob);
        Engine.Run(1, dt);
        Assert.True(drop.view == null);
    }

    [Fact]
    public void SerializedViewsReadBackWhatTheyWrite()
    {
        Player pawn;
        PhotonPlayer bob = OnlineKit.Host(4, out pawn);
        PlayerKit.Run(1);
        // After a second the remote pawn sits two units to the right of the local player, within
        // 0.01, with equal health.
        Assert.True((Core.player.transform.position + Vector3.right * 2 - pawn.transform.position).magnitude < 0.01f);
        Assert.Equal(Core.player.health, pawn.health);

        // Sources are a, netA and ra, which are owned here. Receivers are b, netB and rb, which
        // the remote owns. b starts with a different health value.
        SimpleZombie a = PlayerKit.Enemy<SimpleZombie>(Vector3.forward * 20);
        SimpleZombie b = PlayerKit.Enemy<SimpleZombie>(Vector3.forward * 30, 50);
        ObjectInventory boxA = InventoryKit.Container(Vector3.back * 20);
        ObjectInventory boxB = InventoryKit.Container(Vector3.back * 30);
        boxA.gameObject.AddComponent<PhotonView>();
        boxB.gameObject.AddComponent<PhotonView>().ownerId = bob.ID;
        b.GetComponent<PhotonView>().ownerId = bob.ID;
        InventoryNetwork netA = boxA.gameObject.AddComponent<InventoryNetwork>();
        InventoryNetwork netB = boxB.gameObject.AddComponent<InventoryNetwork>();
        GameObject ra = new GameObject("BodyA", typeof(Rigidbody), typeof(PhotonView), typeof(RigidbodyNetwork));
        GameObject rb = new GameObject("BodyB", typeof(Rigidbody), typeof(PhotonView), typeof(RigidbodyNetwork));
        rb.GetComponent<PhotonView>().ownerId = bob.ID;
        rb.GetComponent<RigidbodyNetwork>().movePhysics = RigidbodyNetwork.MovePhysics.Lerp;
        ra.transform.position = new Vector3(40, 0, 0);
        // Bob's body at rest where his packet puts it, moved by velocity: it stays.
        GameObject rc = new GameObject("BodyC", typeof(Rigidbody), typeof(PhotonView), typeof(RigidbodyNetwork));
        rc.GetComponent<PhotonView>().ownerId = bob.ID;
        rc.GetComponent<RigidbodyNetwork>().movePhysics = RigidbodyNetwork.MovePhysics.Velocity;
        rc.transform.position = new Vector3(0, 0, 40);
        // Fed its own position with zero velocities, a body in Velocity mode stays put.
        OnlineKit.Read(rc.GetComponent<RigidbodyNetwork>(), new object[] { rc.transform.position, Quaternion.identity, Vector3.zero, Vector3.zero, 1f });
        Engine.Run(2, dt);
        a.DamageMessage(40, null);
        netA.AddItem(Core.inventory.GetFastItem(17), false);

        // Each source writes its stream and the matching receiver reads it. After one frame,
        // health, items and position match.
        OnlineKit.Read(b, OnlineKit.Write(a));
        OnlineKit.Read(netB, OnlineKit.Write(netA));
        OnlineKit.Read(rb.GetComponent<RigidbodyNetwork>(), OnlineKit.Write(ra.GetComponent<RigidbodyNetwork>()));
        Engine.Run(1, dt);
        Assert.Equal(a.health, b.health);
        Assert.Equal(a.maxHealth, b.maxHealth);
        Assert.Single(boxB.items);
        Assert.Equal(boxA.items, boxB.items);
        Assert.Equal(ra.transform.position, rb.transform.position);
        Assert.Equal(new Vector3(0, 0, 40), rc.transform.position);
    }

    [Fact]
    public void AGuestsKillingBlowDiesOnceWhenTheMasterSaysItDied()
    {
        Player p = PlayerKit.Scene();
        // Joins an existing room as a guest, so the local side is not master.
        PhotonNetwork.ConnectUsingSettings("1");
        PhotonNetwork.AddLobbyRoom("Coop", 1, 4);
        PhotonNetwork.JoinRoom("Coop");
        Engine.Run(2, dt);
        SimpleZombie zombie = PlayerKit.Enemy<SimpleZombie>(Vector3.forward * 2);
        zombie.target = p.transform;
        Engine.Frame(dt);
        zombie.DamageMessage(500, p);
        // The guest's killing blow is followed by the master's _dead. The zombie is expected
        // exactly once in nearObjects.
        zombie.photonView.ExecuteRpc("_dead", new object[0], PhotonNetwork.playerList[0]);
        Assert.Single(p.nearObjects, zombie.gameObject);
    }

    // Each room where it lies and which config it has, in one order.
    static List<string> Layout(ProceduralGenerate g)
    {
        // Position and config index per room, sorted, so the order of generation doesn't matter
        // when comparing.
        List<string> rooms = g.rooms.ConvertAll(r => r.transform.position + " " + r.leaf.roomContainer.indexConfig);
        rooms.Sort();
        return rooms;
    }

    // The mission's objects to the whole units the master sends them in.
    static List<string> Layout(ProseduralGenerateMission m)
    {
        List<string> objects = new List<string> { "preset " + m.missionPreset.transform.position };
        foreach (Transform t in m.Collider.GetComponentsInChildren<Transform>())
        {
            // Positions are passed through PhotonVector on both sides, so the compared values have
            // gone through the same conversion.
            objects.Add(t.name + " " + new PhotonVector(t.position).position);
        }
        foreach (Transform t in m.NonCollider.GetComponentsInChildren<Transform>())
        {
            objects.Add(t.name + " " + new PhotonVector(t.position).position);
        }
        objects.Sort();
        return objects;
    }

    [Fact]
    public void TheMastersFloorAndMissionLayoutsAreBuiltTheSameOnAJoiningClient()
    {
        FloorKit.Boot();
        OnlineKit.Controller();
        Core.online.Connect();
        Core.online.CreateRoom("Den", 4, string.Empty);
        Engine.Run(3, dt);
        // As master, the test builds a 3, 3, 9 floor and a mission and keeps the bytes sent with
        // GetRooms and _RPCMission.
        List<string> layout = Layout(FloorKit.Floor(3, 3, 9));
        byte[] sent = (byte[])PhotonNetwork.SentRpcs.Find(r => r.methodName == "GetRooms").parameters[0];
        List<string> mission = Layout(FloorKit.Mission());
        byte[] sentMission = (byte[])PhotonNetwork.SentRpcs.Find(r => r.methodName == "_RPCMission").parameters[0];

        PhotonNetwork.LeaveRoom();
        PhotonNetwork.AddLobbyRoom("Bob's", 1, 4);
        Core.online.JoinRoom("Bob's");
        Engine.Run(3, dt);
        PhotonPlayer master = PhotonNetwork.playerList[0];
        ProceduralGenerate g = FloorKit.Floor(3, 3, 9);
        // As a guest, the same floor call builds no rooms until the master's GetRooms bytes
        // arrive. After that, the layout equals the master's.
        Assert.Empty(g.rooms);
        g.photonView.ExecuteRpc("GetRooms", new object[] { sent }, master);
        Assert.Equal(layout, Layout(g));

        ProseduralGenerateMission m = FloorKit.Mission();
        m.photonView.ExecuteRpc("_RPCMission", new object[] { sentMission }, master);
        Assert.Equal(mission, Layout(m));
    }
}
