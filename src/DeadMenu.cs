/*
 * Fills the death screen with the run's kills, survival time, items and score each time it is
 * shown, then resets the run statistics and saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeadMenu : MonoBehaviour
{
    public Text CountKills;
    public Text TimeAlive;
    public Text CountItems;
    public Text CountScore;

    public GameObject AchivmentsGO;
    public GameObject LeaderboardsGO;

    public void OnEnable()
    {
        CountKills.text = Core.pis.countKills.ToString();
        // Example: 3725 seconds gives 1 hour, 2 minutes and 5 seconds, shown as 01:02:05.
        int hrs = (int)(Core.pis.timeAlive / 3600);
        int min = (int)(Core.pis.timeAlive / 60 % 60);
        int sec = (int)(Core.pis.timeAlive % 60);
        TimeAlive.text = string.Format("{0:00}:{1:00}:{2:00}", hrs, min, sec);
        CountItems.text = Core.pis.countItems.ToString();
        CountScore.text = Core.pis.countScore.ToString();
        AchivmentsGO.SetActive(false);
        LeaderboardsGO.SetActive(false);
        // Must come after the reads above, or the screen would show cleared values.
        Core.pis.Reset();
        Core.social.SaveData();
    }

    public void Start()
    {
    }
}
