/*
 * Populates a mission area when it starts. It registers itself with the mission generator, spawns
 * countEnemy random enemies around random spawn points, and then scatters loot prefabs over the
 * loot points, using each point at most once. Every spawned enemy and loot object is recorded in
 * enemiesWord and parented under this object.
 */
using UnityEngine;
using System.Collections.Generic;
public class MissionPreset : MonoBehaviour
{
    public float radius;
    [Header("Enemy")]
    public GameObject[] enemyes;
    public Transform[] PointSpawnEnemy;
    public int countEnemy;
    [Header("Loot")]
    public GameObject[] lootPref;
    public Transform[] pointslootSpawn;
    public int countLoot;

    [HideInInspector]
    public List<Transform> enemiesWord = new List<Transform>();

    public void Start()
    {
        Core.proseduralGenerateMission.missionPreset = this;

        for (int i = 0; i < countEnemy; i++)
        {
            // Inside a room only the master client spawns enemies; every other client skips the
            // whole enemy loop.
            if (PhotonNetwork.inRoom && !PhotonNetwork.isMasterClient)
                break;
            int indexEnemy = Random.Range(0, enemyes.Length);
            int indexSpawn =  Random.Range(0, PointSpawnEnemy.Length);
            // Integer offsets from -4 to 3 on X and Z scatter enemies around the chosen spawn
            // point.
            Vector3 pos = PointSpawnEnemy[indexSpawn].position + new Vector3(Random.Range(-4, 4), 0, Random.Range(-4, 4));
            Quaternion rot = Quaternion.Euler(0, Random.Range(0f, 360f), 0);
            GameObject go;
            if (PhotonNetwork.inRoom && PhotonNetwork.isMasterClient)
            {
                // Networked enemies are created as scene objects by prefab name under the Enemy/
                // folder, so in this branch the prefab reference supplies only its name.
                go = PhotonNetwork.InstantiateSceneObject("Enemy/" + enemyes[indexEnemy].name, pos, rot,0, null);
            }
            else
            {
                go = Instantiate(enemyes[indexEnemy], pos, rot);
            }
            enemiesWord.Add(go.transform);
            go.transform.SetParent(transform);
        }
        // Points are taken from a copy so that removing used points leaves the inspector array
        // intact. For example, 5 points with countLoot 8 give only 5 loot objects.
        List<Transform> poiTransfroms = new List<Transform>(pointslootSpawn);
        for (int i = 0; i < countLoot; i++)
        {
            int indexLoot = Random.Range(0, lootPref.Length);
            int indexSpawn = Random.Range(0, poiTransfroms.Count);
            GameObject go = Instantiate(lootPref[indexLoot], poiTransfroms[indexSpawn].position,
                Quaternion.Euler(0, Random.Range(0f, 360f), 0));
            poiTransfroms.RemoveAt(indexSpawn);
            enemiesWord.Add(go.transform);
            go.transform.SetParent(transform);
            if (poiTransfroms.Count == 0) { break; }
        }
    }
}
