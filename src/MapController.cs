/*
 * Runs the world map. It spawns shelter missions at random spawn points and starts timed journeys
 * between shelters. Run and Go turn distance into a TimeMap and give PlayerMap a speed of distance
 * over those seconds; PlayerMap.Update ticks timeMove and calls EndMove when it runs out. An
 * unfinished journey is kept in PlayerPrefs keys shared with EnergyBar, which writes the exit time
 * read here.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Linq;

public class MapController : MonoBehaviour
{
    /// <summary>
    /// PlayerMap reaches the controller through this static reference, which is set in Start.
    /// </summary>
    public static MapController instance;
    public Transform cameraTr;
    public Vector3 offset;
    public List<ShelterMap> maps;
    public List<Transform> mapsSpawn;
    public List<GameObject> missionSpawnPref;
    
    public Count maxMission = new Count(1, 2);
    public LineWay lineWay;
    public PlayerMap playerMap;
    public float secondOfRunUnit;
    public float secondOfGoUnit;
    public float PriceToUnit;
    public TimeMap timeMove;
    public ShelterMap shelterMove;
    public void Start()
    {
        instance = this;
        AddMission();

        if (PlayerPrefs.HasKey("RunningMap") && Convert.ToBoolean(PlayerPrefs.GetString("RunningMap")))
        {
            DateTime timeNow = System.DateTime.Now;
            DateTime timeSave = DateTime.Parse(PlayerPrefs.GetString("TimeNowExit"));
            TimeSpan round = TimeSpan.Parse(PlayerPrefs.GetString("TimeMove"));
            // The destination is found by saved scene name when that key exists, falling back to
            // the saved list index. Scene name is used first because AddMission rebuilds the maps
            // list in random order each run.
            int next = PlayerPrefs.HasKey("NextScene") ? maps.FindIndex(m => m != null && m.scene == PlayerPrefs.GetString("NextScene")) : PlayerPrefs.GetInt("NextSh");
            if (timeNow > timeSave + round)
            {
                // The journey finished while the game was closed, so only the current scene
                // changes; StartPlayer below then places the marker there.
                Core.pis.currentScene = maps[next].scene;
            }
            else
            {

                TimeSpan time = round - (timeNow - timeSave);
                Debug.Log(round + "  " + time);
                // Hours of the TimeSpan are ignored. For example, a 05:00 trip with 02:00 elapsed
                // leaves 180 seconds.
                float seconds = (time.Minutes * 60) + time.Seconds;
                timeMove = new TimeMap(0, (int)seconds);
                shelterMove = maps[next];
                foreach (ShelterMap map in maps)
                {
                    if (map != null && map.scene == Core.pis.currentScene)
                    {
                        playerMap.currentMap = map;
                        playerMap.transform.position = map.transform.position;
                        cameraTr.position = new Vector3(map.transform.position.x, cameraTr.position.y, map.transform.position.z) + offset;
                        lineWay.SetWay(playerMap.currentMap.transform.position, maps[next].transform.position);
                        break;
                    }
                }
                // The marker starts at the origin shelter and covers the full distance in the
                // remaining seconds, so it arrives as the timer ends.
                playerMap.MoveTo(maps[next].transform.position, GetDistance(playerMap.currentMap, maps[next]) / timeMove.TimeOfSeconds());
            }
        }

        // On a resumed journey MoveTo has already set running, so StartPlayer returns without
        // respawning.
        playerMap.StartPlayer();
    }
    public void AddMission()
    {
        if (!PhotonNetwork.offlineMode) return;
        foreach (GameObject item in missionSpawnPref)
        {
            // The shelter for the current scene is spawned first so the player has a place to
            // stand. The break is required after Remove, because continuing a foreach over a
            // changed List throws.
            if (item.GetComponent<ShelterMap>().scene == Core.pis.currentScene)
            {
                int mapIndex = UnityEngine.Random.Range(0, mapsSpawn.Count);
                ShelterMap map = Instantiate(item, mapsSpawn[mapIndex].position, Quaternion.Euler(0, -90, 0)).GetComponent<ShelterMap>();
                missionSpawnPref.Remove(item);
                mapsSpawn.RemoveAt(mapIndex);
                maps.Add(map);
                break;
            }
        }
        for (int i = 0; i < maxMission.GetInt(); i++)
        {
            maps.Add(GetMission());
        }

    }
    public ShelterMap GetMission()
    {
        int mission = UnityEngine.Random.Range(0, missionSpawnPref.Count);
        // During a saved journey, the prefab for the saved destination scene is chosen instead of
        // a random one, so Start can find it again.
        int next = missionSpawnPref.FindIndex(m => m.GetComponent<ShelterMap>().scene == PlayerPrefs.GetString("NextScene"));
        if (next >= 0 && PlayerPrefs.GetString("RunningMap") == bool.TrueString)
            mission = next;
        int mapIndex = UnityEngine.Random.Range(0, mapsSpawn.Count);
        ShelterMap map = Instantiate(missionSpawnPref[mission], mapsSpawn[mapIndex].position, Quaternion.Euler(0, -90, 0)).GetComponent<ShelterMap>();
        // The used prefab and spawn point are removed, so no mission or location repeats on the
        // map.
        missionSpawnPref.RemoveAt(mission);
        mapsSpawn.RemoveAt(mapIndex);
        return map;
    }
    public void Run(ShelterMap shelter)
    {
        MapUI.instance.BtnGO(false);
        shelterMove = shelter;
        lineWay.SetWay(playerMap.currentMap.transform.position, shelter.transform.position);
        timeMove = TimeRun(shelter);
        playerMap.MoveTo(shelter.transform.position, GetDistance(playerMap.currentMap, shelter) / timeMove.TimeOfSeconds());
    }
    public void Go(ShelterMap shelter)
    {
        MapUI.instance.BtnGO(false);
        shelterMove = shelter;
        lineWay.SetWay(playerMap.currentMap.transform.position, shelter.transform.position);
        timeMove = TimeGo(shelter);
        playerMap.MoveTo(shelter.transform.position, GetDistance(playerMap.currentMap, shelter) / timeMove.TimeOfSeconds());
    }
    public TimeMap TimeRun(ShelterMap shelter)
    {
        float distance = (playerMap.currentMap.transform.position - shelter.transform.position).magnitude;
        // Truncated to whole seconds. For example, distance 12.5 with secondOfRunUnit 4 gives 50
        // seconds, shown as 00:50.
        return new TimeMap(0, (int)(distance * secondOfRunUnit));
    }
    public float GetDistance(ShelterMap st, ShelterMap end)
    {
        return (st.transform.position - end.transform.position).magnitude;
    }
    public TimeMap TimeGo(ShelterMap shelter)
    {
        float distance = (playerMap.currentMap.transform.position - shelter.transform.position).magnitude;
        return new TimeMap(0, (int)(distance * secondOfGoUnit));
    }
    public int GetPrice(ShelterMap shelter)
    {
        float distance = GetDistance(playerMap.currentMap, shelter);
        return (int)(distance * PriceToUnit);
    }
    public void EndMove()
    {
        lineWay.SetAcrive(false);
        playerMap.EndMove(shelterMove);
        shelterMove = null;
        MapUI.instance.BtnGO(true);
        // PlayerMap.Update clears running before calling EndMove, so this saves "False" and the
        // next Start will not resume.
        PlayerPrefs.SetString("RunningMap", playerMap.running.ToString());
    }
    public void Save()
    {
        PlayerPrefs.SetString("RunningMap", playerMap.running.ToString());
        // The exit time is not written here; the resume in Start relies on EnergyBar.Save for that
        // key.
        if (playerMap.running)
        {
            // timeMove has been ticking down, so this saves the time still remaining, not the full
            // trip.
            TimeSpan round = new TimeSpan(0, timeMove.Minutes, timeMove.Seconds);
            PlayerPrefs.SetString("TimeMove", round.ToString());
            PlayerPrefs.SetInt("NextSh", maps.IndexOf(shelterMove));
            PlayerPrefs.SetString("NextScene", shelterMove.scene);
        }
    }
    public void OnApplicationQuit()
    {
        Save();
    }
    private void OnApplicationPause(bool pauseStatus)
    {
        // Saves when the app is sent to the background, not only on quit.
        if(pauseStatus)
        {
            OnApplicationQuit();
        }
    }
}
