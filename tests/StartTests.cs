/*
 * Runs the real boot path with a given data folder and time server while capturing console output,
 * then checks the scene, the player data, the settings and the network time that result. Start
 * swaps Console.Out for a StringWriter, resets the engine and the stored network time, builds the
 * boot object and runs ten frames, then restores the console in a finally. NoServer picks a
 * loopback port that was free a moment before, so the time request fails; the last test instead
 * answers one HTTP request with a fixed Date header.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using JsonCore;
using TORVORO.Localization;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The start as host/ runs it: the boot object, then frames, the game's own code doing the rest.
[Collection("Engine")]
public class StartTests
{
    const float dt = 1f / 30f;

    /// <summary>
    /// Port 0 lets the OS choose a free port; the port is read and the listener released, so a
    /// later connection there is most likely refused.
    /// </summary>
    static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    // Boots as the host does and runs some frames; gives back the log.
    static string Start(string dataFolder, string timeServer)
    {
        // Output is redirected so that exceptions the game logs can be asserted on, and the
        // finally restores the old writer even when boot throws.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            Engine.Reset();
            // DataNet starts at MinValue, so a test can tell whether a time was fetched.
            TimeManager.DataNet = DateTime.MinValue;
            TimeManager.timeServer = timeServer;
            Boot.Build(dataFolder);
            Engine.Run(10, dt);
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    static string NoServer()
    {
        return "http://127.0.0.1:" + FreePort() + "/";
    }

    [Fact]
    public void NewPlayerBootsIntoStoreWithDefaultsThoughTheTimeServerIsDown()
    {
        Engine.Reset();
        string log = Start(SaveKit.NewDataFolder(), NoServer());

        Assert.Equal("Store", SceneManager.GetActiveScene().name);
        Assert.Same(Core.gameManager, UnityEngine.Object.FindObjectOfType<GameManager>());
        Assert.Equal(1, Core.pis.level.Value);
        Assert.Equal(0, Core.pis.coins.Value);
        Assert.StartsWith("Player", Core.pis.nickName);
        Assert.False(Core.pis.tutorialCompleted);
        Assert.Equal(0.5f, Core.sound.audioMusic.volume);
        Assert.Equal(1f, Core.sound.audioSound.volume);
        // The failed time request is logged as an exception, boot still reaches Store, and DataNet
        // stays at MinValue.
        Assert.Contains("[Exception] System.Net.WebException", log);
        Assert.Equal(DateTime.MinValue, TimeManager.DataNet);
    }

    [Fact]
    public void ReturningPlayerBootsIntoSavedSceneWithAllRestored()
    {
        // The first Start makes a player in the folder; the changes below are saved locally, and a
        // second Start in the same folder must load them.
        Engine.Reset();
        string folder = SaveKit.NewDataFolder();
        Start(folder, NoServer());
        FastItem knife = Core.inventory.GetFastItem(0);
        FastItem food = Core.inventory.GetFastItem(11);
        Core.pis.inventory.AddItem(knife, false);
        Core.pis.inventory.AddItem(food, false);
        // Using the knife equips it in slot 0 while slot 1 stays empty, as checked after the
        // restart.
        Core.pis.inventory.UseItem(knife, false);
        Core.pis.tutorialCompleted = true;
        Core.pis.coins = new SafeInt(250);
        Core.pis.level = new SafeInt(4);
        // Moving to Map and running a frame before SaveLocal makes Map the scene the next boot
        // restores.
        Core.gameManager.GoToScene("Map");
        Engine.Frame(dt);
        PlayerInformationStatic.SaveLocal();

        Start(folder, NoServer());

        Assert.Equal("Map", SceneManager.GetActiveScene().name);
        Assert.True(Core.pis.tutorialCompleted);
        Assert.Equal(250, Core.pis.coins.Value);
        Assert.Equal(4, Core.pis.level.Value);
        Assert.Equal(2, Core.pis.inventory.items.Count);
        Assert.Contains(knife, Core.pis.inventory.items);
        Assert.Contains(food, Core.pis.inventory.items);
        Assert.Equal(knife, Core.pis.inventory.equipment[0]);
        Assert.Equal(FastItem.none, Core.pis.inventory.equipment[1]);
    }

    [Fact]
    public void SavedSettingsAreAppliedAtBoot()
    {
        Engine.Reset();
        string folder = SaveKit.NewDataFolder();
        Engine.DataFolder = folder;
        // The Setting is written to prefs before boot; its values come back as language 1, quality
        // level 2, music 0.25 and sound 0.75, and quality is set to 0 first so the change to 2
        // shows it was applied.
        JsonController.ClassToJsonStringPlayerPrefs(new SettingMenu.Setting(1, 2, 0.25f, 0.75f), "Setting");
        QualitySettings.SetQualityLevel(0);
        try
        {
            Start(folder, NoServer());

            Assert.Equal(2, QualitySettings.GetQualityLevel());
            Assert.Equal(1, LocalizationManager.LanguageToInt);
            Assert.Equal(0.75f, Core.sound.audioSound.volume);
            Assert.Equal(0.25f, Core.sound.audioMusic.volume);
        }
        finally
        {
            // The language is static, so it is set back to 0 even when the test fails.
            LocalizationManager.LanguageToInt = 0;
        }
    }

    [Fact]
    public void TimeComesFromTheDateHeaderOfTheTimeServer()
    {
        Engine.Reset();
        TcpListener server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        // The thread reads until the blank line that ends the request headers, or until the client
        // closes, and then writes one response with a Date header and no body.
        Thread answer = new Thread(() =>
        {
            using (TcpClient client = server.AcceptTcpClient())
            {
                NetworkStream stream = client.GetStream();
                StringBuilder request = new StringBuilder();
                byte[] buffer = new byte[1024];
                while (!request.ToString().Contains("\r\n\r\n"))
                {
                    int read = stream.Read(buffer, 0, buffer.Length);
                    if (read == 0)
                        break;
                    request.Append(Encoding.ASCII.GetString(buffer, 0, read));
                }
                byte[] response = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nDate: Tue, 02 Jan 2024 03:04:05 GMT\r\n"
                    + "Content-Length: 0\r\nConnection: close\r\n\r\n");
                stream.Write(response, 0, response.Length);
            }
        });
        answer.Start();
        try
        {
            Start(SaveKit.NewDataFolder(), "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/");
        }
        finally
        {
            // Join waits at most five seconds, so a boot that never connects cannot hang the test,
            // and Stop closes the listener either way.
            answer.Join(5000);
            server.Stop();
        }

        // The header's GMT time must come back in DataNet, compared as UTC.
        Assert.Equal(new DateTime(2024, 1, 2, 3, 4, 5, DateTimeKind.Utc), TimeManager.DataNet.ToUniversalTime());
        Assert.Equal("Store", SceneManager.GetActiveScene().name);
    }
}
