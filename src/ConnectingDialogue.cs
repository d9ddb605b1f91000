/*
 * Animates a "Connecting" label and shows Photon's detailed connection state every frame, reveals
 * the cancel control after five seconds, and hides itself once Photon reports a connection.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConnectingDialogue : MonoBehaviour
{
    public Text connect;
    public Text status;
    public GameObject cancel;

    float timer;

    public void Update()
    {
        connect.text = "Connecting" + GetConnectingDots();
        status.text = "Status: " + PhotonNetwork.connectionStateDetailed;
        timer += Time.deltaTime;

        if(timer > 5f){cancel.SetActive(true);}
        if (PhotonNetwork.connected)
        {
            gameObject.SetActive(false);
        }
    }

    string GetConnectingDots()
    {
        string dots = string.Empty;


        // Elapsed time times three, modulo 4 and floored, gives 0 to 3 dots and adds one every
        // third of a second; at 1.0 s, 3 % 4 = 3 gives three dots.
        for (int i = 0; i < Mathf.FloorToInt((Time.timeSinceLevelLoad * 3) % 4); i++)
        {
            dots += " .";
        }
        return dots;
    }
}
