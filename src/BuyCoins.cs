/*
 * Coin purchase button: AddCoins, locked for about a second after each click, passes the price
 * index to AdsManager with the callback name GetSomeCoins, which adds count coins.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyCoins : MonoBehaviour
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

    public void GetSomeCoins()
    {
        Core.pis.coins += count;
    }

    public void AddCoins(int _index)
    {
        if (isClick) return;
        isClick = true;
        AdsManager.Instance.SendPriceIndex(this.gameObject, "GetSomeCoins", _index);
    }
}
