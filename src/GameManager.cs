/*
 * The boot object: on Awake it registers itself and the services on its GameObject in Core, stays
 * across scene loads, applies the saved settings and starts the network time fetch. It then runs
 * the scene flow: Scene is the scene the player is in (the one saved), LastScene the one left
 * (spawn points match it), Scenes[0] the start. In a Photon room a scene change goes through
 * Core.onlineGame, which loads it for everyone once every player has asked for it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using JsonCore;

public class GameManager : MonoBehaviour
{
    public static bool sceneObject;

    public string[] Scenes = new string[0];
    public string Scene = string.Empty;
    public string LastScene = string.Empty;
    public string WaitScene = string.Empty;

    public GameObject playerPrefab;
    public GameObject onlineGamePrefab;

    public Color red = Color.red;
    public Color blue = Color.blue;

    void Awake()
    {
        Core.gameManager = this;
        Core.pis = GetComponent<PlayerInformationStatic>();
        Core.sound = GetComponent<SoundManager>();
        Core.social = GetComponent<TORVOROSocialPlatforms>();
        Core.inventory = GetComponent<InventoryScript>();
        Core.online = GetComponent<OnlineManager>();
        Core.assetObjectsRoom = GetComponent<AssetObjectsRoom>();
        DontDestroyOnLoad(gameObject);

        SettingMenu.Setting setting = JsonController.JsonStringPlayerPrefsToClass<SettingMenu.Setting>("Setting");
        if (setting != null)
        {
            setting.ApplySetting();
        }
        StartCoroutine(TimeManager.GetDateTime());
    }

    public void GoToScene(string nameLevel)
    {
        if (PhotonNetwork.inRoom && Core.onlineGame != null)
        {
            WaitScene = nameLevel;
            if (Scene != "Map" && Core.hud != null)
            {
                Core.hud.ShowWaitingPlayers();
            }
            Core.onlineGame.GoToScene(nameLevel);
            return;
        }
        GoToPhotonScene(nameLevel);
    }

    public void GoStart()
    {
        if (PhotonNetwork.inRoom && Core.onlineGame != null)
        {
            Core.onlineGame.GoStart();
            return;
        }
        GoPhotonStart();
    }

    public void GoTutorial()
    {
        GoToScene("Tutorial");
    }

    public void GoToPhotonScene(string nameLevel)
    {
        LastScene = Scene;
        Scene = nameLevel;
        WaitScene = string.Empty;
        SceneManager.LoadScene(nameLevel);
    }

    public void GoPhotonStart()
    {
        GoToPhotonScene(Scenes[0]);
    }

    public void GoLastPhotonScene()
    {
        GoToPhotonScene(LastScene);
    }

    public void SpawnPlayer(Vector3 position, Quaternion rotation)
    {
        GameObject obj;
        if (PhotonNetwork.inRoom)
        {
            obj = PhotonNetwork.Instantiate(playerPrefab.name, position, rotation, 0);
        }
        else
        {
            obj = Instantiate(playerPrefab, position, rotation);
        }
        obj.GetComponent<Player>().startRot = rotation;
    }

    public void SpawnOnlineGameConntroller()
    {
        if (PhotonNetwork.isMasterClient && Core.onlineGame == null)
        {
            PhotonNetwork.InstantiateSceneObject(onlineGamePrefab.name, Vector3.zero, Quaternion.identity, 0, null);
        }
    }

    public static GameObject GetPrefab(Dictionary<string, GameObject> dictionary, string name)
    {
        GameObject prefab;
        if (dictionary.TryGetValue(name, out prefab))
        {
            return prefab;
        }
        Debug.LogWarning("Prefab not found: " + name);
        return null;
    }
}
