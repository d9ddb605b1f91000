/*
 * Drives the intro, the tutorial, the world map and spawning through WorldKit, which boots the
 * game with scenes made by the given builder functions and steps the engine one frame at a time.
 * Tests wait on results with InScene and Until, which take a count, and they poke objects by
 * sending Unity messages such as OnMouseDown and OnTriggerEnter. Several tests quit and start
 * again in the same data folder, moving the saved TimeNowExit back so that the game counts time
 * spent closed, to check what a restart keeps. Each test first resets the engine and the
 * networking state, because both are static.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The intro, the tutorial, the world map and spawning, from the program's start.
[Collection("Engine")]
public class WorldJobsTests
{
    /// <summary>
    /// The frame step from WorldKit; frame counts below are in these steps.
    /// </summary>
    const float dt = WorldKit.dt;

    /// <summary>
    /// The intro component and its own clip are set by BuildStore when the Store scene is built,
    /// and the intro test reads them back.
    /// </summary>
    static Store intro;
    static AudioClip introClip;

    // The Store scene: the intro's slide image and text (2 s, then 5 s), its skip trigger and image.
    static void BuildStore()
    {
        // An EventSystem is needed so the trigger's pointer event can be built from
        // EventSystem.current.
        new GameObject("EventSystem").AddComponent<EventSystem>();
        intro = new GameObject("Store").AddComponent<Store>();
        intro.image = WorldKit.UI<Image>("Slide", intro.transform);
        intro.text = WorldKit.UI<Text>("Text", intro.transform);
        intro.trigger = intro.gameObject.AddComponent<EventTrigger>();
        intro.skipImage = WorldKit.UI<Image>("Skip", intro.transform, false);
        intro.audioMusic = WorldKit.Music(out introClip);
        // Two slides that the intro test expects to show the texts All and Food, lasting 2 and 5
        // in turn.
        intro.storeMods = new List<Store.StoreMod>()
        {
            new Store.StoreMod() { key = "Inventory.All", sprite = new Sprite(), timeAlive = 2 },
            new Store.StoreMod() { key = "Inventory.Food", sprite = new Sprite(), timeAlive = 5 }
        };
    }

    [Fact]
    public void IntroShowsItsSlidesThenTheTutorialWithTheMusicBackAndAThreeSecondHoldSkipsIt()
    {
        Engine.Reset(); PhotonNetwork.Reset();
        WorldKit.Start(("Store", BuildStore));
        AudioClip music;
        // A separate music clip for the mix, so the test can see the intro's own clip replaced by
        // it once the tutorial loads.
        Core.sound.misucMix = WorldKit.Music(out music);
        Assert.True(WorldKit.InScene("Store"));
        Engine.Frame(dt);

        // One frame after Store starts, the first slide's text and sprite and the intro's clip are
        // showing.
        Assert.Equal(("All", intro.storeMods[0].sprite, introClip), (intro.text.text, intro.image.sprite, Core.sound.audioMusic.clip));
        Engine.Run(21, dt);
        Assert.Equal(("Food", intro.storeMods[1].sprite), (intro.text.text, intro.image.sprite));
        // The tutorial is not loaded within 46 but is within 6 more, which bounds when the slides
        // hand over.
        Assert.False(WorldKit.InScene("Tutorial", 46));
        Assert.True(WorldKit.InScene("Tutorial", 6));
        Assert.Same(music, Core.sound.audioMusic.clip);

        // Back in Store, a pointer down on the trigger with no pointer up skips to Tutorial after
        // more than 28 and within 4 more, far sooner than the slides would end.
        Core.gameManager.GoToScene("Store");
        Assert.True(WorldKit.InScene("Store"));
        Engine.Frame(dt);
        intro.trigger.OnPointerDown(new PointerEventData(EventSystem.current) { position = new Vector2(5, 7) });
        Assert.False(WorldKit.InScene("Tutorial", 28));
        Assert.True(WorldKit.InScene("Tutorial", 4));
    }

    /// <summary>
    /// Boots with a Map builder, expects the boot to land in Store, moves to Map and runs one frame
    /// so the map's start code has run before the MapScene is returned.
    /// </summary>
    static WorldKit.MapScene OpenMap(string folder)
    {
        WorldKit.Start(folder, ("Map", WorldKit.BuildMap));
        Assert.True(WorldKit.InScene("Store"));
        Core.gameManager.GoToScene("Map");
        Assert.True(WorldKit.InScene("Map"));
        Engine.Frame(dt);
        return WorldKit.map;
    }

    [Fact]
    public void MapPutsThePlayerHomeAndRunsToAnOpenShelterThenEntersIt()
    {
        // ResetAxis clears joystick input left over from other tests, since this test later sets
        // the camera axis.
        Engine.Reset(); PhotonNetwork.Reset(); JoystickManager.ResetAxis();
        WorldKit.MapScene m = OpenMap(SaveKit.NewDataFolder());
        PlayerMap player = m.map.playerMap;

        // There are four map points, the fourth being AirDrop, and the player starts at home with
        // the camera at its starting position.
        Assert.Equal((4, "AirDrop"), (m.map.maps.Count, m.map.maps[3].scene));
        Assert.Same(m.home, player.currentMap);
        Assert.Equal(new Vector3(0, 15, -5), m.map.cameraTr.position);

        // A locked point opens no dialogue; with 29 energy the near shelter hides Run and its
        // time, and with 40 both show, matching the price of 30.
        m.locked.SendMessage("OnMouseDown");
        Assert.False(m.dialogue.gameObject.activeSelf);
        Core.pis.energy = 29;
        m.near.SendMessage("OnMouseDown");
        Assert.Equal((false, false), (m.dialogue.btnRun.activeSelf, m.dialogue.timeRun.gameObject.activeSelf));
        m.dialogue.Exit();
        Core.pis.energy = 40;
        m.near.SendMessage("OnMouseDown");
        Assert.Equal((true, true), (m.dialogue.btnRun.activeSelf, m.dialogue.timeRun.gameObject.activeSelf));
        // The dialogue shows the shelter's name, a 20 s walk, a 5 s run and the price of 30, and
        // two of the three level marks are on.
        Assert.Equal(("庇护所 256号", "0m 20s", "0m 5s", "30"),
            (m.dialogue.nameShelter.text, m.dialogue.timeGo.text, m.dialogue.timeRun.text, m.dialogue.price.text));
        Assert.Equal(new[] { true, true, false }, System.Array.ConvertAll(m.dialogue.levels, l => l.activeSelf));

        // Running spends 30 of the 40 energy and hides the Go button until arrival.
        m.dialogue.Run();
        Assert.Equal(10f, Core.pis.energy);
        Assert.False(m.ui.btnGo.activeSelf);
        // After 30 frames the player is about 6 units along z, and the time-left text begins with
        // 00:02.
        Engine.Run(30, dt);
        Assert.InRange(player.transform.position.z, 5.5f, 6.5f);
        Assert.Equal("00:02", m.ui.TimeMove.text.Substring(0, 5));

        // The run ends within 30 more; the player then stands at the shelter's point with
        // Shelter256 as the scene, and energy has grown back to between 12 and 13.
        Assert.True(WorldKit.Until(() => !player.running, 30));
        Assert.Equal(("Shelter256", m.near, new Vector3(0, 0, 10)), (Core.pis.currentScene, player.currentMap, player.transform.position));
        Assert.True(m.ui.btnGo.activeSelf);
        Assert.InRange(Core.pis.energy, 12f, 13f);

        // Holding the camera axis right for 100 frames moves the camera from x 0 to x 20, with y
        // and z unchanged.
        JoystickManager.SetAxis("CameraMove", new Vector2(1, 0), true);
        Engine.Run(100, dt);
        JoystickManager.ResetAxis();
        Assert.Equal(new Vector3(20, 15, -5), m.map.cameraTr.position);

        // Go in the map UI loads the shelter's scene.
        m.ui.GoToScene();
        Assert.True(WorldKit.InScene("Shelter256"));
    }

    // From the Map to ShelterHome, whose spawn points are WorldKit.BuildSpawn's.
    static void GoFromMap()
    {
        Assert.True(WorldKit.InScene("Store"));
        // A player prefab lets ShelterHome spawn the player, and passing through Map makes Map the
        // scene he came from.
        Core.gameManager.playerPrefab = WorldKit.PlayerPrefab();
        Core.gameManager.GoToScene("Map");
        Assert.True(WorldKit.InScene("Map"));
        Core.gameManager.GoToScene("ShelterHome");
        Assert.True(WorldKit.InScene("ShelterHome"));
        Engine.Frame(dt);
    }

    [Fact]
    public void PlayerSpawnsNearThePointForTheSceneHeCameFrom()
    {
        Engine.Reset(); PhotonNetwork.Reset();
        WorldKit.Start(("ShelterHome", () => WorldKit.BuildSpawn(false)));
        GoFromMap();

        // The player lands within -2 to 1 of (50, 0, 0) on x and z, facing 90°.
        Vector3 offset = Core.player.transform.position - new Vector3(50, 0, 0);
        Assert.InRange(offset.x, -2f, 1f);
        Assert.InRange(offset.z, -2f, 1f);
        Assert.Equal(90f, Core.player.transform.rotation.eulerAngles.y, 2);
    }

    [Fact]
    public void InARoomTheMasterSendsEveryoneTheSpawnPointItselfIncluded()
    {
        Engine.Reset(); PhotonNetwork.Reset();
        WorldKit.Start(("ShelterHome", () => WorldKit.BuildSpawn(true)));
        Engine.Frame(dt);
        // Connecting, creating a room and adding a second player makes this client the master
        // before the scenes change.
        PhotonNetwork.ConnectUsingSettings("v");
        PhotonNetwork.CreateRoom("room", null, null);
        PhotonNetwork.AddOtherPlayer("other");
        GoFromMap();

        // The master's own player also turns to 90°, and _Spawn is sent to All with 1 as its first
        // argument, so the master receives it too.
        Assert.Equal(90f, Object.FindObjectOfType<Player>().transform.rotation.eulerAngles.y, 2);
        PhotonNetwork.SentRpc rpc = PhotonNetwork.SentRpcs.Find(r => r.methodName == "_Spawn");
        Assert.Equal((PhotonTargets.All, 1), (rpc.target, rpc.parameters[0]));
    }

    /// <summary>
    /// Builds Tutorial plus any extra scenes, boots into Store, calls GoTutorial and runs two
    /// frames before returning the scene's parts.
    /// </summary>
    static WorldKit.TutorialScene OpenTutorial(params (string, System.Action)[] more)
    {
        WorldKit.Start(more.Append(("Tutorial", WorldKit.BuildTutorial)).ToArray());
        Assert.True(WorldKit.InScene("Store"));
        Core.gameManager.GoTutorial();
        Assert.True(WorldKit.InScene("Tutorial"));
        Engine.Run(2, dt);
        return WorldKit.tutorial;
    }

    [Fact]
    public void TutorialRoomsCloseWhileTheirEnemiesFightAndOpenWithTheNextStepWhenTheLastDies()
    {
        Engine.Reset(); PhotonNetwork.Reset();
        WorldKit.TutorialScene t = OpenTutorial();
        Collider body = t.player.GetComponent<Collider>();
        TutorialDoor door = t.room.tutorialDoors[0];

        // Entering the room's trigger closes its door as a solid collider and makes the zombie the
        // player's only target.
        t.player.transform.position = new Vector3(0, 0, -6);
        t.room.SendMessage("OnTriggerEnter", body);
        Assert.Equal((TutorialDoor.StatusDoor.close, false), (door.curentStatus, door.GetComponent<Collider>().isTrigger));
        Assert.Equal(new[] { t.zombie.transform }, t.player.targets);
        // Waits up to 30 for the zombie to choose a punch, then plays an attack whose weapon
        // touches the player's collider, so health must fall.
        Assert.True(WorldKit.Until(() => t.zombie._typeAttack == (int)TutorialZombie.TypeAttack.punch, 30));
        float health = Core.pis.health;
        t.zombie.StartAnimationAttack();
        t.zombie.defoltWeapon.SendMessage("OnTriggerEnter", body);
        t.zombie.EndAnimationAttack();
        Assert.True(Core.pis.health < health);

        // 1000 damage kills it, adding one kill and changing its tag to Case; a frame later the
        // door is open and the Marauding step shows with time frozen at 0.
        t.zombie.DamageMessage(1000, t.player);
        Assert.Equal((1, "Case"), (Core.pis.countKills, t.zombie.tag));
        Engine.Frame(dt);
        Assert.Equal((TutorialDoor.StatusDoor.open, true, 0f), (door.curentStatus, t.hud.tutorialHUD.Marauding.activeSelf, Time.timeScale));
        t.hud.tutorialHUD.MaraudingOk();

        t.player.transform.position = new Vector3(0, 0, 37);
        t.boss.transform.rotation = Quaternion.identity; // facing away: its ray misses the player, so it jumps
        // Entering the boss room starts the boss; turned away, it picks jump within 30, and
        // JumpAttack costs the player health.
        t.bossRoom.SendMessage("OnTriggerEnter", body);
        Assert.True(WorldKit.Until(() => t.boss._typeAttack == (int)TurotialBoss.TypeAttack.jump, 30));
        health = Core.pis.health;
        t.boss.JumpAttack();
        Assert.True(Core.pis.health < health);
        t.boss.EndAnimationAttack();
        // In a longer reach, the player 7 m off along its way: beyond its 5 m ray, so it jumps again.
        t.boss.distation = new Count(0f, 8f);
        t.player.transform.position = t.boss.transform.position + Vector3.back * 7;
        PlayerKit.Run(0.5f);
        Assert.Equal((int)TurotialBoss.TypeAttack.jump, t.boss._typeAttack);
        // Killing the boss shows the exit button, and a frame later the LeaveBunker step shows
        // with time frozen.
        t.boss.DamageMessage(1000, t.player);
        Assert.True(t.hud.ExitBunkerBtn.activeSelf);
        Engine.Frame(dt);
        Assert.Equal((true, 0f), (t.hud.tutorialHUD.LeaveBunker.activeSelf, Time.timeScale));
    }

    [Fact]
    public void EachTutorialStepFreezesTimeTillItsOkAndDyingShowsTheTutorialsDeadPanel()
    {
        Engine.Reset(); PhotonNetwork.Reset();
        WorldKit.TutorialScene t = OpenTutorial();
        TutorialHUD h = t.hud.tutorialHUD;
        Collider body = t.player.GetComponent<Collider>();

        // Entering the activator turns on its first goToActivate object and off its first
        // goToDisable one; the loot step is already up, so Step gets an empty action, and a second
        // entry does not show it again.
        t.activator.SendMessage("OnTriggerEnter", body);
        Assert.Equal((true, false), (t.activator.goToActivate[0].activeSelf, t.activator.goToDisable[0].activeSelf));
        Step(() => { }, h.LootObjectOk, h.LootObject);
        t.activator.SendMessage("OnTriggerEnter", body);
        Assert.False(h.LootObject.activeSelf);

        // Two units in front of the nameplate and one frame on, it is among the player's near
        // objects and outlined; using it shows the ClearRoom step and turns the disabled object
        // back on.
        t.player.transform.position = t.nameplate.transform.position + new Vector3(0, 0, 2);
        Engine.Frame(dt);
        Assert.Contains(t.nameplate.gameObject, t.player.nearObjects);
        Assert.True(t.nameplate.GetComponent<Outline>().enabled);
        Step(t.nameplate.Use, h.ClearRoomOk, h.ClearRoom);
        Assert.True(t.activator.goToDisable[0].activeSelf);
        // Each remaining step is shown by its action and closed by its Ok in this order, and
        // afterwards the last one-shot played is WorldKit.tap.
        Step(t.controller.KillBoss, h.KillBossOk, h.KillBoss);
        Step(t.controller.LeaveBunker, h.LeaveBunkerOk, h.LeaveBunker);
        Step(t.hud.LevelUp, h.LevelUpOk, h.LevelUp);
        Step(t.controller.Marauding, h.MaraudingOk, h.Marauding);
        Assert.Same(WorldKit.tap, Core.sound.audioSound.lastOneShot);

        // Dying in the tutorial shows the tutorial's own dead panel and not the revival panel.
        t.player.DamageMessage(1000, t.zombie);
        Assert.Equal((true, false), (t.hud.TutorialDead.activeSelf, t.hud.Revival.gameObject.activeSelf));
    }

    /// <summary>
    /// Runs the action that should show a step panel, checks that the panel is up with time frozen,
    /// then presses Ok and checks that the panel hides and time runs at 1 again.
    /// </summary>
    static void Step(System.Action step, System.Action ok, GameObject panel)
    {
        step();
        Assert.Equal((true, 0f), (panel.activeSelf, Time.timeScale));
        ok();
        Assert.Equal((false, 1f), (panel.activeSelf, Time.timeScale));
    }

    [Fact]
    public void LeavingTheBunkerEndsTheTutorialAndAsksANameUntilOneIsGiven()
    {
        Engine.Reset(); PhotonNetwork.Reset();
        WorldKit.TutorialScene t = OpenTutorial(("ShelterHome", () => WorldKit.Hud()));

        // Exiting marks the tutorial done and loads ShelterHome, where a frame later the name
        // panel is up.
        t.hud.ExitBunker();
        Assert.True(Core.pis.tutorialCompleted);
        Assert.True(WorldKit.InScene("ShelterHome"));
        Engine.Frame(dt);
        TutorialHUD h = Core.hud.tutorialHUD;
        Assert.True(h.InputName.activeSelf);

        // An empty name is refused with the alarm sound, leaving the panel open and the nickname
        // unchanged; a non-empty name is taken, closes the panel and shows the end panel.
        string nick = Core.pis.nickName;
        h.nik.text = "";
        h.InputNamelOk();
        Assert.Equal((WorldKit.alarm, true, nick), (Core.sound.audioSound.lastOneShot, h.InputName.activeSelf, Core.pis.nickName));
        h.nik.text = "Ann";
        h.InputNamelOk();
        Assert.Equal(("Ann", false, true), (Core.pis.nickName, h.InputName.activeSelf, h.EndTutorial.activeSelf));
        // Ok on the end panel clears GameUI's static endTutorial flag.
        h.EndTutorialOk();
        Assert.False(GameUI.endTutorial);

        // Leaving by the exit was saved: started again, the game resumes in the shelter.
        WorldKit.Start(Engine.DataFolder, ("ShelterHome", () => WorldKit.Hud()));
        Assert.True(WorldKit.InScene("ShelterHome"));
        Assert.Equal((true, "Ann"), (Core.pis.tutorialCompleted, Core.pis.nickName));
    }

    [Fact]
    public void ASceneOpenedWithoutTheBootMakesOneGameManagerWithGodModeAsSet()
    {
        Engine.Reset(); PhotonNetwork.Reset();
        // Start with no scenes returns the boot object, which is registered as the GameManager
        // prefab; clearing Core.gameManager makes the scene act as if it were opened without the
        // boot.
        GameObject boot = WorldKit.Start();
        Engine.RegisterPrefab("GameManager", boot);
        Core.gameManager = null;
        // The scene is built inactive so both components have their fields set before activation,
        // and between them they must make only one GameManager.
        GameObject scene = new GameObject("Scene");
        scene.SetActive(false);
        scene.AddComponent<TutorialController>().gameManager = boot;
        TestRoom room = scene.AddComponent<TestRoom>();
        room.gameManager = boot;
        room.godMode = true;
        scene.SetActive(true);
        // sceneObject is static, so it is read and then set back to false to keep it from
        // affecting later tests.
        bool made = GameManager.sceneObject;
        GameManager.sceneObject = false;

        Assert.Single(Object.FindObjectsOfType<GameManager>());
        Assert.True(made && Core.tutorial != null);
        Engine.Frame(dt);
        // The godMode set on the room reaches the player after a frame.
        Assert.True(Core.pis.isGod);
    }

    [Fact]
    public void ATripUnderWayAtQuitIsResumedOrFinishedAndEnergyRefillsWhileClosed()
    {
        Engine.Reset(); PhotonNetwork.Reset(); JoystickManager.ResetAxis();
        // A new player's only save is the tutorial's end, made before the map is opened.
        WorldKit.TutorialScene t = OpenTutorial(("ShelterHome", () => WorldKit.Hud()), ("Map", WorldKit.BuildMap));
        string folder = Engine.DataFolder;
        // Energy is 40 before the trip; the tutorial's end saves, then a trip to the near shelter
        // starts and runs 30 frames before the game quits.
        Core.pis.energy = 40;
        t.hud.ExitBunker();
        Engine.Frame(dt);
        Core.hud.tutorialHUD.nik.text = "Marta";
        Core.hud.tutorialHUD.InputNamelOk();
        Core.gameManager.GoToScene("Map");
        Assert.True(WorldKit.InScene("Map"));
        Engine.Frame(dt);
        WorldKit.MapScene m = WorldKit.map;
        m.near.SendMessage("OnMouseDown");
        m.dialogue.Go();
        Engine.Run(30, dt);
        Engine.Quit();
        // The folder's files are copied right after the quit, so the copy can be started
        // separately with a different time closed.
        string copy = Directory.CreateDirectory(SaveKit.NewDataFolder()).FullName;
        foreach (string file in Directory.GetFiles(folder))
            File.Copy(file, Path.Combine(copy, Path.GetFileName(file)));

        // Closed for 10 s, the trip is still running with 3 to 6 s left and energy is about 45; it
        // does not end within 20 but does within 50, landing in Shelter256.
        m = Restart(folder, 10);
        Assert.True(m.map.playerMap.running);
        Assert.InRange(m.map.timeMove.TimeOfSeconds(), 3, 6);
        Assert.InRange(Core.pis.energy, 44.9f, 45.8f);
        Assert.False(WorldKit.Until(() => !m.map.playerMap.running, 20));
        Assert.True(WorldKit.Until(() => !m.map.playerMap.running, 50));
        Assert.Equal("Shelter256", Core.pis.currentScene);

        // Closed for an hour, the trip has finished at the near shelter and energy is full at 100.
        m = Restart(copy, 3600);
        Assert.Equal((false, "Shelter256", m.near, 100f), (m.map.playerMap.running, Core.pis.currentScene, m.map.playerMap.currentMap, Core.pis.energy));
    }

    [Fact]
    public void ATripToAMissionUnderWayAtQuitEndsThereThoughTheNextStartDrawsOtherMissions()
    {
        Engine.Reset(); PhotonNetwork.Reset(); JoystickManager.ResetAxis();
        string folder = SaveKit.NewDataFolder();
        WorldKit.MapScene m = OpenMap(folder);
        // The fourth point is AirDrop; the game quits 10 frames into the trip there.
        m.map.maps[3].SendMessage("OnMouseDown");
        m.dialogue.Go();
        Engine.Run(10, dt);
        Engine.Quit();

        // The next start, an hour on, has a second mission first in the list to draw from.
        WorldKit.Start(folder, ("Map", () =>
        {
            WorldKit.BuildMap();
            // A Factory mission is placed first in the list that missions are drawn from.
            ShelterMap factory = Engine.Prefab("Factory").AddComponent<ShelterMap>();
            factory.scene = "Factory";
            factory.key = "";
            WorldKit.map.map.missionSpawnPref.Insert(0, factory.gameObject);
            // A fixed seed makes the draw at this start repeatable.
            Random.InitState(1);
        }));
        Assert.True(WorldKit.InScene("Store"));
        // Moving TimeNowExit back an hour means the trip is long over, yet the player must still
        // end at AirDrop, the trip's destination.
        PlayerPrefs.SetString("TimeNowExit", System.DateTime.Parse(PlayerPrefs.GetString("TimeNowExit")).AddSeconds(-3600).ToString());
        Core.gameManager.GoToScene("Map");
        Assert.True(WorldKit.InScene("Map"));
        Engine.Frame(dt);
        Assert.Equal(("AirDrop", "AirDrop"), (Core.pis.currentScene, WorldKit.map.map.playerMap.currentMap.scene));
    }

    // The next start, as if the game had been closed the given seconds before, and the map opened from the shelter.
    static WorldKit.MapScene Restart(string folder, int secondsClosed)
    {
        WorldKit.Start(folder, ("ShelterHome", () => WorldKit.Hud()), ("Map", WorldKit.BuildMap));
        // TimeNowExit holds the exit time as DateTime text; moving it back by secondsClosed before
        // the map opens makes the game count that much time as closed.
        System.DateTime exit = System.DateTime.Parse(PlayerPrefs.GetString("TimeNowExit"));
        PlayerPrefs.SetString("TimeNowExit", exit.AddSeconds(-secondsClosed).ToString());
        Assert.True(WorldKit.InScene("ShelterHome"));
        Core.gameManager.GoToScene("Map");
        Assert.True(WorldKit.InScene("Map"));
        Engine.Frame(dt);
        return WorldKit.map;
    }
}
