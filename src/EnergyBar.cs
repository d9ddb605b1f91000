/*
 * Regenerates player energy toward 100 at speed per second and shows the value, fill and time
 * left. On disable or quit it saves the current time and the time still needed, and Start uses
 * those two keys to add the energy earned while the game was closed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class EnergyBar : MonoBehaviour
{
    public Image slider;
    public Text text;
    public Text time;
    public float speed;
    TimeMap timeEn;
    public void Start()
    {
        if (!PlayerPrefs.HasKey("TimeNowExit")) return;
        DateTime timeNow = System.DateTime.Now;
        DateTime timeSave = DateTime.Parse(PlayerPrefs.GetString("TimeNowExit"));
        TimeSpan timeToFull = TimeSpan.Parse(PlayerPrefs.GetString("TimeEnergyFull"));
        // Once more time has passed than the saved time-to-full, energy is set to 100; otherwise
        // elapsed seconds times speed are added.
        if (timeNow > timeSave + timeToFull)
        {
            Core.pis.energy = 100;
        }
        else
        {
            TimeSpan time = timeNow - timeSave;
            float sec = (float)time.TotalSeconds;
            Core.pis.energy += sec * speed;
        }
    }
    public void Update()
    {
        text.text = (int)Core.pis.energy + " / " + 100;
        slider.fillAmount = (int)Core.pis.energy / 100f;
        if (Core.pis.energy < 100)
        {
            Core.pis.energy += Time.deltaTime * speed;
            float lenErg = 100 - Core.pis.energy;
            // Remaining seconds: speed 0.5 at energy 40 gives 60 / 0.5 = 120, shown as 02:00.
            float lenTime = lenErg / speed;
            timeEn = new TimeMap(0, (int)lenTime);
            time.text = timeEn.ToString();
        }
        else
        {
            timeEn = new TimeMap(0, 0);
        }
    }
    public void Save()
    {
        DateTime timeNow = System.DateTime.Now;
        // MapController.Start also reads "TimeNowExit" to resume a journey.
        PlayerPrefs.SetString("TimeNowExit", timeNow.ToString());
        TimeSpan timeToFull = new TimeSpan(0, timeEn.Minutes, timeEn.Seconds);
        PlayerPrefs.SetString("TimeEnergyFull", timeToFull.ToString());
    }
    public void OnDisable()
    {
        Save();
    }
    public void OnApplicationQuit()
    {
        Save();
    }
}
