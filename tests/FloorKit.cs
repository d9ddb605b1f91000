using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

// What a bunker floor scene and a mission scene hold: the generator with its settings, blank
// placeholder prefabs (tiles, walls, doors, ground, room objects on the room-object assets), the
// RoomConfigs and the enemy sets; the player and enemies are PlayerKit's, made into prefabs.
public static class FloorKit
{
    public const float dt = 0.1f;
    public static Material stone;
    public static GameObject zombie, boss, player;

    // Boot as the program does (a new player lands in the Store), then the prefabs the floors use.
    public static void Boot(params (string, System.Action)[] scenes)
    {
        WorldKit.Start(scenes);
        JoystickManager.ResetAxis();
        Core.player = null;
        Core.proseduralGenerateMission = null;
        WorldKit.InScene("Store");
        Core.sound.tap = new AudioMix(new[] { new AudioClip() });
        stone = new Material();
        player = AsPrefab(PlayerKit.NewPlayer().gameObject, "");
        Core.gameManager.playerPrefab = player;
        zombie = AsPrefab(PlayerKit.Enemy<SimpleZombie>(Vector3.zero).gameObject, "Enemy/");
        boss = AsPrefab(PlayerKit.Enemy<BossZombie>(Vector3.zero, 1000).gameObject, "Enemy/");
        Core.assetObjectsRoom.objectsRoom = new[]
        {
            Entry("Table", 0, Placeholder("Table", 0)),
            Entry("Shelf", 1, Placeholder("Shelf", 0)),
            Entry("Crate", 2, Placeholder("Crate", 13)),
            Entry("Trash", 3, Placeholder("Trash", 12)),
            Entry("Exit", 4, Placeholder("Exit", 0, typeof(Teleport))),
            Entry("Counter", 5, Placeholder("Counter", 0))
        };
    }

    // A live object made a prefab asset, under its Resources path for PhotonNetwork.
    static GameObject AsPrefab(GameObject go, string folder)
    {
        go.SetActive(false);
        Engine.RegisterPrefab(folder + go.name, go);
        go.SetActive(true);
        return go;
    }

    public static GameObject Placeholder(string name, int layer = 12, params System.Type[] components)
    {
        GameObject go = Engine.Prefab(name, components);
        go.layer = layer;
        go.AddComponent<MeshFilter>().sharedMesh = new Mesh();
        go.AddComponent<MeshRenderer>().sharedMaterial = stone;
        return go;
    }

    static ObjectRoom Entry(string name, int index, GameObject prefab)
    {
        return new ObjectRoom { name = name, index = index, verius = new[] { prefab }, width = 1, height = 1 };
    }

    public static RoomConfig Config(string json)
    {
        RoomConfig config = ScriptableObject.CreateInstance<RoomConfig>();
        JsonUtility.FromJsonOverwrite(json, config);
        config.spriteOnMap = new Sprite();
        return config;
    }

    // The floor's generator as the scene holds it, on a grid of gx by gy cells seeded with rooms
    // rooms; awake at once. Start, exit, a normal room with enemies and everything, a once-only shop.
    public static ProceduralGenerate Floor(int gx, int gy, int rooms, bool bossFloor = false, System.Action<ProceduralGenerate> setup = null)
    {
        GameObject go = new GameObject("Generator", typeof(PhotonView), typeof(NavMeshSurface));
        go.SetActive(false);
        ProceduralGenerate g = go.AddComponent<ProceduralGenerate>();
        g.maps = new ProceduralGenerate.Count(rooms, rooms + 1, new Point(gx, gy));
        g.nameLevel = "Bunker B1";
        g.nextFloor = "Bunker B2";
        g.bossFloor = bossFloor;
        g.boss = boss;
        g.planePref = Placeholder("Plane");
        g.planeOnWallPref = Placeholder("PlaneWall");
        g.planeOnAnglePref = Placeholder("PlaneAngle");
        g.wallPrefs = new[] { Placeholder("Wall"), Placeholder("Wall2") };
        g.groundPref = Placeholder("Ground");
        g.doorPref = Placeholder("Doorway");
        GameObject door = Engine.Prefab("Door", typeof(Animator), typeof(BoxCollider), typeof(ProceduralDoor));
        door.transform.SetParent(g.doorPref.transform);
        g.enemySet = new List<EnemyCount> { new EnemyCount { enemy = new List<GameObject> { zombie, zombie } } };
        g.startRoomConfig = Config("{\"startRoom\":true}");
        g.endRoomConfig = Config("{\"endRoom\":true,\"nameCenterPref\":\"Exit\"}");
        g.roomConfigs = new List<EnviermentRoom>
        {
            new EnviermentRoom { config = Config("{\"withEnemy\":true,\"centerObject\":true,\"nameCenterPref\":\"Table\","
                + "\"centerObjects\":true,\"nameCenterPrefs\":\"Table\",\"randomCenterObjects\":true,\"nameRandomCenterPrefs\":[\"Table\"],"
                + "\"objectOtherRotate\":true,\"nameOtherRotate\":\"Shelf\",\"edgeObjects\":true,\"nameEdgePrefs\":[\"Shelf\"],"
                + "\"lootObjects\":true,\"nameLootPrefs\":[\"Crate\"],\"garbageObjects\":true,\"nameGarbagePrefs\":[\"Trash\"],"
                + "\"countProcentCenterObjects\":{\"min\":50,\"max\":50},\"countProcentEdgeObjects\":{\"min\":50,\"max\":50},"
                + "\"countLootObject\":{\"min\":50,\"max\":50},\"countGarbageObject\":{\"min\":50,\"max\":50}}"), probability = 100 },
            new EnviermentRoom { config = Config("{\"shopRoom\":true,\"centerObject\":true,\"nameCenterPref\":\"Counter\"}"),
                once = true, probability = 1000 }
        };
        setup?.Invoke(g);
        go.SetActive(true);
        return g;
    }

