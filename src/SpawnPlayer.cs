/*
 * Chooses a spawn point when the scene starts and places the player near it, either locally or by
 * telling other clients over Photon.
 */
using UnityEngine;

public class SpawnPlayer : Photon.MonoBehaviour
{
    [System.Serializable]
    public class PointSpawn
    {
        public Vector3 position()
        {
            return point.position;
        }
        public Quaternion rotation()
        {
            return point.rotation;
        }
        public Transform point;
        public string lastScene;
    }
    public PointSpawn[] pointsSpawn;
    public bool randomSpawn = false;
    public bool photonSpawn = false;
    void Start()
    {
        // Unless spawning is random, the last point whose lastScene matches the previous scene
        // wins. With no match, point 0 is used.
        int index = 0;
        if (randomSpawn)
        {
            index = Random.Range(0, pointsSpawn.Length);
        }
        else
        {
            for (int i = 0; i < pointsSpawn.Length; i++)
            {
                if (Core.gameManager.LastScene == pointsSpawn[i].lastScene)
                {
                    index = i;
                }
            }
        }

        // In offline mode, or with photonSpawn off, this client spawns. Otherwise only the master
        // sends the index, to every client, itself included.
        if (PhotonNetwork.offlineMode || !photonSpawn)
        {
            _Spawn(index);
        }
        else if (PhotonNetwork.isMasterClient)
        {
            photonView.RPC("_Spawn", PhotonTargets.All, index);
        }
    }
    [PunRPC]
    public void _Spawn(int index)
    {
        // Integer Random.Range excludes its upper bound, so each offset is -2, -1, 0 or 1.
        Vector3 add = new Vector3(Random.Range(-2, 2), 0, Random.Range(-2, 2));
        Core.gameManager.SpawnPlayer(pointsSpawn[index].position() + add, pointsSpawn[index].rotation());
    }
}
