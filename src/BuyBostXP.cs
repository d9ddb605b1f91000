/*
 * Shop entry for the experience boost. Update keeps the button in step with the boost: while it is
 * active it shows the boosted badge with the remaining days and hours and hides the price,
 * otherwise it restores the price. AddBoostXP handles four buttons, with clicks locked for one
 * second. Index 1 plays an ad that calls back GetSomeXP by name if free ad rewards remain, and
 * indexes 2, 3 and 4 spend 200, 400 or 500 coins. Every path sets the boost to end countDay days
 * after network time.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyBostXP : MonoBehaviour
{
    public int countDay;
    public GameObject boosted;
    public Text boostTime;
    public Purchase purchase;
    private bool isClick;
    private float clickTime;

    public void Update()
    {
        if (isClick)
        {
            clickTime += Time.deltaTime;
            // The click lock clears after about one second of scaled time.
            if (clickTime > 1)
            {
                isClick = false;
                clickTime = 0;
            }
        }

        if (Core.pis.GetBoost())
        {
            if (!boosted.activeSelf)
            {
                boosted.SetActive(true);
                // Only on the switch to active: the label's font grows by 10 points and it gets a
                // fixed text.
                var fontSize = boosted.transform.Find("BoostTime").GetComponent<Text>().fontSize;
                boosted.transform.Find("BoostTime").GetComponent<Text>().fontSize = fontSize + 10;
                boosted.transform.Find("BoostTime").GetComponent<Text>().text = "经验提高";
            }

            if (purchase.price.gameObject.activeSelf)
            {
                purchase.isActive = false;
                purchase.price.gameObject.SetActive(false);
            }

            // Example: with 1 day, 5 hours and 40 minutes left, the label shows 1 and 5; minutes
            // are dropped.
            var subtract = Core.pis.GetBoostTime().Subtract(TimeManager.DataNet);
            boostTime.text = subtract.Days + "天 " + subtract.Hours + "时";
        }
        else
        {
            if (boosted.activeSelf)
            {
                boosted.SetActive(false);
            }

            if (!purchase.price.gameObject.activeSelf)
            {
                purchase.price.gameObject.SetActive(true);
                purchase.isActive = true;
            }
        }
    }

    public void GetSomeXP()
    {
        // Spends one free ad reward and saves the new count under "Free0".
        AdsManager.Instance.freeADSReward[0]--;
        PlayerPrefs.SetInt("Free0", (int)AdsManager.Instance.freeADSReward[0]);
        PlayerPrefs.Save();
        Core.pis.SetBoostTime(TimeManager.DataNet.AddDays(countDay));
    }

    public void AddBoostXP(int _index)
    {
        // An active boost blocks any purchase, so boosts never stack.
        if (isClick || Core.pis.GetBoost()) return;
        isClick = true;

        if (_index == 1 && AdsManager.Instance.freeADSReward[0] > 0)
            AdsManager.Instance.playVideoAds(this.gameObject, "GetSomeXP", AdsManager.VIDEO_TYPE_INDEX.VIDEO_INDEX0);

        if (_index == 2)
        {
            if (Core.pis.coins >= 200)
            {
                Core.pis.coins -= 200;
                Core.pis.SetBoostTime(TimeManager.DataNet.AddDays(countDay));
            }
            else
            {
                AdsManager.Instance.SendNoEnoughCoins();
            }
        }

        if (_index == 3)
        {
            if (Core.pis.coins >= 400)
            {
                Core.pis.coins -= 400;
                Core.pis.SetBoostTime(TimeManager.DataNet.AddDays(countDay));
            }
            else
            {
                AdsManager.Instance.SendNoEnoughCoins();
            }
        }

        if (_index == 4)
        {
            if (Core.pis.coins >= 500)
            {
                Core.pis.coins -= 500;
                Core.pis.SetBoostTime(TimeManager.DataNet.AddDays(countDay));
            }
            else
            {
                AdsManager.Instance.SendNoEnoughCoins();
            }
        }
    }
}
