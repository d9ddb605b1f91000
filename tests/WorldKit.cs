/*
 * Test helpers that reset the engine and networking state, boot the game the same way the host
 * does, and build the Map, Tutorial and spawn scenes from plain GameObjects. Start must run first:
 * it clears static state, points the time server at a local port that nothing listens on, and
 * registers each scene builder before it builds the boot object. Scene builders store what they
 * create in the static map and tutorial fields, so tests can reach those objects after a scene
 * loads. Until and InScene then step frames until a condition holds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The start as the program does it, and the scenes of the intro, tutorial, map and spawning jobs.
public static class WorldKit
{
    /// <summary>
    /// The fixed step each simulated frame advances by, so Until's default of 100 frames covers 10
    /// seconds of game time.
    /// </summary>
    public const float dt = 0.1f;

    // The boot object as host/ builds it in a fresh engine, the time server at a closed local port.
    public static GameObject Start(params (string, Action)[] scenes)
    {
        return Start(SaveKit.NewDataFolder(), scenes);
    }

    public static GameObject Start(string folder, params (string, Action)[] scenes)
    {
        // Static state is reset here so that one test's engine, network, scene flag and tutorial
        // flag don't carry into the next test.
        Engine.Reset();
        PhotonNetwork.Reset();
        GameManager.sceneObject = false;
        GameUI.endTutorial = false;
        // Binding to port 0 makes the OS pick a free port, and stopping the listener releases it.
        // The time server URL then names a local port that is closed.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        TimeManager.timeServer = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
        listener.Stop();
        // Builders must be registered before Boot.Build, because loading a scene by name looks up
        // its registered builder.
        foreach ((string name, Action build) in scenes)
        {
            Engine.RegisterScene(name, build);
        }
        return Boot.Build(folder);
    }

    // Frames until done (at most the given number); whether done.
    public static bool Until(Func<bool> done, int frames = 100)
    {
        // The condition is checked before each frame, so a condition that already holds costs no
        // frames. For example, with frames = 100 and done first true after 3 steps, only 3 frames
        // run and the result is true.
        for (int i = 0; i < frames && !done(); i++)
        {
            Engine.Frame(dt);
        }
        return done();
    }

    public static bool InScene(string name, int frames = 100)
    {
        // Compares the active scene's name on each frame, which succeeds only once the scene
        // change has finished.
        return Until(() => SceneManager.GetActiveScene().name == name, frames);
    }

    public static T UI<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        // Passing RectTransform in the constructor gives the object a UI transform from the start.
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent);
        go.SetActive(active);
        // GetComponent is tried first, so asking for RectTransform returns the one already there
        // instead of adding a second.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    public static GameObject Panel(string name, Transform parent = null)
    {
        // Panels start inactive, so tests can check that game code switches them on.
        return UI<RectTransform>(name, parent, false).gameObject;
    }

    public static AudioMix Music(out AudioClip clip)
    {
        // The clip is returned through out so a test can check which clip the mix holds. The mix
        // holds only this one clip.
        clip = new AudioClip();
        return new AudioMix(new[] { clip });
    }

    // The Map: shelters home, Shelter 256 (level 2, 10 north), Shelter 236 (boss key); a mission spot.
    public class MapScene
    {
        public MapController map;
        public MapUI ui;
        public DialogueShelterMap dialogue;
        public ShelterMap home, near, locked;
    }

    public static MapScene map;

    public static void BuildMap()
    {
        // Each call replaces the stored scene, so only the most recent map build can be reached.
        map = new MapScene();
        GameObject cam = new GameObject("Main Camera", typeof(Camera));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 15, 0);
        CameraMoveMap move = cam.AddComponent<CameraMoveMap>();
        // The camera's movement is bounded to a 40 by 40 square around the origin.
        move.minXAndY = new Vector2(-20, -20);
        move.maxXAndY = new Vector2(20, 20);

        MapUI ui = map.ui = UI<MapUI>("MapUI");
        ui.TimeMove = UI<Text>("TimeMove", ui.transform, false);
        ui.btnGo = Panel("BtnGo", ui.transform);
        UI<Text>("Text", ui.btnGo.transform);
        // The shelter dialogue starts inactive, and its child widgets are created under it.
        DialogueShelterMap d = map.dialogue = ui.dialogueShelter = UI<DialogueShelterMap>("Dialogue", ui.transform, false);
        Transform t = d.transform;
        d.nameShelter = UI<Text>("Name", t);
        d.bg = UI<Image>("Bg", t);
        // One panel per level, matching the levels 1 to 3 given to the three shelters below.
        d.levels = new[] { Panel("L1", t), Panel("L2", t), Panel("L3", t) };
        d.timeRun = UI<Text>("TimeRun", t);
        d.timeGo = UI<Text>("TimeGo", t);
        d.price = UI<Text>("Price", t);
        d.btnRun = Panel("BtnRun", t);

        EnergyBar energy = UI<EnergyBar>("EnergyBar");
        energy.slider = UI<Image>("Slider", energy.transform);
        energy.text = UI<Text>("Text", energy.transform);
        energy.time = UI<Text>("Time", energy.transform);
        energy.speed = 0.5f;

        MapController c = map.map = new GameObject("MapController").AddComponent<MapController>();
        c.cameraTr = cam.transform;
        c.offset = new Vector3(0, 0, -5);
        c.secondOfGoUnit = 2;
        c.secondOfRunUnit = 0.5f;
        c.PriceToUnit = 3;
        c.maxMission = new Count(1, 1);
        c.playerMap = new GameObject("PlayerMap").AddComponent<PlayerMap>();
        c.lineWay = new GameObject("LineWay").AddComponent<LineWay>();
        c.lineWay.lineRenderer = c.lineWay.gameObject.AddComponent<LineRenderer>();
        c.lineWay.lineRenderer.sharedMaterial = new Material();
        map.home = Shelter(new GameObject("Home"), "Home", "ShelterHome", 1, "", Vector3.zero);
        map.near = Shelter(new GameObject("Shelter256"), "Shelter 256", "Shelter256", 2, "", new Vector3(0, 0, 10));
        // Of the three shelters, only this one has a non-empty key.
        map.locked = Shelter(new GameObject("Shelter236"), "Shelter 236", "Shelter236", 3, "shelter236", new Vector3(10, 0, 0));
        c.maps = new List<ShelterMap>() { map.home, map.near, map.locked };
        Transform spawn = new GameObject("MissionSpawn").transform;
        spawn.position = new Vector3(20, 0, 20);
        c.mapsSpawn = new List<Transform>() { spawn };
        // The mission prefab is the registered AirDrop prefab turned into a level-1 ShelterMap.
        // Its position is reset to the origin, and its real place comes from the spawn point at
        // (20, 0, 20).
        c.missionSpawnPref = new List<GameObject>() { Shelter(Engine.Prefab("AirDrop"), "Air drop", "AirDrop", 1, "", Vector3.zero).gameObject };
    }

    static ShelterMap Shelter(GameObject go, string name, string scene, int level, string key, Vector3 position)
    {
        // The position is set before the component is added. Each shelter gets its own new
        // background sprite.
        go.transform.position = position;
        ShelterMap shelter = go.AddComponent<ShelterMap>();
        shelter.shelterName = name;
        shelter.scene = scene;
        shelter.level = level;
        shelter.key = key;
        shelter.spritBg = new Sprite();
        return shelter;
    }

    // PlayerKit's player made the game manager's prefab.
    public static GameObject PlayerPrefab()
    {
        GameObject prefab = PlayerKit.NewPlayer().gameObject;
        // Registered under the object's own name, so code that instantiates prefabs by name can
        // find it.
        Engine.RegisterPrefab(prefab.name, prefab);
        return prefab;
    }

    // Spawn points: from the Tutorial at the origin, from the Map at (50, 0, 0) facing east.
    public static void BuildSpawn(bool photonSpawn)
    {
        // PhotonView is added in the constructor so that it exists before SpawnPlayer is attached.
        SpawnPlayer spawn = new GameObject("SpawnPlayer", typeof(PhotonView)).AddComponent<SpawnPlayer>();
        spawn.photonSpawn = photonSpawn;
        spawn.pointsSpawn = new[] { Point("Tutorial", Vector3.zero, 0), Point("Map", new Vector3(50, 0, 0), 90) };
    }

    static SpawnPlayer.PointSpawn Point(string lastScene, Vector3 position, float yaw)
    {
        Transform point = new GameObject("From" + lastScene).transform;
        point.position = position;
        // A yaw of 90 degrees about Y turns the point's forward from +Z to +X.
        point.rotation = Quaternion.Euler(0, yaw, 0);
        return new SpawnPlayer.PointSpawn() { point = point, lastScene = lastScene };
    }

    // The Tutorial: a zombie's room at the origin, the boss's at (0, 0, 40), an activator, a nameplate.
    public class TutorialScene
    {
        public TutorialController controller;
        public Player player;
        public GameUI hud;
        public TutorialRoom room, bossRoom;
        public TutorialZombie zombie;
        public TurotialBoss boss;
        public TutorialActivator activator;
        public NameplateTutorial nameplate;
    }

    public static TutorialScene tutorial;

    public static void BuildTutorial()
    {
        TutorialScene t = tutorial = new TutorialScene();
        t.controller = new GameObject("Tutorial").AddComponent<TutorialController>();
        // The player starts 20 units south of the zombie's room at the origin.
        t.player = PlayerKit.NewPlayer(new Vector3(0, 0, -20));
        t.hud = Hud();
        t.zombie = TutorialEnemy<TutorialZombie>(Vector3.zero, new Count(0f, 2f));
        t.room = Room(Vector3.zero, t.zombie);
        t.boss = TutorialEnemy<TurotialBoss>(new Vector3(0, 0, 40), new Count(0f, 3f));
        t.boss.jumpAttack.distanceAttack = new Count(0f, 4f);
        t.boss.jumpAttack.damage = new Count(20f, 20f);
        t.boss.jumpAttack.particle = Engine.Prefab("JumpAttack");
        t.bossRoom = Room(new Vector3(0, 0, 40), t.boss);
        // Only the boss room is given a boss reference. The zombie room has the enemy only in its
        // enemy list.
        t.bossRoom.boss = t.boss;
        t.activator = new GameObject("Activator", typeof(BoxCollider)).AddComponent<TutorialActivator>();
        // With once set, the activator fires a single time and then calls StartTutorialHUD on the
        // controller.
        t.activator.once = true;
        t.activator.goToActivate = new[] { Panel("Arrow") };
        t.activator.goToDisable = new[] { new GameObject("Wall") };
        t.activator.onTrigger.AddListener(t.controller.StartTutorialHUD);
        t.nameplate = new GameObject("Nameplate", typeof(Outline)).AddComponent<NameplateTutorial>();
        t.nameplate.onTrigger.AddListener(t.controller.ClearRoom);
        // The nameplate shares the activator's array itself, so the Wall the activator disables is
        // the same object that ClearRoom's trigger turns back on.
        t.nameplate.goToActivate = t.activator.goToDisable;
    }

    // PlayerKit's HUD with the tutorial's panels; a tap and an alarm sound.
    public static AudioClip tap, alarm;

    public static GameUI Hud()
    {
        GameUI hud = PlayerKit.Hud();
        TutorialHUD t = hud.tutorialHUD = UI<TutorialHUD>("TutorialHUD", hud.transform);
        t.LootObject = Panel("LootObject", t.transform);
        t.ClearRoom = Panel("ClearRoom", t.transform);
        t.KillBoss = Panel("KillBoss", t.transform);
        t.LeaveBunker = Panel("LeaveBunker", t.transform);
        t.Marauding = Panel("Marauding", t.transform);
        t.LevelUp = Panel("LevelUp", t.transform);
        t.InputName = Panel("InputName", t.transform);
        t.nik = UI<InputField>("Nik", t.InputName.transform);
        t.EndTutorial = Panel("EndTutorial", t.transform);
        // The tap and alarm clips are kept in static fields so tests can check which sound was
        // played.
        Core.sound.tap = Music(out tap);
        Core.sound.alarm = Music(out alarm);
        return hud;
    }

    static T TutorialEnemy<T>(Vector3 position, Count reach) where T : TutorialEnemy
    {
        GameObject go = new GameObject(typeof(T).Name);
        // The object stays inactive while its components are added, so the enemy's Awake and
        // OnEnable run only at SetActive(true), after reach, speed and weapon are set.
        go.SetActive(false);
        go.transform.position = position;
        go.AddComponent<Animator>();
        go.AddComponent<UnityEngine.AI.NavMeshAgent>();
        go.AddComponent<Outline>();
        go.AddComponent<ObjectInventory>().nameShow = "Zombie";
        T enemy = go.AddComponent<T>();
        enemy.distation = reach;
        enemy.speedMove = 3;
        // The weapon sits on a child Hand with its own BoxCollider, separate from the enemy's
        // body. Each hit deals a flat 10.
        GameObject hand = new GameObject("Hand", typeof(BoxCollider));
        hand.transform.SetParent(go.transform);
        enemy.defoltWeapon = hand.AddComponent<TutorialWeapon>();
        enemy.defoltWeapon.damage = new Count(10f, 10f);
        go.SetActive(true);
        return enemy;
    }

    static TutorialRoom Room(Vector3 position, TutorialEnemy enemy)
    {
        GameObject go = new GameObject("Room", typeof(BoxCollider));
        go.transform.position = position;
        TutorialRoom room = go.AddComponent<TutorialRoom>();
        room.tutorialEnemies = new List<TutorialEnemy>() { enemy };
        // Animator and BoxCollider are on the door before TutorialDoor is added, and each room
        // gets exactly one door.
        GameObject door = new GameObject("Door", typeof(Animator), typeof(BoxCollider));
        room.tutorialDoors = new List<TutorialDoor>() { door.AddComponent<TutorialDoor>() };
        return room;
    }
}
