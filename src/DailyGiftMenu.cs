/*
 * Daily gift panel whose Accept button brings back the main HUD and hides the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyGiftMenu : MonoBehaviour
{
    public DateTime timeLast;
    public int currentPack;
    public List<PackItems> packItems = new List<PackItems>();

    public void Accept()
    {
        Core.hud.HUD.SetActive(true);
        gameObject.SetActive(false);
    }
}
