/*
 * Builds a procedural mission map on the master client, or offline, and mirrors it to other
 * clients. Awake picks the mission point at the peak of a random Perlin grid and spawns the
 * mission preset there. It then scatters trees and stones outside the preset's radius and grass
 * anywhere, records the placements in a PhotonMission, sends that as JSON in a buffered RPC and
 * merges the objects into sub-meshes. Clients rebuild the same layout in _RPCMission. Positions
 * and rotations pass through the integer PhotonVector, so the master places exactly what it sends.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[Serializable]
public struct PhotonVector
{
    public int x;
    public int y;
    public int z;

    public PhotonVector(int x, int y, int z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public PhotonVector(Vector3 vector)
    {
        this.x = (int)vector.x;
        this.y = (int)vector.y;
        this.z = (int)vector.z;
    }



    public Vector3 position
    {
        get
        {
            return new Vector3(x, y, z);
        }
    }
    public Quaternion rotation
    {
        get
        {
            return Quaternion.Euler(new Vector3(x, y, z));
        }
    }

}

public class ProseduralGenerateMission : Photon.MonoBehaviour
{
    public float xSize;
    public float ySize;
    public int countTree;
    public GameObject[] treeAndStone;

    public int countGrass;
    public GameObject[] grass;

    public Transform Collider;
    public Transform NonCollider;
    public GameObject missionPresetPref;
    public MissionPreset missionPreset;
    private float[,] grid;
    public float scale=1f;
    PhotonMission photonMission;

    [Serializable]
    public class PhotonMission
    {
        public PhotonTransform missionTr;
        public List<PhotonTransform> treeTr;
        public List<int> treeIndex;
        public List<PhotonVector> grassPos;

        public PhotonMission()
        {
            this.missionTr = new PhotonTransform();
            treeTr = new List<PhotonTransform>();
            treeIndex = new List<int>();
            grassPos = new List<PhotonVector>();
        }

        [Serializable]
        public struct PhotonTransform
        {
            public PhotonVector pos;
            public PhotonVector rot;
            public PhotonTransform(Vector3 pos, Vector3 rot)
            {
                this.pos = new PhotonVector(pos);
                this.rot = new PhotonVector(rot);
            }

            public Quaternion getRot
            {
                get
                {
                    return rot.rotation;
                }
            }

        }
    }

    public void Awake()
    {
        // Only the master or an offline game generates the map; other clients wait for
        // _RPCMission.
        if (PhotonNetwork.isMasterClient || PhotonNetwork.offlineMode)
        {
            Core.proseduralGenerateMission = this;
            photonMission = new PhotonMission();
            // The noise grid has one cell per 1.5 map units, so an xSize of 30 gives 20 columns.
            Vector2 size = new Vector2(xSize / 1.5f, ySize / 1.5f);
            grid = GenerateNoiseMap((int)size.x, (int)size.y, scale);
            float maxNoise = 0;
            int x = 0; int y = 0;
            for (int i = 0; i < (int)size.x; i++)
            {
                for (int j = 0; j < (int)size.y; j++)
                {
                    if (maxNoise < grid[i, j])
                    {
                        // The strongest cell becomes a point centred on the origin: with 20
                        // columns, column 15 maps to x = 15 - 10 = 5. The strict comparison keeps
                        // the first of several equal peaks.
                        x = i - (int)size.x / 2;
                        y = j - (int)size.y / 2;
                        maxNoise = grid[i, j];
                    }
                }
            }
            photonMission.missionTr.pos = new PhotonVector(new Vector3(x, 0, y));
            photonMission.missionTr.rot = new PhotonVector(Quaternion.Euler(0, UnityEngine.Random.Range(0f, 360f), 0).eulerAngles);
            // The mission preset must exist before trees are placed, because tree placement keeps
            // clear of its radius.
            GameObject objMission = Instantiate(missionPresetPref, photonMission.missionTr.pos.position, photonMission.missionTr.getRot);
            objMission.transform.SetParent(transform);
            missionPreset = objMission.GetComponent<MissionPreset>();
           
            GenerTreeAndStone(true);
            GenerGrass(true);
            RPCMission();
            ProceduralGenerate.CreateSubMesh(Collider.gameObject, true);
            ProceduralGenerate.CreateSubMeshWithoutCollider(NonCollider.gameObject);
        }
    }

    /// <summary>
    /// Builds the nav mesh after Awake has placed the layout on the master.
    /// </summary>
    public void Start()
    {
        GetComponent<UnityEngine.AI.NavMeshSurface>().BuildNavMesh();
    }
    /// <summary>
    /// Rejects a position that is already used or closer than 1 unit to a used one. Candidates here
    /// are whole-number points, so two different ones are never closer than 1, and in practice only
    /// exact repeats fail.
    /// </summary>
    public bool CheckPosition(List<Vector3> UsedPos, Vector3 pos)
    {
        if (UsedPos.Contains(pos)) { return false; }
        foreach (Vector3 chekPos in UsedPos)
        {
            if ((chekPos - pos).magnitude < 1f) { return false; }
        }
        return true;
    }

    public static float[,] GenerateNoiseMap(int mapWidth, int mapHeight, float scale)
    {
        float[,] noiseMap = new float[mapWidth, mapHeight];
        // A scale of zero or less is replaced by a tiny positive value so the division below stays
        // finite.
        if (scale <= 0) scale = 0.0001f;
        float offsetX = UnityEngine.Random.Range(-256f, 256f);
        float offsetY = UnityEngine.Random.Range(-256f, 256f);
        for (int y = 0; y < mapHeight; y++)
        {
            for (int x = 0; x < mapWidth; x++)
            {
                // Larger scale values step through the noise more slowly, which gives broader,
                // smoother features.
                float sampleX = offsetX + x / scale;
                float sampleY = offsetY + y / scale;
                float perlin = Mathf.PerlinNoise(sampleX, sampleY);
                noiseMap[x, y] = perlin;
            }
        }

        return noiseMap;
    }

    public void GenerTreeAndStone(bool addPhotonMission)
    {
        List<Vector3> UsedPos = new List<Vector3>();
        for (int i = 0; i < countTree; i++)
        {
            int indexTree = UnityEngine.Random.Range(0, treeAndStone.Length);
            Vector3 pos;
            // Draws positions until one lies outside the preset's radius and passes CheckPosition.
            while (true)
            {
                pos = new PhotonVector(new Vector3(UnityEngine.Random.Range(-xSize, xSize), 0, UnityEngine.Random.Range(-ySize, ySize))).position;
                Vector3 deltaPos = missionPreset.transform.position - pos;
                if (deltaPos.magnitude > missionPreset.radius && CheckPosition(UsedPos, pos)) { break; }
            }

            UsedPos.Add(pos);
            // The random yaw is truncated to whole degrees, so 123.8 becomes 123 and the sent
            // rotation matches the local one.
            Vector3 euler = new PhotonVector(Quaternion.Euler(0, UnityEngine.Random.Range(0f, 360f), 0).eulerAngles).position;
            GameObject objTree = Instantiate(treeAndStone[indexTree], pos, Quaternion.Euler(euler));
            // Trees and stones go under Collider and grass under NonCollider; the two parents are
            // later merged by different ProceduralGenerate calls.
            objTree.transform.SetParent(Collider);
            if(addPhotonMission)
            {
                photonMission.treeTr.Add(new PhotonMission.PhotonTransform(pos, euler));
                photonMission.treeIndex.Add(indexTree);
            }
        }
    }

    public void GenerGrass(bool addPhotonMission )
    {

        for (int i = 0; i < countGrass; i++)
        {
            int indexGrass = UnityEngine.Random.Range(0, grass.Length);
            Vector3 pos = new PhotonVector(new Vector3(UnityEngine.Random.Range(-xSize, xSize), 0, UnityEngine.Random.Range(-ySize, ySize))).position;
            GameObject objGrass = Instantiate(grass[indexGrass], pos, Quaternion.Euler(0, UnityEngine.Random.Range(0f, 360f), 0));
            objGrass.transform.SetParent(NonCollider);
            if (addPhotonMission)
            {
                // Only grass positions are recorded. Clients therefore pick their own prefab and
                // yaw for each grass object, and these can differ from the master's.
                photonMission.grassPos.Add(new PhotonVector(pos));
            }
        }
    }

    public void RPCMission()
    {
        // Nothing is sent offline or from a non-master. OthersBuffered keeps the call on the
        // server, so players who join later also receive the layout.
        if (!PhotonNetwork.isMasterClient || PhotonNetwork.offlineMode) { return; }
        byte[] result = Encoding.UTF8.GetBytes(JsonUtility.ToJson(photonMission));
        photonView.RPC("_RPCMission", PhotonTargets.OthersBuffered, result);
    }

    [PunRPC]
    public void _RPCMission(byte[] data)
    {
        // Rebuilds the master's layout on a client, then merges the meshes and rebuilds the nav
        // mesh so it includes the new objects.
        photonMission = JsonUtility.FromJson<PhotonMission>(Encoding.UTF8.GetString(data));
        Core.proseduralGenerateMission = this;
        GameObject objMission = Instantiate(missionPresetPref, photonMission.missionTr.pos.position, photonMission.missionTr.getRot);
        objMission.transform.SetParent(transform);
        missionPreset = objMission.GetComponent<MissionPreset>();
        foreach (PhotonMission.PhotonTransform tr in photonMission.treeTr)
        {
            // Finds the tree's list position to read its prefab index from the parallel treeIndex.
            // Entries with no index, or with an index outside treeAndStone, are skipped.
            int listIndex = photonMission.treeTr.IndexOf(tr);
            if (listIndex < 0 || listIndex >= photonMission.treeIndex.Count) { continue; }
            int indexTree = photonMission.treeIndex[listIndex];
            if (indexTree < 0 || indexTree >= treeAndStone.Length) { continue; }
            GameObject objTree = Instantiate(treeAndStone[indexTree], tr.pos.position, tr.getRot);
            objTree.transform.SetParent(Collider);
        }
        foreach (PhotonVector tr in photonMission.grassPos)
        {
            int indexGrass = UnityEngine.Random.Range(0, grass.Length);
            GameObject objGrass = Instantiate(grass[indexGrass], tr.position, Quaternion.Euler(0, UnityEngine.Random.Range(0f, 360f), 0));
            objGrass.transform.SetParent(NonCollider);
        }
        ProceduralGenerate.CreateSubMesh(Collider.gameObject, true);
        ProceduralGenerate.CreateSubMeshWithoutCollider(NonCollider.gameObject);
        GetComponent<UnityEngine.AI.NavMeshSurface>().BuildNavMesh();
    }

    public void OnPhotonSerializeView()
    {
    }
}
