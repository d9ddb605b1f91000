/*
 * Overlay for the map scene that is exposed through a static instance. It shows a waiting panel to
 * non-master clients in a Photon room. Each frame it pins the move timer and the Go button to the
 * player's marker on screen, and GoToScene loads the scene of the map the marker stands on.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapUI : MonoBehaviour {
    public static MapUI instance;
    public DialogueShelterMap dialogueShelter;
    public GameObject WaitingPlayer;
    public Text TimeMove;
    public GameObject btnGo;
    private void Awake()
    {
        // The last MapUI to wake becomes the shared instance.
        instance = this;

    }
    private void Start()
    {
        if (PhotonNetwork.inRoom && !PhotonNetwork.isMasterClient)
        {
            WaitingPlayer.SetActive(true);
        }
    }
    public void Update()
    {
        if (TimeMove.gameObject.activeSelf)
        {
            TimeMove.text = MapController.instance.timeMove.ToString();
            TimeMove.transform.position = Camera.main.WorldToScreenPoint(MapController.instance.playerMap.transform.position);
        }
        if (btnGo.activeSelf)
        {
            // The button is offset two units forward in world space so it sits beside the marker
            // rather than on it.
            btnGo.transform.position = Camera.main.WorldToScreenPoint(MapController.instance.playerMap.transform.position+Vector3.forward*2);
        }

    }
    public void ShowDialogueShelter(ShelterMap shelterMap)
    {
        dialogueShelter.SetDialogue(shelterMap);
    }
    public void BtnGO(bool value)
    {
        btnGo.transform.Find("Text").GetComponent<Text>().text = "进入";
        btnGo.SetActive(value);
    }
    public void GoToScene()
    {
        Core.sound.AudioTap();
        Core.gameManager.GoToScene(MapController.instance.playerMap.currentMap.scene);
    }
}
