/*
 * Shop entry for revival items. Indexes 1 and 2 play a rewarded ad when their free counter is
 * above zero and give the reward through GetSomeDefibrillator, while indexes 3 and 4 cost 200 or
 * 500 coins. Clicks lock for about a second.
 */
using UnityEngine;

public class BuyDefibrillator : MonoBehaviour
{
    public int count;
    private bool isClick;
    private float clickTime;

    // Update is called once per frame
    void Update()
    {
        if (isClick)
        {
            clickTime += Time.deltaTime;
            if (clickTime > 1)
            {
                isClick = false;
                clickTime = 0;
            }
        }
    }

    public void GetSomeDefibrillator()
    {
        // The counter spent depends on this component's count, not the button index: count 1
        // spends slot 1 and any other count spends slot 2, each saved under its own key.
        if (count == 1)
        {
            AdsManager.Instance.freeADSReward[1]--;
            PlayerPrefs.SetInt("Free1", (int)AdsManager.Instance.freeADSReward[1]);
            PlayerPrefs.Save();
        }
        else
        {
            AdsManager.Instance.freeADSReward[2]--;
            PlayerPrefs.SetInt("Free2", (int)AdsManager.Instance.freeADSReward[2]);
            PlayerPrefs.Save();
        }

        Core.pis.defibrillator += count;
    }

    public void AddDefibrillator(int _index)
    {
        if (isClick) return;
        isClick = true;

        if (_index == 1 && AdsManager.Instance.freeADSReward[1] > 0)
        {
            AdsManager.Instance.playVideoAds(this.gameObject, "GetSomeDefibrillator",
                AdsManager.VIDEO_TYPE_INDEX.VIDEO_INDEX0);
        }

        if (_index == 2 && AdsManager.Instance.freeADSReward[2] > 0)
        {
            AdsManager.Instance.playVideoAds(this.gameObject, "GetSomeDefibrillator",
                AdsManager.VIDEO_TYPE_INDEX.VIDEO_INDEX0);
        }

        if (_index == 3)
        {
            if (Core.pis.coins >= 200)
            {
                Core.pis.coins -= 200;
                // Coin purchases grant count directly and leave the free ad counters untouched.
                Core.pis.defibrillator += count;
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
                Core.pis.defibrillator += count;
            }
            else
            {
                AdsManager.Instance.SendNoEnoughCoins();
            }
        }
    }
}
