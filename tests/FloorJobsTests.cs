/*
 * Drives whole bunker floors and mission maps through scene loads and simulated frames, then
 * checks the layouts and the room logic they produce. LoadFloor boots a one-scene world whose
 * builder places FloorKit's generator and HUD, fixes the random seed and runs a few frames until
 * generation is done. Enter fakes a trigger hit followed by a frame, which is how the room tests
 * move the player and enemies. The network tests generate once as Photon master, capture the
 * single buffered RPC it sends, and then boot again as a guest and replay that RPC. The guest's
 * result is compared with the master's through a text digest.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

// Procedural bunker floors and mission maps, as their scenes hold them (FloorKit).
[Collection("Engine")]
public class FloorJobsTests
{
    /// <summary>
    /// One frame step shared with FloorKit, so every run advances the same simulated time.
    /// </summary>
    const float dt = FloorKit.dt;

    /// <summary>
    /// The seed is set just before the scene load, so the layout depends only on the seed and the
    /// arguments. Three frames are enough for the generator to finish and place the player.
    /// </summary>
    static ProceduralGenerate LoadFloor(int gx, int gy, int rooms, bool bossFloor = false, System.Action<ProceduralGenerate> setup = null, int seed = 8)
    {
        FloorKit.Boot(("Bunker B1", () => { FloorKit.Floor(gx, gy, rooms, bossFloor, setup); FloorKit.Hud(); }));
        Random.InitState(seed);
        Core.gameManager.GoToScene("Bunker B1");
        Engine.Run(3, dt);
        return Core.proceduralGenerate;
    }

    static int[] Objects(ProceduralRoom room)
    {
        // Distinct sorted kinds, so the asserts compare which objects a room holds and not how
        // many.
        return room.leaf.roomContainer.gameObjects.Select(o => (int)o.index).Distinct().OrderBy(i => i).ToArray();
    }

    [Fact]
    public void FloorIsARingOfRoomsWithStartPlayerFarthestExitAndFilledRooms()
    {
        ProceduralGenerate g = LoadFloor(3, 3, 9);

        // A 3x3 grid seeded full: the passes kill the middle cell (four neighbours), the ring stays.
        Assert.Equal(8, g.rooms.Count);
        // Cells lie 15 units apart (0, 15, 30 on a 3x3 grid), so (15, 15) is the middle cell.
        Assert.DoesNotContain(g.leafs, l => l.position == new Point(15, 15));
        foreach (ProceduralRoom r in g.rooms)
        {
            Assert.InRange(r.leaf.width, 3, 5);
            Assert.InRange(r.leaf.height, 3, 5);
            // In a ring, each room has exactly two neighbours, so it gets two doors.
            Assert.Equal(2, r.GetComponentsInChildren<ProceduralDoor>(true).Length);
            Mesh plane = r.transform.Find("Plane").GetComponent<MeshFilter>().sharedMesh;
            // One floor tile per cell: a 4x3 room merges 12 tile meshes into its plane.
            Assert.Equal(r.leaf.width * r.leaf.height, plane.combined[0].mesh.combined.Length);
            Assert.NotNull(r.transform.Find("Walls").GetComponent<MeshCollider>());
            // Enemies and garbage take edge points too, but the room's center points stay its own.
            Assert.All(r.centerPoint, p => Assert.Contains(p, ProceduralRoom.GetPointsCenter(r.leaf)));
        }
        Assert.NotEmpty(GameObject.Find("Grounds").GetComponent<MeshFilter>().sharedMesh.combined);

        // The generator keeps the start room first and the exit second.
        ProceduralRoom start = g.rooms[0], exit = g.rooms[1];
        Assert.Same(g.startRoomConfig, start.roomSetting.config);
        // World positions are grid points times 5.
        Assert.Equal(start.center * 5, Core.player.transform.position);
        Assert.Same(g.endRoomConfig, exit.roomSetting.config);
        // The exit mirrors the start across the 30-unit grid. A start at (0, 15) puts the exit at
        // (30, 15), the farthest cell.
        Assert.Equal(new Point(30 - start.leaf.position.x, 30 - start.leaf.position.y), exit.leaf.position);
        // Only kind 4 (the Exit entry, which carries the Teleport) stands in the exit room.
        Assert.Equal(new[] { 4 }, Objects(exit));

        ProceduralRoom[] shops = g.rooms.Where(r => r.roomSetting.config.shopRoom).ToArray();
        // The shop config is once-only with probability 1000, so exactly one room takes it and
        // holds only its Counter (kind 5).
        Assert.Single(shops);
        Assert.Equal(new[] { 5 }, Objects(shops[0]));
        foreach (ProceduralRoom r in g.rooms.Skip(2).Except(shops))
        {
            Assert.Same(g.roomConfigs[0].config, r.roomSetting.config);
            // Table, Shelf, Crate and Trash all appear, since each count range is fixed at 50
            // percent.
            Assert.Equal(new[] { 0, 1, 2, 3 }, Objects(r));
            Assert.NotEmpty(r.lootObject);
        }
        // The navmesh is baked once, after all the rooms exist.
        Assert.Equal(1, g.GetComponent<NavMeshSurface>().buildCount);

        // Merged under a scaled root, a tile keeps its place and size in the world.
        GameObject root = new GameObject("Scaled");
        root.transform.localScale = new Vector3(2, 2, 2);
        // Placed at world x = 2 and reparented under a root scaled by 2, the tile sits at local x
        // = 1 with scale 0.5. Its right edge maps back to world 2 + 1 = 3.
        Object.Instantiate(g.planePref, new Vector3(2, 0, 0), Quaternion.identity).transform.SetParent(root.transform);
        ProceduralGenerate.CreateSubMesh(root, true);
        Matrix4x4 tile = root.GetComponent<MeshFilter>().sharedMesh.combined[0].mesh.combined[0].transform;
        Assert.Equal(new Vector3(3, 0, 0), (root.transform.localToWorldMatrix * tile).MultiplyPoint(Vector3.right));

        // With only the once-only shop, the rooms after it still get a config.
        g = LoadFloor(3, 3, 9, false, f => f.roomConfigs.RemoveAt(0));
        Assert.Equal(8, g.rooms.Count);
        Assert.NotNull(Core.player);
        // Two rooms seeded apart die out at first; the floor is drawn again until rooms stay.
        g = LoadFloor(3, 3, 2, seed: 1);
        Assert.Equal(2, g.rooms.Count);
        Assert.NotNull(Core.player);
    }

    // The player walks into a room (the trigger physics would report), a frame goes by.
    static void Enter(ProceduralRoom room, Component who)
    {
        // SendMessage reaches every OnTriggerEnter on the room object with the visitor's collider;
        // the frame that follows lets Update react.
        room.gameObject.SendMessage("OnTriggerEnter", who.GetComponent<Collider>());
        Engine.Frame(dt);
    }

    static ProceduralRoom WithEnemies(ProceduralGenerate g)
    {
        // The start and exit rooms are skipped; the first middle room with spawned enemies is
        // returned.
        return g.rooms.Skip(2).First(r => r.enemyOnRoom.Count > 0);
    }

    [Fact]
    public void EnteringARoomWakesItsNeighboursLocksItsDoorsUntilItsEnemiesDieAndTheExitLeadsOn()
    {
        // A 2x2 ring: start and exit sit diagonally, and the two middle rooms each touch both of
        // them.
        ProceduralGenerate g = LoadFloor(2, 2, 4);
        Player p = Core.player;
        ProceduralRoom exit = g.rooms[1];
        // At load, only the start room is active.
        Assert.All(g.rooms.Skip(1), r => Assert.False(r.gameObject.activeSelf));
        Assert.Equal("Bunker B1", Core.hud.NameLevel.GetComponent<Text>().text);

        Enter(g.rooms[0], p);
        // Entering the start room wakes its neighbours, which are the two middle rooms but not the
        // diagonal exit.
        Assert.All(g.rooms.Skip(2), r => Assert.True(r.gameObject.activeSelf));
        Assert.False(exit.gameObject.activeSelf);
        ProceduralRoom room = WithEnemies(g);
        // Two enemies, one for each zombie in the single enemy set.
        Assert.Equal(2, room.enemyOnRoom.Count);
        Enter(room, p);
        // Entering the middle room wakes its own neighbours (the exit) and puts the other middle
        // room, now no neighbour, to sleep.
        Assert.True(exit.gameObject.activeSelf);
        Assert.False(g.rooms.Skip(2).Single(r => r != room).gameObject.activeSelf);
        Assert.Equal(room.enemyOnRoom, p.targets);
        Assert.Same(room, p.curentRoom);
        Assert.Contains(room, Core.hud.miniMap.rooms);
        Assert.All(room.proceduralDoors, d => Assert.Equal(ProceduralDoor.StatusDoor.close, d.curentStatus));
        // The loop walks a copy of the list. The doors opening a frame later show that 1000 damage
        // kills each zombie.
        foreach (Transform e in room.enemyOnRoom.ToArray())
        {
            e.GetComponent<Enemy>().DamageMessage(1000, null);
        }
        Engine.Frame(dt);
        // Guards the next All, which would pass on an empty list.
        Assert.NotEmpty(room.proceduralDoors);
        Assert.All(room.proceduralDoors, d => Assert.Equal(ProceduralDoor.StatusDoor.open, d.curentStatus));

        // Map toggles: the first press opens the map menu and the second closes it.
        JoystickManager.SetAxis("Map", true);
        Engine.Frame(dt);
        Assert.True(Core.hud.mapMenu.gameObject.activeSelf);
        Assert.True(Core.hud.mapMenu.containerRoom.childCount >= Core.hud.miniMap.rooms.Count);
        JoystickManager.SetAxis("Map", true);
        Engine.Frame(dt);
        Assert.False(Core.hud.mapMenu.gameObject.activeSelf);
        // The floor-name banner shown on arrival is hidden again after these frames.
        PlayerKit.Run(3);
        Assert.False(Core.hud.NameLevel.activeSelf);

        Teleport teleport = exit.GetComponentInChildren<Teleport>();
        p.transform.position = teleport.transform.position;
        Enter(exit, p);
        // Standing on the teleport and pressing Use loads the generator's nextFloor scene.
        teleport.gameObject.SendMessage("OnTriggerEnter", p.GetComponent<Collider>());
        JoystickManager.SetAxis("Use", true);
        Assert.True(WorldKit.InScene("Bunker B2"));
    }

    [Fact]
    public void OnABossFloorTheExitRoomHoldsTheBossInsteadOfTheTeleport()
    {
        // With bossFloor set, the exit room spawns the boss prefab and gets no Teleport.
        ProceduralGenerate g = LoadFloor(2, 2, 4, true);
        Enter(g.rooms[0], Core.player);
        Enter(WithEnemies(g), Core.player);

        ProceduralRoom exit = g.rooms[1];
        Assert.True(exit.gameObject.activeSelf);
        Assert.Null(exit.GetComponentInChildren<Teleport>());
        Assert.NotNull(Assert.Single(exit.enemyOnRoom).GetComponent<BossZombie>());
    }

    // What a guest must rebuild of a room, room for room, keyed by its place on the grid.
    static string Layout(ProceduralGenerate g)
    {
        // Sorting by x * 1000 + y gives master and guest the same room order, whatever order they
        // built in; grid positions stay well under 1000. Each entry records position, size, config
        // index, hall count, door count and every object as index@x,z.
        return string.Join("|", g.rooms.OrderBy(r => r.leaf.position.x * 1000 + r.leaf.position.y).Select(r =>
            r.leaf.position.x + "," + r.leaf.position.y + " " + r.leaf.width + "x" + r.leaf.height + " c" + r.leaf.roomContainer.indexConfig
            + " h" + r.leaf.halls.Count + " d" + r.GetComponentsInChildren<ProceduralDoor>(true).Length + " "
            + string.Join(";", r.leaf.roomContainer.gameObjects.Select(o => o.index + "@" + o.position.x + "," + o.position.z))));
    }

    [Fact]
    public void AsMasterTheFloorSendsItsLayoutAndTheGuestBuildsTheSameRooms()
    {
        FloorKit.Boot(("Bunker B1", () => FloorKit.Floor(3, 3, 9)));
        PhotonNetwork.ConnectUsingSettings("1");
        PhotonNetwork.CreateRoom("Coop", null, null);
        Core.gameManager.GoToScene("Bunker B1");
        Engine.Run(3, dt);
        string master = Layout(Core.proceduralGenerate);
        // Exactly one GetRooms RPC, buffered for others, so a guest who joins later still receives
        // it.
        PhotonNetwork.SentRpc sent = Assert.Single(PhotonNetwork.SentRpcs, r => r.methodName == "GetRooms");
        Assert.Equal(PhotonTargets.OthersBuffered, sent.target);

        // A fresh boot for the guest: it joins the listed room instead of creating it.
        FloorKit.Boot(("Bunker B1", () => FloorKit.Floor(3, 3, 9)));
        PhotonNetwork.ConnectUsingSettings("1");
        PhotonNetwork.AddLobbyRoom("Coop", 1, 4);
        PhotonNetwork.JoinRoom("Coop");
        Core.gameManager.GoToScene("Bunker B1");
        Engine.Run(2, dt);
        // The guest builds no rooms of its own before the master's RPC arrives.
        Assert.Empty(Core.proceduralGenerate.rooms);
        // The captured parameters are replayed as if sent by the first player, the master.
        Core.proceduralGenerate.photonView.ExecuteRpc("GetRooms", sent.parameters, PhotonNetwork.playerList[0]);
        Engine.Run(2, dt);

        Assert.Equal(master, Layout(Core.proceduralGenerate));
        Assert.Equal(1, Core.proceduralGenerate.GetComponent<NavMeshSurface>().buildCount);
        // The guest still spawns its own player and owns it locally.
        Assert.True(Core.player != null && Core.player.photonView.isMine);
    }

    [Fact]
    public void ARoomLayoutFileLoadsBackEqualAndAMissingOneLoadsAsNull()
    {
        ProceduralGenerate g = LoadFloor(2, 2, 4);
        // Collects every leaf's container, including those of cells that hold no room.
        RoomContainerList rooms = new RoomContainerList(g.leafs.Select(l => l.roomContainer).ToList());

        new FileController(rooms, "rooms").Save();

        Assert.True(File.Exists(Path.Combine(Application.streamingAssetsPath, "rooms.bytes")));
        RoomContainerList loaded = new FileController("rooms").Load();
        // Byte-for-byte equal serialization shows the file reproduces the list.
        Assert.Equal(Core.ToByteArray(rooms), Core.ToByteArray(loaded));
        Assert.Null(new FileController("other").Load());
    }

    static Vector3 Highest(int seed)
    {
        // Reseeding with the mission's seed makes the noise map repeatable.
        Random.InitState(seed);
        float[,] noise = ProseduralGenerateMission.GenerateNoiseMap(20, 20, 10);
        // The flat index i of the highest cell is ordered by descending noise and taken first.
        int best = Enumerable.Range(0, 400).OrderByDescending(i => noise[i / 20, i % 20]).First();
        // Row i / 20 maps to x and column i % 20 to z, both shifted by 10 to centre. For example,
        // i = 215 gives (10 - 10, 0, 15 - 10) = (0, 0, 5).
        return new Vector3(best / 20 - 10, 0, best % 20 - 10);
    }

    [Fact]
    public void MissionPresetStandsHighestTreesKeepAwayAndItsEnemiesAndLootAreThePlayersTargets()
    {
        ProseduralGenerateMission m = null;
        FloorKit.Boot(("AirDrop", () => { Random.InitState(5); m = FloorKit.Mission(); }));
        Core.gameManager.GoToScene("AirDrop");
        Engine.Run(3, dt);

        Assert.Equal(Highest(5), m.missionPreset.transform.position);
        Vector3[] trees = m.Collider.Cast<Transform>().Select(t => t.position).ToArray();
        Assert.Equal(40, trees.Length);
        // No tree or stone stands within the preset's radius of 8.
        Assert.All(trees, t => Assert.True((t - m.missionPreset.transform.position).magnitude > 8));
        // Each tree finds only itself within 1 unit, so no two overlap.
        Assert.All(trees, t => Assert.True(trees.Count(o => (o - t).magnitude < 1) == 1));
        Assert.Equal(30, m.NonCollider.childCount);
        // Two enemies plus two loot spawns make up the preset's four targets.
        Assert.Equal(4, m.missionPreset.enemiesWord.Count);
        Assert.Equal(2, m.missionPreset.enemiesWord.Count(t => t.GetComponent<SimpleZombie>() != null));
        Assert.Same(m.missionPreset.enemiesWord, Core.player.targets);
        Assert.Equal(1, m.GetComponent<NavMeshSurface>().buildCount);
    }

    // The trees and stones where they stand and how they face.
    static string Trees(ProseduralGenerateMission m)
    {
        // Order follows the children, so matching strings also mean the same spawn order.
        return string.Join("|", m.Collider.Cast<Transform>().Select(t => t.position.x + "," + t.position.z + " " + t.eulerAngles.y + " " + t.name));
    }

    [Fact]
    public void AsMasterTheMissionSendsItsLayoutAsJsonAndTheGuestRebuildsIt()
    {
        ProseduralGenerateMission m = null;
        FloorKit.Boot(("AirDrop", () => m = FloorKit.Mission()));
        PhotonNetwork.ConnectUsingSettings("1");
        PhotonNetwork.CreateRoom("Coop", null, null);
        Core.gameManager.GoToScene("AirDrop");
        Engine.Run(3, dt);
        Vector3 preset = m.missionPreset.transform.position;
        string trees = Trees(m);
        string grass = string.Join("|", m.NonCollider.Cast<Transform>().Select(t => t.position));
        // The mission layout goes out once, buffered for others, as the _RPCMission call.
        PhotonNetwork.SentRpc sent = Assert.Single(PhotonNetwork.SentRpcs, r => r.methodName == "_RPCMission");
        Assert.Equal(PhotonTargets.OthersBuffered, sent.target);

        FloorKit.Boot(("AirDrop", () => m = FloorKit.Mission()));
        PhotonNetwork.ConnectUsingSettings("1");
        PhotonNetwork.AddLobbyRoom("Coop", 1, 4);
        PhotonNetwork.JoinRoom("Coop");
        Core.gameManager.GoToScene("AirDrop");
        Engine.Run(2, dt);
        // Before the RPC, the guest has no preset at all.
        Assert.Null(m.missionPreset);
        m.photonView.ExecuteRpc("_RPCMission", sent.parameters, PhotonNetwork.playerList[0]);
        Engine.Run(2, dt);

        Assert.Equal(preset, m.missionPreset.transform.position);
        Assert.Equal(trees, Trees(m));
        Assert.Equal(grass, string.Join("|", m.NonCollider.Cast<Transform>().Select(t => t.position)));
        // The guest lays its own loot; the enemies are the master's, sent over the network.
        Assert.Equal(2, m.missionPreset.enemiesWord.Count);
        // Only the guest's two loot entries are listed; no enemy of its own is among them.
        Assert.DoesNotContain(m.missionPreset.enemiesWord, t => t.GetComponent<Enemy>() != null);
    }

    [Fact]
    public void ARoomTakesInTheLivingEnemiesThatWalkIntoItButNotTheDead()
    {
        ProceduralGenerate g = LoadFloor(2, 2, 4);
        ProceduralRoom room = g.rooms[0];
        Enemy walker = Object.Instantiate(FloorKit.zombie, room.transform.position, Quaternion.identity).GetComponent<Enemy>();
        Enemy dead = Object.Instantiate(FloorKit.zombie, room.transform.position, Quaternion.identity).GetComponent<Enemy>();
        // One frame lets both zombies start before one is killed.
        Engine.Frame(dt);
        dead.Dead();

        Enter(room, walker);
        Enter(room, dead);

        Assert.Equal(new[] { walker.transform }, room.enemyOnRoom);
        Assert.Same(room, walker.curentRoom);
        // The walker is reparented under a container inside the room, so the room is its
        // grandparent.
        Assert.Same(room.transform, walker.transform.parent.parent);
        Assert.Null(dead.curentRoom);
    }
}
