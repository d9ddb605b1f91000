/*
 * TimeMap is a minutes-and-seconds countdown used for journey and energy timers. PlayerMap is the
 * map marker: it is placed on the shelter matching Core.pis.currentScene and moved toward a
 * destination until MapController's timer, not its position, ends the trip. EndMove then snaps it
 * onto the shelter and switches the current scene.
 */
using UnityEngine;
[System.Serializable]
public class TimeMap
{
    public float minutes;
    public float seconds;
    public TimeMap(int minutes, int seconds)
    {
        this.seconds = seconds % 60;
        // Seconds overflow into minutes, e.g. TimeMap(0, 135) holds 2 minutes 15 seconds.
        this.minutes = (seconds / 60 % 60) + (minutes % 60);
    }
    public int Minutes
    {
        get
        {
            return (int)minutes;
        }
    }
    public int Seconds
    {
        get
        {
            return (int)seconds;
        }
    }
    public void Tick()
    {
        if(seconds <= 0 && minutes <= 0)
        {
            seconds = 0;
            minutes = 0;
            return;
        }
        seconds -= Time.deltaTime;
        if (seconds <= 0 && minutes > 0)
        {
            minutes--;
            // Borrowing a minute refills seconds to a full 60; the negative remainder from this
            // frame is dropped.
            seconds = 60;
        }
        else if (seconds <= 0 && minutes == 0)
        {
            return;
        }
    }
    public bool TimeIsAll()
    {
        if (seconds <= 0 && minutes <= 0)
        {
            return true;
        }
        return false;
    }

    public int TimeOfSeconds()
    {
        // Both parts are truncated, e.g. 2 minutes 14.7 seconds gives 134.
        return (int)(minutes * 60) + (int)seconds;
    }
    public string ToString()
    {
        return string.Format("{0:00}:{1:00}", minutes, seconds);
    }
}
public class PlayerMap : MonoBehaviour
{
    public ShelterMap currentMap;
    public bool running;
    Vector3 endPos;
    Vector3 direction;
    float speed;

    public void StartPlayer()
    {
        // A resumed journey already set running through MoveTo, so the marker is left where
        // MapController put it.
        if (running) return;
        MapController.instance.playerMap = this;
        bool spawn = SpwanPlayer();
        if (!spawn)
        {
            // With no shelter for the saved scene, the player falls back to ShelterHome.
            Core.pis.currentScene = "ShelterHome";
            SpwanPlayer();
        }
    }
    public bool SpwanPlayer()
    {
        bool spawn = false;
        foreach (ShelterMap map in MapController.instance.maps)
        {
            if (map != null && map.scene == Core.pis.currentScene)
            {

                transform.position = map.transform.position;
                MapController.instance.cameraTr.position = new Vector3(map.transform.position.x, MapController.instance.cameraTr.position.y, map.transform.position.z) + MapController.instance.offset;
                currentMap = map;
                MapUI.instance.BtnGO(true);
                spawn = true;
                break;
            }
        }

        return spawn;
    }
    public void MoveTo(Vector3 pos, float speed)
    {
        endPos = pos;
        this.speed = speed;
        running = true;
        direction = (pos - transform.position).normalized;
        MapUI.instance.TimeMove.gameObject.SetActive(true);
    }

    public void Update()
    {
        if (running)
        {
            // Arrival is decided by the timer, not by distance; EndMove then snaps the marker
            // exactly onto the shelter.
            transform.Translate(direction * speed * Time.deltaTime);
            MapController.instance.timeMove.Tick();
            if (MapController.instance.timeMove.TimeIsAll())
            {
                running = false;
                MapController.instance.EndMove();
            }
        }
    }
    public void EndMove(ShelterMap map)
    {
        currentMap = map;
        transform.position = map.transform.position;
        Core.pis.currentScene = map.scene;
        MapUI.instance.TimeMove.gameObject.SetActive(false);
    }
}
