/*
 * Decides when to show a rating prompt from a counter saved under the RateUs key. The first check
 * stores 0. Each later check adds one, and once the count reaches 10 it opens the panel and hides
 * the HUD. A value of -1 stops all prompts. "Not right now" stores 6, so the prompt returns on the
 * fourth check after it.
 */
using UnityEngine;

public class RateUsMenu : MonoBehaviour {

    public string urlAndroid;
    public string urlIOS;

    public void CheckRateUs()
    {
        if (PlayerPrefs.HasKey("RateUs"))
        {
            int count = PlayerPrefs.GetInt("RateUs");
            if (count == -1)
            {
                return;
            }

            count++;
            if (count >= 10)
            {
                gameObject.SetActive(true);
                Core.hud.HUD.SetActive(false);
            }
            PlayerPrefs.SetInt("RateUs", count);
        }
        else
        {
            PlayerPrefs.SetInt("RateUs", 0);
        }
    }

    public void ClickSure()
    {
#if UNITY_IOS
        Application.OpenURL(urlIOS);
#else
        Application.OpenURL(urlAndroid);
#endif
        PlayerPrefs.SetInt("RateUs", -1);
        gameObject.SetActive(false);
        Core.hud.HUD.SetActive(true);
    }
    public void ClickNotRightNow()
    {
        PlayerPrefs.SetInt("RateUs", 6);
        gameObject.SetActive(false);
        Core.hud.HUD.SetActive(true);
    }

    public void ClickDontAskAgain()
    {
        PlayerPrefs.SetInt("RateUs", -1);
        gameObject.SetActive(false);
        Core.hud.HUD.SetActive(true);
    }
}
