/*
 * Tests the saving jobs: the encrypted local save and its reload, saved containers across scene
 * loads and restarts, a container's daily refill by network date, reconciling local and cloud
 * saves under sign-in and cloud outcomes, the settings menu, localized text, and the sound
 * manager. Most tests start with Engine.Reset and PhotonNetwork.Reset, and the save tests also
 * start the game through SaveKit on a new data folder, because the game keeps its state in statics
 * such as Core and PlayerPrefs. Tests that change process-wide statics (network date, Play Games
 * results, language, quality level) put them back in finally blocks. The xUnit collection
 * attribute keeps these tests from running in parallel with others in the Engine collection, since
 * they share that static state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;
using JsonCore;
using TORVORO.Localization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Issue 10: local and cloud save, saved containers, settings, localization, sound.
// Network time (job 7) is shown by StartTests (DataNet from a local server's Date header; the failure logged).
[Collection("Engine")]
public class SaveJobsTests
{
    /// <summary>
    /// Same 0.1 s step as the kit that boots the game.
    /// </summary>
    const float dt = SaveKit.dt;

    /// <summary>
    /// Sets nearly every saved field, saves, checks the stored text, overwrites part of the state,
    /// loads, and expects every value back.
    /// </summary>
    [Fact]
    public void LocalSaveKeepsTheWholeStateEncryptedInAsciiAndLoadFileRestoresIt()
    {
        Engine.Reset();
        PhotonNetwork.Reset();
        SaveKit.Start(SaveKit.NewDataFolder());
        PlayerInformationStatic pis = Core.pis;
        FastItem knife = Core.inventory.GetFastItem(0);
        FastItem food = Core.inventory.GetFastItem(11);
        pis.inventory.AddItem(knife, false);
        pis.inventory.UseItem(knife, false);
        pis.inventory.AddItem(food, false);
        pis.mail.AddItem(food, false);
        pis.nickName = "Survivor";
        pis.health = 70;
        pis.food = new SafeFloat(40);
        pis.water = new SafeFloat(30);
        pis.coins = new SafeInt(250);
        pis.defibrillator = 2;
        pis.tutorialCompleted = true;
        pis.countKills = 7;
        pis.level = new SafeInt(3);
        pis.score = new SafeInt(12);
        pis.ability = new SafeInt(1);
        pis.healthUpAbility.curent = 2;
        // Shown after loading as a sheltersOpened list of one true entry.
        pis.SetDictionaryShelters("shelter236", true);
        pis.currentScene = "shelter334";
        pis.energy = 60;
        // Moves to Map and runs a frame before saving; after the load the active scene is expected
        // to be Map.
        Core.gameManager.GoToScene("Map");
        Engine.Frame(dt);

        PlayerInformationStatic.SaveLocal();
        string stored = PlayerPrefs.GetString(PlayerInformationStatic.key);
        // Reads the stored text as ASCII bytes through the same call that decodes a cloud copy, so
        // local and cloud share one format.
        GameState cloudCopy = PlayerInformationStatic.GetJsonController().DataToGameState(Encoding.ASCII.GetBytes(stored));

        // The nickname must not appear in plain text, and a controller with another password must
        // fail to decode it.
        Assert.DoesNotContain("Survivor", stored);
        Assert.Null(new JsonController(PlayerInformationStatic.key, "another password").GetGameState(stored));
        Assert.Equal("Survivor", cloudCopy.playerStatic.nickName);
        // The save is stamped with the current time, within the last minute.
        Assert.InRange(DateTime.Parse(cloudCopy.date), DateTime.Now.AddMinutes(-1), DateTime.Now);

        // Overwrites a sample of the fields so the asserts below can only pass if the load
        // restored them.
        pis.nickName = "Other";
        pis.coins = new SafeInt(0);
        pis.level = new SafeInt(1);
        pis.healthUpAbility.curent = 0;
        pis.inventory.Reset();
        pis.mail.items = new List<FastItem>();
        PlayerInformationStatic.LoadFile();
        Engine.Frame(dt);

        Assert.Equal("Survivor", pis.nickName);
        Assert.Equal(70, pis.health);
        Assert.Equal(40, pis.food.Value);
        Assert.Equal(30, pis.water.Value);
        Assert.Equal(250, pis.coins.Value);
        Assert.Equal(2, pis.defibrillator);
        Assert.Equal(7, pis.countKills);
        Assert.Equal(3, pis.level.Value);
        Assert.Equal(12, pis.score.Value);
        Assert.Equal(1, pis.ability.Value);
        Assert.Equal(2, pis.healthUpAbility.curent);
        // maxHealth is never set in this test; the load is expected to leave it at 120.
        Assert.Equal(120, pis.maxHealth.Value);
        Assert.Equal(new List<bool> { true }, pis.sheltersOpened);
        Assert.Equal("shelter334", pis.currentScene);
        Assert.Equal(60, pis.energy);
        // The inventory keeps its order, and the knife that UseItem was called on is expected in
        // equipment slot 0.
        Assert.Equal(new[] { knife, food }, pis.inventory.items);
        Assert.Equal(knife, pis.inventory.equipment[0]);
        Assert.Equal(new[] { food }, pis.mail.items);
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Built inactive so idObject and updateTime are in place before the container starts; 1_box is
    /// the id Visit looks for.
    /// </summary>
    static SevedObjectInventory Box(bool updateTime)
    {
        GameObject box = new GameObject("Box");
        box.SetActive(false);
        SevedObjectInventory inventory = box.AddComponent<SevedObjectInventory>();
        inventory.idObject = "1_box";
        inventory.updateTime = updateTime;
        box.SetActive(true);
        return inventory;
    }

    /// <summary>
    /// Loads a scene, runs two steps, and returns the container with id 1_box, or null in a scene
    /// without one such as Map.
    /// </summary>
    static SevedObjectInventory Visit(string scene)
    {
        Core.gameManager.GoToScene(scene);
        Engine.Run(2, dt);
        return UnityEngine.Object.FindObjectsOfType<SevedObjectInventory>().FirstOrDefault(s => s.idObject == "1_box");
    }

    [Fact]
    public void SavedContainerKeepsItsItemsAcrossSceneLoadsAndRestarts()
    {
        Engine.Reset();
        PhotonNetwork.Reset();
        string folder = SaveKit.NewDataFolder();
        SaveKit.Start(folder);
        // The registered builder makes a fresh box on each load of ShelterHome, so items seen on a
        // later visit must come from saved data.
        Engine.RegisterScene("ShelterHome", () => Box(false));
        Core.pis.tutorialCompleted = true;
        FastItem knife = Core.inventory.GetFastItem(0);
        Visit("ShelterHome").AddItem(knife, false);

        Visit("Map");
        Assert.Equal(new[] { knife }, Visit("ShelterHome").items);

        // Saves, wipes the engine, registers the scene builder again, and starts from the same
        // folder to act as an app restart.
        Core.social.SaveData();
        Engine.Reset();
        PhotonNetwork.Reset();
        Engine.RegisterScene("ShelterHome", () => Box(false));
        SaveKit.Start(folder);

        // A restart resumes in the last scene, so the box comes back without a Visit.
        Assert.Equal("ShelterHome", SceneManager.GetActiveScene().name);
        SevedObjectInventory restored = UnityEngine.Object.FindObjectsOfType<SevedObjectInventory>().First(s => s.idObject == "1_box");
        Assert.Equal(new[] { knife }, restored.items);
    }

    [Fact]
    public void ContainerWithUpdateTimeRefillsOnceADayByTheNetworkDate()
    {
        // Traced by network date: the first visit on Jan 2 gives initGenerate false, a later visit
        // the same day gives true, and the first visit on Jan 3 gives false again.
        Engine.Reset();
        PhotonNetwork.Reset();
        SaveKit.Start(SaveKit.NewDataFolder());
        Engine.RegisterScene("ShelterHome", () => Box(true));
        try
        {
            TimeManager.DataNet = new DateTime(2024, 1, 2, 10, 0, 0);
            Assert.False(Visit("ShelterHome").initGenerate);
            Visit("Map");
            TimeManager.DataNet = new DateTime(2024, 1, 2, 23, 0, 0);
            Assert.True(Visit("ShelterHome").initGenerate);
            Visit("Map");
            TimeManager.DataNet = new DateTime(2024, 1, 3, 1, 0, 0);
            Assert.False(Visit("ShelterHome").initGenerate);
        }
        finally
        {
            // Puts the shared network date back so later tests do not inherit it.
            TimeManager.DataNet = DateTime.MinValue;
        }
    }

    // Two save texts made by the game's code in a throwaway start: the older with 10 coins, the newer with 20.
    static string[] OlderAndNewer()
    {
        Engine.Reset();
        PhotonNetwork.Reset();
        SaveKit.Start(SaveKit.NewDataFolder());
        // The two texts differ in coins and date by one year, so the date decides which counts as
        // newer.
        return new[] { SaveKit.SaveText(10, new DateTime(2024, 1, 1, 12, 0, 0)), SaveKit.SaveText(20, new DateTime(2025, 1, 1, 12, 0, 0)) };
    }

    /// <summary>
    /// The older text (10 coins) is the local save and the newer (20) the cloud copy; the load
    /// takes 20, and a save of 30 reaches both cloud and local.
    /// </summary>
    [Fact]
    public void SignedInLoadKeepsTheNewerOfCloudAndLocalAndSaveCommitsToTheCloud()
    {
        string[] saves = OlderAndNewer();
        string folder = SaveKit.Device(saves[0], saves[1]);
        SaveKit.Start(folder);
        Assert.Equal(20, Core.pis.coins.Value);

        Core.pis.coins = new SafeInt(30);
        Core.social.SaveData();

        Assert.Equal(30, SaveKit.CloudCopy(folder).playerStatic.coins);
        Assert.Equal(30, PlayerInformationStatic.GetJsonController().Load().playerStatic.coins);
    }

    [Fact]
    public void ConflictingCloudCopiesResolveToTheNewerWhichAnEmptyLocalTakes()
    {
        string[] saves = OlderAndNewer();
        // No local save and two cloud copies; the newer 20 wins, and no conflict file is left
        // behind.
        string folder = SaveKit.Device(null, saves[0], saves[1]);
        SaveKit.Start(folder);

        Assert.Equal(20, Core.pis.coins.Value);
        Assert.Equal(20, SaveKit.CloudCopy(folder).playerStatic.coins);
        Assert.False(File.Exists(Path.Combine(folder, "cloud", PlayerInformationStatic.key + ".conflict.bin")));
    }

    [Fact]
    public void FailedSignInOrCloudFailureUsesTheLocalSaveAlone()
    {
        string[] saves = OlderAndNewer();
        try
        {
            // Two passes: sign-in fails, or sign-in succeeds but the cloud times out. Each time
            // the local 10 is loaded, and a save of 30 stays local while the cloud keeps 20.
            foreach (bool signIn in new[] { false, true })
            {
                PlayGamesPlatform.SignInResult = signIn;
                PlayGamesPlatform.CloudStatus = signIn ? SavedGameRequestStatus.TimeoutError : SavedGameRequestStatus.Success;
                string folder = SaveKit.Device(saves[0], saves[1]);
                SaveKit.Start(folder);
                Assert.Equal(10, Core.pis.coins.Value);

                Core.pis.coins = new SafeInt(30);
                Core.social.SaveData();
                Assert.Equal(20, SaveKit.CloudCopy(folder).playerStatic.coins);
                Assert.Equal(30, PlayerInformationStatic.GetJsonController().Load().playerStatic.coins);
            }
        }
        finally
        {
            PlayGamesPlatform.SignInResult = true;
            PlayGamesPlatform.CloudStatus = SavedGameRequestStatus.Success;
        }
    }

    /// <summary>
    /// Walks a slash-separated path, creating any missing child; for example Body/Social/yt creates
    /// Body, Social and yt in turn and returns yt.
    /// </summary>
    static GameObject Child(GameObject parent, string path)
    {
        GameObject go = parent;
        foreach (string name in path.Split('/'))
        {
            Transform child = go.transform.Find(name);
            if (child == null)
            {
                child = new GameObject(name).transform;
                child.SetParent(go.transform);
            }
            go = child.gameObject;
        }
        return go;
    }

    /// <summary>
    /// Gives the dropdown a caption Text on a Label child and the given option texts in order.
    /// </summary>
    static Dropdown Dropdown(GameObject go, params string[] options)
    {
        Dropdown dropdown = go.AddComponent<Dropdown>();
        dropdown.captionText = Child(go, "Label").AddComponent<Text>();
        foreach (string option in options)
        {
            dropdown.options.Add(new Dropdown.OptionData(option));
        }
        return dropdown;
    }

    [Fact]
    public void SettingsMenuShowsTheSettingsAndOkAppliesSavesAndCloses()
    {
        Engine.Reset();
        PhotonNetwork.Reset();
        SaveKit.Start(SaveKit.NewDataFolder());
        LocalizationManager.LanguageToInt = 0;
        QualitySettings.SetQualityLevel(1);
        Core.sound.soundVolume = 0.9f;
        Core.sound.musicVolume = 0.4f;
        // A fresh clip as the only entry of the close mix, so the test can tell it was the one
        // played.
        AudioClip close = new AudioClip();
        Core.sound.close = new AudioMix(new[] { close });

        GameObject ui = new GameObject("HUD");
        ui.SetActive(false);
        GameUI hud = ui.AddComponent<GameUI>();
        hud.HUD = Child(ui, "Game");
        hud.inventory = Child(ui, "Inventory");
        hud.mapMenu = Child(ui, "MapMenu").AddComponent<MapMenu>();
        hud.setting = Child(ui, "Setting");
        foreach (string path in new[] { "Body/LanguageDropdown/Arrow", "Body/Social/yt", "Body/Social/Inst", "Body/Social/vk" })
        {
            Child(hud.setting, path);
        }
        // The setting panel is hidden before SettingMenu is added, so ShowSetting must be what
        // turns it on.
        hud.setting.SetActive(false);
        SettingMenu menu = hud.setting.AddComponent<SettingMenu>();
        menu.language = Dropdown(Child(hud.setting, "Body/LanguageDropdown"), "English", "Other");
        menu.grafic = Dropdown(Child(hud.setting, "Body/Grafic"), "LOW", "MEDIUM", "HIGH");
        menu.music = Child(hud.setting, "Body/Music").AddComponent<Slider>();
        menu.sound = Child(hud.setting, "Body/Sound").AddComponent<Slider>();
        hud.mapMenu.gameObject.SetActive(false);
        ui.SetActive(true);
        Core.hud = hud; // as GameUI.Start does
        try
        {
            hud.ShowSetting();
            Assert.True(hud.setting.activeSelf);
            // Showing the menu copies in the current quality 1 and volumes 0.9 and 0.4.
            Assert.Equal(1, menu.grafic.value);
            Assert.Equal(0.9f, menu.sound.value);
            Assert.Equal(0.4f, menu.music.value);

            menu.language.value = 1;
            menu.grafic.value = 2;
            menu.music.value = 0.2f;
            menu.sound.value = 0.6f;
            // Ok is expected to apply quality and language, set both volumes, hide the panel, show
            // the game HUD, play the close clip, and write the Setting record to PlayerPrefs.
            menu.Ok();

            Assert.Equal(2, QualitySettings.GetQualityLevel());
            Assert.Equal(1, LocalizationManager.LanguageToInt);
            Assert.Equal(0.2f, Core.sound.audioMusic.volume);
            Assert.Equal(0.6f, Core.sound.audioSound.volume);
            Assert.False(hud.setting.activeSelf);
            Assert.True(hud.HUD.activeSelf);
            Assert.Same(close, Core.sound.audioSound.lastOneShot);
            SettingMenu.Setting saved = JsonController.JsonStringPlayerPrefsToClass<SettingMenu.Setting>("Setting");
            // Read back as language, quality, music and sound, matching the values chosen above.
            Assert.Equal(new object[] { 1, 2, 0.2f, 0.6f }, new object[] { saved.language, saved.quality, saved.music, saved.sound });
        }
        finally
        {
            LocalizationManager.LanguageToInt = 0;
            QualitySettings.SetQualityLevel(1);
        }
    }

    [Fact]
    public void LocalizedTextAndDropdownFollowTheLanguage()
    {
        Engine.Reset();
        PhotonNetwork.Reset();
        LocalizationManager.LanguageToInt = 0;
        // A key with an argument fills that key's text; an unknown key comes back unchanged.
        Assert.Equal("Knife is broken", LocalizationManager.Localize("Hud.WeaponBreak", "Knife"));
        Assert.Equal("No.Such.Key", LocalizationManager.Localize("No.Such.Key"));

        GameObject label = new GameObject("Label");
        label.SetActive(false);
        Text text = label.AddComponent<Text>();
        label.AddComponent<LocalizedText>().LocalizationKey = "Inventory.Food";
        GameObject types = new GameObject("Types");
        Dropdown dropdown = Dropdown(types, "a", "b");
        types.AddComponent<LocalizedDropdown>().LocalizationKeys = new[] { "Inventory.All", "Inventory.Weapon" };
        dropdown.value = 1;
        // Only the label was inactive; activating it and running a frame lets both localizers fill
        // their texts.
        label.SetActive(true);
        Engine.Frame(dt);
        try
        {
            Assert.Equal("Food", text.text);
            // The options are replaced by the texts of the keys in order, and the caption follows
            // the selected value 1.
            Assert.Equal(new[] { "All", "Weapons" }, dropdown.options.Select(o => o.text));
            Assert.Equal("Weapons", dropdown.captionText.text);

            // Clears both texts, then switches language; the asserts expect the switch itself to
            // rewrite them without another frame.
            text.text = string.Empty;
            dropdown.captionText.text = string.Empty;
            LocalizationManager.LanguageToInt = 1;

            Assert.Equal("Food", text.text);
            Assert.Equal("Weapons", dropdown.captionText.text);
        }
        finally
        {
            LocalizationManager.LanguageToInt = 0;
            // Destroys both objects and runs a frame so they do not linger into later tests.
            UnityEngine.Object.Destroy(label);
            UnityEngine.Object.Destroy(types);
            Engine.Frame(dt);
        }
    }

    [Fact]
    public void SoundManagerPlaysItsMusicMixAndNamedSoundsAtTheSoundVolume()
    {
        Engine.Reset();
        PhotonNetwork.Reset();
        AudioClip[] music = { new AudioClip(), new AudioClip() };
        AudioClip tap = new AudioClip();
        AudioClip step = new AudioClip();
        GameObject go = new GameObject("Sound");
        go.SetActive(false);
        SoundManager sound = go.AddComponent<SoundManager>();
        sound.audioMusic = go.AddComponent<AudioSource>();
        sound.audioSound = go.AddComponent<AudioSource>();
        sound.misucMix = new AudioMix(music);
        sound.tap = new AudioMix(new[] { tap });
        go.SetActive(true);
        // On its first frame the manager starts music with a clip taken from the mix.
        Engine.Frame(dt);

        Assert.True(sound.audioMusic.isPlaying);
        Assert.Contains(sound.audioMusic.clip, music);
        HashSet<AudioClip> played = new HashSet<AudioClip>();
        // Forty stops: after each one a frame must restart the music, and across them both clips
        // of the two-clip mix must be played.
        for (int i = 0; i < 40; i++)
        {
            sound.audioMusic.Stop();
            Engine.Frame(dt);
            Assert.True(sound.audioMusic.isPlaying);
            played.Add(sound.audioMusic.clip);
        }
        Assert.Equal(music.ToHashSet(), played);
        // An empty mix yields no clip.
        Assert.Null(new AudioMix().GetClip());

        sound.musicVolume = 0.3f;
        sound.soundVolume = 0.7f;
        // Volumes go to the two sources, a tap plays as a one-shot on the sound source, and
        // SetAudio gives another source the step clip at the sound volume and starts it.
        sound.AudioTap();
        AudioSource steps = go.AddComponent<AudioSource>();
        sound.SetAudio(steps, new AudioMix(new[] { step }));

        Assert.Equal(0.3f, sound.audioMusic.volume);
        Assert.Equal(0.7f, sound.audioSound.volume);
        Assert.Same(tap, sound.audioSound.lastOneShot);
        Assert.Same(step, steps.clip);
        Assert.Equal(0.7f, steps.volume);
        Assert.True(steps.isPlaying);
    }
}