    // The mission scene: the generator on a 30 by 30 field (trees and stones, grass, the mission
    // preset with two enemy points and three loot points), the player's spawn point; awake at once.
    public static ProseduralGenerateMission Mission()
    {
        GameObject go = new GameObject("Mission", typeof(PhotonView), typeof(NavMeshSurface));
        go.SetActive(false);
        ProseduralGenerateMission m = go.AddComponent<ProseduralGenerateMission>();
        m.xSize = 30;
        m.ySize = 30;
        m.scale = 10;
        m.countTree = 40;
        m.treeAndStone = new[] { Placeholder("Tree", 0), Placeholder("Stone", 0) };
        m.countGrass = 30;
        m.grass = new[] { Placeholder("Grass", 0) };
        m.Collider = Child("Collider", go.transform);
        m.NonCollider = Child("NonCollider", go.transform);
        m.missionPresetPref = Engine.Prefab("AirDrop");
        MissionPreset preset = m.missionPresetPref.AddComponent<MissionPreset>();
        preset.radius = 8;
        preset.enemyes = new[] { zombie };
        preset.PointSpawnEnemy = new[] { Child("EnemyPoint", preset.transform) };
        preset.countEnemy = 2;
        preset.lootPref = new[] { Placeholder("Crate", 13) };
        preset.pointslootSpawn = new[] { Child("Loot1", preset.transform), Child("Loot2", preset.transform) };
        preset.countLoot = 2;
        SpawnPlayer spawn = new GameObject("SpawnPlayer", typeof(PhotonView)).AddComponent<SpawnPlayer>();
        spawn.pointsSpawn = new[] { new SpawnPlayer.PointSpawn { point = spawn.transform } };
        go.SetActive(true);
        return m;
    }

    // The floor's HUD: PlayerKit's, with the minimap, the map menu and the floor's name.
    public static GameUI Hud()
    {
        GameUI ui = PlayerKit.Hud();
        ui.miniMap = new GameObject("MiniMap", typeof(RectTransform)).AddComponent<MiniMap>();
        ui.miniMap.transform.SetParent(ui.HUD.transform);
        ui.miniMap.tile = Engine.Prefab("Tile", typeof(RectTransform), typeof(Image));
        ui.miniMap.TileImage = Engine.Prefab("TileImage", typeof(RectTransform), typeof(Image));
        ui.miniMap.LootImage = Engine.Prefab("LootImage", typeof(RectTransform), typeof(Image));
        ui.miniMap.containerTile = Child("Tiles", ui.miniMap.transform);
        ui.mapMenu.TilePlayer = Engine.Prefab("TilePlayer", typeof(RectTransform), typeof(Image));
        ui.mapMenu.containerTile = Child("Tiles", ui.mapMenu.transform);
        ui.mapMenu.containerPlayer = Child("Player", ui.mapMenu.containerTile);
        ui.mapMenu.containerRoom = Child("Rooms", ui.mapMenu.containerTile);
        ui.NameLevel.AddComponent<Animator>();
        ui.NameLevel.AddComponent<NameLevel>().nameLevel = ui.NameLevel.AddComponent<Text>();
        return ui;
    }

    static Transform Child(string name, Transform parent)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent);
        return go.transform;
    }

    public static Collider Collider(Component c)
    {
        return c.GetComponent<Collider>();
    }
}
