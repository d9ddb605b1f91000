using static PlayerKit;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The online parts of the HUD as the scene holds them (the online menu with its connecting dialogue,
// create-room and password panels and room row; the online settings menu with its player row; the
// waiting, exit-online panels), the online game controller's prefab, and the start scene built with
// the player and that HUD.
public static class OnlineKit
{
    public const float dt = 0.1f;

    // Boot as the program does (offline), then the player and the HUD, started; the start scene
    // (Scenes[0]) builds the same when a room sends the game there.
    public static GameUI Scene()
    {
        InventoryKit.Boot();
        GameUI.statusHUD = GameUI.StatusHUD.hud;
        GameUI.pause = false;
        Controller();
        Engine.RegisterScene(Core.gameManager.Scenes[0], Build);
        Build();
        Engine.Run(2, dt);
        return Core.hud;
    }

    // The online game controller's prefab, as the boot scene's GameManager holds it.
    public static void Controller()
    {
        GameObject controller = Engine.Prefab("OnlineGame", typeof(PhotonView), typeof(OnlineGameController));
        Engine.RegisterPrefab("OnlineGame", controller);
        Core.gameManager.onlineGamePrefab = controller;
    }

    static void Build()
    {
        PlayerKit.NewPlayer().photonView.ownerId = PhotonNetwork.player.ID;
        Hud();
    }

    public static GameUI Hud()
    {
        GameUI ui = PlayerKit.Hud();
        Transform t = ui.transform;
        ui.exitOnlineBtn = Go("ExitOnline", ui.HUD.transform, false);
        ui.ExitOnlineMenu = Go("ExitOnlineMenu", t, false);
        ui.waitingPlayer = Go("WaitingPlayer", t, false);
        ui.otherHealthBar.needObjectPref = Engine.Prefab("NeedHealth", typeof(RectTransform));
        ui.Online = Menu(t).gameObject;

        OnlineSettingMenu s = Add<OnlineSettingMenu>("OnlineSetting", t, false);
        s.count = Add<Text>("Count", s.transform);
        s.container = Go("Players", s.transform).transform;
        s.playerListPref = Engine.Prefab("PlayerList", typeof(RectTransform), typeof(PlayerList)).GetComponent<PlayerList>();
        s.playerListPref.Nmae = Add<Text>("Name", s.playerListPref.transform);
        s.playerListPref.Disconnect = Go("Kick", s.playerListPref.transform);
        ui.OnlineSettingMenu = s.gameObject;
        return ui;
    }

    static OnlineMenu Menu(Transform parent)
    {
        OnlineMenu m = Add<OnlineMenu>("Online", parent, false);
        ConnectingDialogue c = Add<ConnectingDialogue>("Connecting", m.transform, false);
        c.connect = Add<Text>("Connect", c.transform);
        c.status = Add<Text>("Status", c.transform);
        c.cancel = Go("Cancel", c.transform, false);
        m.Connecting = c.gameObject;

        CreateRoomMenu create = Add<CreateRoomMenu>("CreateRoom", m.transform, false);
        create.nameRoom = Add<InputField>("Name", create.transform);
        create.passwordField = Add<InputField>("Password", create.transform);
        create.nnplayers = Add<Dropdown>("Players", create.transform);
        foreach (string n in new[] { "2", "3", "4", "5" })
        {
            create.nnplayers.options.Add(new Dropdown.OptionData(n));
        }
        m.CreateRoomMenu = create.gameObject;

        m.inputPassword = Add<InputPassword>("InputPassword", m.transform, false);
        m.inputPassword.pas = Add<InputField>("Password", m.inputPassword.transform);
        m.search = Add<InputField>("Search", m.transform);
        m.container = Go("Rooms", m.transform).transform;

        m.roomPrefab = Engine.Prefab("NetRoom", typeof(RectTransform), typeof(Button), typeof(NetRoom));
        NetRoom row = m.roomPrefab.GetComponent<NetRoom>();
        row.title = Add<Text>("Title", row.transform);
        row.nnplayers = Add<Text>("Players", row.transform);
        row.password = Go("Lock", row.transform);
        return m;
    }

    public static OnlineMenu OpenMenu()
    {
        Core.hud.ShowOnline();
        Engine.Run(3, dt);
        return Core.hud.Online.GetComponent<OnlineMenu>();
    }

    // Through the online menu: a room made by this player (master), the game in the start scene with
    // the controller; then another player joins with his player in play beside ours.
    public static PhotonPlayer Host(int maxPlayers, out Player pawn)
    {
        Scene();
        CreateRoomMenu create = OpenMenu().CreateRoomMenu.GetComponent<CreateRoomMenu>();
        create.nameRoom.text = "Den";
        create.nnplayers.value = maxPlayers - 2;
        create.Apply();
        Engine.Run(3, dt);
        PhotonPlayer other = PhotonNetwork.AddOtherPlayer("Bob");
        pawn = PlayerKit.NewPlayer();
        pawn.photonView.ownerId = other.ID;
        object[] data = Write(Core.player);
        data[0] = Core.player.transform.position + Vector3.right * 2;
        Read(pawn, data);
        Engine.Run(3, dt);
        return other;
    }

    // What a view wrote at this client's next send tick, and that packet read by another player's copy, as PUN
    // carries it.
    public static object[] Write(Component c)
    {
        PhotonView view = c.GetComponent<PhotonView>();
        PhotonNetwork.SentPackets.Clear();
        Engine.Frame(dt);
        return PhotonNetwork.SentPackets.Find(p => p.view == view).data;
    }

    public static void Read(Component c, object[] data)
    {
        PhotonView view = c.GetComponent<PhotonView>();
        view.ReceivePacket(data, view.owner);
    }

    public static PlayerInfo Info(PhotonPlayer pp)
    {
        return System.Array.Find(Core.onlineGame.playersInfo, i => i.pp == pp);
    }

    public static string Room(string name, string password)
    {
        return new RoomName(name, password).GetRoonJson();
    }

    // The rows the menu lists, as "title players lock".
    public static List<string> Rows(OnlineMenu menu)
    {
        List<string> rows = new List<string>();
        foreach (NetRoom r in menu.container.GetComponentsInChildren<NetRoom>())
        {
            rows.Add(r.title.text + " " + r.nnplayers.text + (r.password.activeSelf ? " lock" : ""));
        }
        return rows;
    }

    public static NetRoom Row(OnlineMenu menu, string title)
    {
        foreach (NetRoom r in menu.container.GetComponentsInChildren<NetRoom>())
        {
            if (r.title.text == title) { return r; }
        }
        return null;
    }
}
