// Stands in for the ads SDK's AdsManager: banners, interstitials, native and rewarded video ads, and its payment call.
using UnityEngine;

/// <summary>
/// No ad network here: banners, interstitials (plaque) and native ads are logged; a rewarded video plays to
/// the end at once and calls back the method named on the object given. SendPriceIndex is a payment and
/// answers unpaid (no call back). The free reward counters are read from PlayerPrefs Free0..Free2.
/// </summary>
public class AdsManager : MonoBehaviour
{
    public enum BANNER_TYPE_INDEX
    {
        BANNER_INDEX0
    }

    public enum PLAQUE_TYPE_INDEX
    {
        PLAQUE_INDEX0
    }

    public enum NATIVE_TYPE_INDEX
    {
        NATIVE_INDEX0,
        NATIVE_INDEX1
    }

    public enum VIDEO_TYPE_INDEX
    {
        VIDEO_INDEX0,
        VIDEO_INDEX1
    }

    public bool isOpenBanner;
    public float[] freeADSReward = new float[3];

    static AdsManager instance;

    public static AdsManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("AdsManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<AdsManager>();
                for (int i = 0; i < instance.freeADSReward.Length; i++)
                {
                    instance.freeADSReward[i] = PlayerPrefs.GetInt("Free" + i, 0);
                }
            }
            return instance;
        }
    }

    public void playBannerAds(BANNER_TYPE_INDEX index)
    {
        isOpenBanner = true;
        Debug.Log("AdsManager: banner " + index + " shown");
    }

    public void playPlaqueAds(GameObject callbackObject, string callbackMethod, PLAQUE_TYPE_INDEX index)
    {
        Debug.Log("AdsManager: interstitial " + index + " shown");
    }

    public void playNativeAds(GameObject callbackObject, string callbackMethod, NATIVE_TYPE_INDEX index)
    {
        Debug.Log("AdsManager: native ad " + index + " shown");
    }

    public void playVideoAds(GameObject callbackObject, string callbackMethod, VIDEO_TYPE_INDEX index)
    {
        Debug.Log("AdsManager: rewarded video " + index + " played to the end");
        if (callbackObject != null && !string.IsNullOrEmpty(callbackMethod))
        {
            callbackObject.SendMessage(callbackMethod);
        }
    }

    public void SendPriceIndex(GameObject callbackObject, string callbackMethod, int index)
    {
        Debug.Log("AdsManager: payment " + index + " for " + callbackMethod + " not paid");
    }

    public void SendNoEnoughCoins()
    {
        Debug.Log("AdsManager: not enough coins");
    }

    public void exitGame()
    {
        Debug.Log("AdsManager: exit game");
        Application.Quit();
    }
}
