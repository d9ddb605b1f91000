/*
 * Opens the Android link set on the component when clicked.
 */
using UnityEngine;

public class URLButton : MonoBehaviour {

    public string urlAndroid;
    public string urlIOS;

    public void ClickURL()
    {
        Application.OpenURL(urlAndroid);
    }

}
