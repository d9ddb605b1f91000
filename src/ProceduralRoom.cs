/*
 * Builds and runs one room of a procedurally generated level from a BSP-style leaf. SetRoom works
 * out the room's grid cells, creates the child containers and a trigger collider, and hands the
 * RoomConfig to an added RoomSetting component, which calls back into the placement methods here.
 * Those methods take cells out of pointsEdge and centerPoint as props fill them, so later calls
 * see only the cells still free. Enemies are only queued in two parallel buffers and are spawned
 * the first time the room is activated. Entering the trigger closes the doors while enemies
 * remain, and Update opens them again once enemyOnRoom is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProceduralRoom : MonoBehaviour
{
    public Leaf leaf;
    public RoomSetting roomSetting;
    public Vector3 center;
    /// <summary>
    /// Matrix indexed by local offset from leaf.position. Only interior cells that are not
    /// start-hall cells are filled; every other slot keeps the array default.
    /// </summary>
    public Point[,] pointsCenter;
    /// <summary>
    /// Free interior cells. Center placement methods remove cells from this list as they occupy
    /// them, and enemy placement reads from it.
    /// </summary>
    public List<Point> centerPoint;
    /// <summary>
    /// Free border cells, each tagged with the Direction that GetDirection chose. Edge placement
    /// consumes them.
    /// </summary>
    public List<Point> pointsEdge;
    GameObject Models;
    GameObject Enemies;
    GameObject obj;
    /// <summary>
    /// Set once the player has entered the trigger. It is never cleared in this class.
    /// </summary>
    public bool isOpened;
    /// <summary>
    /// Guards GenerateEnemyinActive so the buffered enemies are spawned at most once, however often
    /// the room is reactivated.
    /// </summary>
    bool enemiesGenerated = false;
    public List<Transform> enemyOnRoom = new List<Transform>();
    public List<ProceduralDoor> proceduralDoors = new List<ProceduralDoor>();
    public List<Transform> lootObject = new List<Transform>();

    /// <summary>
    /// Parallel to enemiesPosBuffer: entry i is the prefab and enemiesPosBuffer[i] is its world
    /// position. Both lists are only appended to.
    /// </summary>
    List<GameObject> enemiesBuffer = new List<GameObject>();
    List<Vector3> enemiesPosBuffer = new List<Vector3>();
    public void SetActive(bool value)
    {
        // Repeated calls with the current state return early, so the minimap registration and the
        // enemy spawn run only on a real off-to-on change.
        if (value == gameObject.activeSelf)
            return;
        gameObject.SetActive(value);

        if (value)
        {
            StartCoroutine(SetRoomOnMap());
            GenerateEnemyinActive();
        }
    }
    public void SetRoom(Leaf leaf, RoomConfig config)
    {
        this.leaf = leaf;

        int x = leaf.position.x;
        int y = leaf.position.y;
        int h = leaf.height;
        int w = leaf.width;
        // (w - 1) / 2 is integer division, so even sizes round down. For x = 10 and w = 6, the
        // center x is 10 + 2 = 12; with w = 7 it is 10 + 3 = 13.
        center = new Vector3(x + (w - 1) / 2, 0, y + (h - 1) / 2);

        // The point lists must exist before ProceduralGenerteRoom runs, because the generators
        // called through RoomSetting index into them.
        pointsEdge = GetPointsEdge(leaf);
        pointsCenter = GetPointsMatrixCenter(leaf);
        Models = ProceduralGenerate.CreateEmptyObject("Models", transform);
        // Enemies may already exist if AddRoomObject or GenerateEnemyinActive created it earlier,
        // so it is only made when missing.
        if (Enemies == null)
            Enemies = ProceduralGenerate.CreateEmptyObject("Enemy", transform);

        centerPoint = GetPointsCenter(leaf);

        ProceduralGenerteRoom(config);
        CreateTrigger();


    }
    public void CreateTrigger()
    {
        var col = gameObject.AddComponent<BoxCollider>();
        col.isTrigger = true;
        float offset = Core.proceduralGenerate.offsetTile;
        // The box is half a tile short of the room in each axis. For example, width 7 with offset
        // 5 gives (7 - 0.5) * 5 = 32.5. With center y = 2.5 and size y = 5, the box spans local
        // heights 0 to 5.
        col.size = new Vector3((leaf.width - 0.5f) * offset, 5, (leaf.height - 0.5f) * offset);
        col.center = new Vector3(0, 2.5f, 0);
    }
    public void Update()
    {
        // This runs every frame, so while the list is empty Open is called on each door again on
        // every frame, not just once.
        if (enemyOnRoom.Count == 0)
        {
            foreach (var item in proceduralDoors)
            {
                item.Open();
            }
        }
    }
    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            Player _player = other.GetComponent<Player>();
            // The map registration runs for every player who enters, whether the game is online or
            // offline.
            StartCoroutine(SetRoomOnMap());
            isOpened = true;
            if (_player.typeNetwork == VarMatch.offline)
            {
                // Doors close only while enemies are listed. The player's target list is then
                // rebuilt so it holds exactly this room's enemies.
                if (enemyOnRoom.Count > 0)
                {
                    foreach (var item in proceduralDoors)
                    {
                        item.Close();
                    }
                    _player.targets.Clear();
                    foreach (var enemy in enemyOnRoom)
                    {
                        if (enemy.GetComponent<Enemy>().individualHP)
                            enemy.GetComponent<Enemy>().ShowBar();
                        _player.targets.Add(enemy);
                    }
                }
                Core.proceduralGenerate.ActiveNearRoom(this);

                // This comparison has to happen before curentRoom is overwritten below. Otherwise
                // it would never see a room change.
                if (Core.onlineGame && _player.curentRoom != this)
                    Core.onlineGame.FollowPlayerenterRoom();

            }

            _player.curentRoom = this;
        }
        if (other.tag == "Enemy")
        {
            // The root transform is passed, so the whole enemy hierarchy is reparented, not just
            // the collider's object.
            AddRoomObject(other.transform.root);
        }
    }
    IEnumerator SetRoomOnMap()
    {
        // Waits one frame at a time until Core.hud exists, so a room activated before the HUD is
        // built is still added to the minimap later.
        while (Core.hud == null)
            yield return null;
        Core.hud.miniMap.AddRoom(this);
    }

    public void OpenFakeDoors()
    {
        foreach (var item in proceduralDoors)
        {
            StartCoroutine(item.FakeOpenDoor());
        }
    }


    public void ProceduralGenerteRoom(RoomConfig config)
    {
        roomSetting = gameObject.AddComponent<RoomSetting>();
        roomSetting.ProceduralGenerteRoom(config, this);
        ProceduralGenerate.CreateSubMesh(Models, true);
    }

    #region UtilityProcedural
    #region GetPoint
    /// <summary>
    /// получаем все точки которые образуют комнату 
    /// </summary>
    public static List<Point> GetPointsEdge(Leaf leaf)
    {
        List<Point> newPoints = new List<Point>();
        for (int x = leaf.position.x; x < leaf.position.x + leaf.width; x++)
        {
            for (int y = leaf.position.y; y < leaf.position.y + leaf.height; y++)
            {
                // A cell is a border cell when it lies on the first or last column or row. For
                // example, a 4x3 leaf has 12 cells, of which 2x1 = 2 are interior, leaving 10
                // border cells.
                if (!(x != leaf.position.x && x != leaf.position.x + leaf.width - 1 && y != leaf.position.y && y != leaf.position.y + leaf.height - 1))
                {

                    Point p = new Point(x, y, GetDirection(leaf, x, y));
                    if (!leaf.IsStartHall(p))
                        newPoints.Add(p);
                }
            }
        }
        return newPoints;
    }
    public static Direction GetDirection(Leaf leaf, int x, int y)
    {
        // The checks run in order, so a corner cell takes the first one that matches. The corner
        // at (position.x, position.y) gets Up, not Right. Interior cells fall through to none.
        if (x == leaf.position.x)
            return Direction.Up;
        if (y == leaf.position.y)
            return Direction.Right;
        if (x == leaf.position.x + leaf.width - 1)
            return Direction.Down;
        if (y == leaf.position.y + leaf.height - 1)
            return Direction.Left;
        return Direction.none;
    }
    public static List<Point> GetPointsCenter(Leaf leaf)
    {
        List<Point> newPoints = new List<Point>();

        for (int x = leaf.position.x; x < leaf.position.x + leaf.width; x++)
        {
            for (int y = leaf.position.y; y < leaf.position.y + leaf.height; y++)
            {
                // This is the exact opposite of the border test in GetPointsEdge, so each cell of
                // the leaf lands in at most one of the two lists.
                if (x != leaf.position.x && x != leaf.position.x + leaf.width - 1 && y != leaf.position.y && y != leaf.position.y + leaf.height - 1)
                {
                    Point p = new Point(x, y);
                    if (!leaf.IsStartHall(p))
                        newPoints.Add(p);
                }
            }
        }

        return newPoints;
    }
    public static Point[,] GetPointsMatrixCenter(Leaf leaf)
    {
        // The array covers the full leaf, border included, so local indexes 0..width-1 are valid
        // even though only interior slots get a Point.
        Point[,] newPoints = new Point[leaf.width, leaf.height];

        for (int x = leaf.position.x; x < leaf.position.x + leaf.width; x++)
        {
            for (int y = leaf.position.y; y < leaf.position.y + leaf.height; y++)
            {
                if (x != leaf.position.x && x != leaf.position.x + leaf.width - 1 && y != leaf.position.y && y != leaf.position.y + leaf.height - 1)
                {
                    Point p = new Point(x, y);
                    if (!leaf.IsStartHall(p))
                        newPoints[x - leaf.position.x, y - leaf.position.y] = p;
                }
            }
        }

        return newPoints;
    }
    public static Quaternion RotateToCenter(Point point)
    {
        return point.GetQuaternion();
    }

    public static Quaternion RotateRandom()
    {
        // The integer Random.Range excludes its maximum, so this casts one of the values 0 to 3 to
        // a Direction and uses its facing.
        return RotateToCenter((Direction)UnityEngine.Random.Range(0, 4));
    }
    public static Quaternion RotateToCenter(Direction direction)
    {
        return RotateToCenter(new Point(0, 0, direction));
    }
    public static Quaternion RotateRange(Quaternion rot, float angle)
    {
        Vector3 eul = rot.eulerAngles;
        // Adds a yaw offset drawn uniformly from -angle to angle. Pitch and roll are kept.
        eul += new Vector3(0, UnityEngine.Random.Range(-angle, angle), 0);
        return Quaternion.Euler(eul.x, eul.y, eul.z);
    }
    #endregion

    #region Generate
    public void GenerateEnemyinActive()
    {
        if (enemiesGenerated)
            return;
        if (Enemies == null)
            Enemies = ProceduralGenerate.CreateEmptyObject("Enemy", transform);
        for (int i = 0; i < enemiesBuffer.Count; i++)
        {
            GameObject enemy;
            // Only the master client in a Photon room spawns network scene objects, loaded by the
            // resource path "Enemy/" plus the prefab name. Every other case, a non-master client
            // in a room included, creates a local instance.
            if (PhotonNetwork.inRoom && PhotonNetwork.isMasterClient)
                enemy = PhotonNetwork.InstantiateSceneObject("Enemy/" + enemiesBuffer[i].name, enemiesPosBuffer[i], Quaternion.Euler(0,
                    UnityEngine.Random.Range(0, 360), 0), 0, null);

            else
                enemy = Instantiate(enemiesBuffer[i], enemiesPosBuffer[i], Quaternion.Euler(0,
                    UnityEngine.Random.Range(0, 360), 0));
            enemy.transform.SetParent(Enemies.transform);
            enemyOnRoom.Add(enemy.transform);
            // Each spawned enemy is registered in enemyOnRoom and pointed back at this room, which
            // is what Update and OnTriggerEnter rely on for the door logic.
            enemy.GetComponent<Enemy>().curentRoom = this;
        }
        enemiesGenerated = true;
    }

    public void GenerateEnemy()
    {
        var proc = Core.proceduralGenerate;
        int i = proc.GetRandomSetEnemy();
        EnemyCount enemyCount = proc.enemySet[i];
        // Builds a copy, so the enemy positions draw from both interior and border cells without
        // consuming them. Several enemies may land on the same cell.
        List<Point> points = new List<Point>(centerPoint);
        foreach (var item in pointsEdge)
        {
            points.Add(item);
        }

        if (points.Count == 0)
            return;
        for (int j = 0; j < enemyCount.Count; j++)
        {
            int pointIndex = UnityEngine.Random.Range(0, points.Count);
            enemiesBuffer.Add(enemyCount[j]);
            // The integer Random.Range(-1, 2) yields -1, 0 or 1, so each enemy is offset by up to
            // one unit on x and z from its cell's scaled position.
            enemiesPosBuffer.Add((points[pointIndex].ToVector3() * 5 + new Vector3(UnityEngine.Random.Range(-1, 2), 0,
                UnityEngine.Random.Range(-1, 2))));
        }
    }
    public void GenerateEnemy(GameObject enemy)
    {
        // This uses the live list, not a copy, but it only reads from it. The enemy lands exactly
        // on the scaled cell with no jitter.
        var points = centerPoint;
        int pointIndex = UnityEngine.Random.Range(0, points.Count);
        enemiesBuffer.Add(enemy);
        enemiesPosBuffer.Add((points[pointIndex].ToVector3()) * 5);
    }

    /// <summary>
    /// Создает объект в окружении
    /// </summary>
    public bool SpawnObjects(ProceduralGameObject[] objects)
    {
        // Returns false without touching Models when there is nothing to spawn. On success the
        // descriptors are instantiated as they are and parented under Models.
        if (objects == null || objects.Length == 0)
            return false;
        Models.transform.SetParent(transform);
        Models.transform.localPosition = Vector3.zero;
        foreach (var _obj in objects)
        {
            GameObject obj = ProceduralGameObject.Instantiate(_obj);
            obj.transform.SetParent(Models.transform);
        }
        return true;
    }

    public void GenerateCenterObject(ObjectRoom obj)
    {
        Models.transform.SetParent(transform);
        Models.transform.localPosition = Vector3.zero;
        // The room center is scaled by 5 to get the world position.
        ProceduralGameObject _obj = obj.GetProceduralGameObject(center * 5, Quaternion.identity);
        GameObject spawned;
        if (PhotonNetwork.inRoom && PhotonNetwork.isMasterClient
                        && obj.networkObject)
        {
            spawned = ProceduralGameObject.InstantiateSceneObject(_obj);
        }
        else
        {
            // Only objects spawned locally are recorded in the room container's descriptor list.
            // Network scene objects are not added to it.
            leaf.roomContainer.gameObjects.Add(_obj);
            spawned = ProceduralGameObject.Instantiate(_obj);
        }
        spawned.transform.SetParent(Models.transform);
        // Spawned objects on layer 13 are also tracked in lootObject.
        if (spawned.layer == 13)
        {
            lootObject.Add(spawned.transform);
        }
    }
    public void GenerateRandomEdgeObject(ObjectRoom[] objects, int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Each loop pass is one attempt. When CheckGrid rejects the footprint, the attempt
            // still counts toward count, so fewer than count objects may be placed.
            int index_prefab = UnityEngine.Random.Range(0, objects.Length);
            int index_point = UnityEngine.Random.Range(0, pointsEdge.Count);
            if (pointsEdge.Count == 0)
                break;
            List<Point> remove;
            // Edge objects are turned using the Direction stored on their cell.
            Quaternion rot = RotateToCenter(pointsEdge[index_point]);
            if (CheckGrid(index_point, objects[index_prefab].width, objects[index_prefab].height, rot.eulerAngles.y, pointsEdge, out remove))
            {
                ProceduralGameObject _obj = objects[index_prefab].GetProceduralGameObject(pointsEdge[index_point].ToVector3() * 5, rot);
                GameObject obj;
                if (PhotonNetwork.inRoom && PhotonNetwork.isMasterClient
                    && objects[index_prefab].networkObject)
                {
                    obj = ProceduralGameObject.InstantiateSceneObject(_obj);
                }
                else
                {
                    leaf.roomContainer.gameObjects.Add(_obj);
                    obj = ProceduralGameObject.Instantiate(_obj);
                }
                obj.transform.SetParent(Models.transform);

                if (obj.layer == 13)
                {
                    lootObject.Add(obj.transform);
                }

                // Every cell of the accepted footprint is removed, so later edge placements cannot
                // overlap this object.
                foreach (var p in remove)
                {
                    if (pointsEdge.Contains(p))
                        pointsEdge.Remove(p);
                }
            }
        }
    }
    public void GenerateCenterObjects(ObjectRoom objects)
    {
        int width = leaf.width - 1, height = leaf.height - 1;
        // width is leaf.width - 1, the last local index, and the integer Random.Range excludes its
        // maximum. For leaf.width = 7, random_x1 falls in 1..5, and the 3x3 block around it stays
        // within indexes 0..6.
        int random_x1 = UnityEngine.Random.Range(1, width), random_y1 = UnityEngine.Random.Range(1, height);
        for (int x = random_x1 - 1; x <= random_x1 + 1; x++)
        {
            if (x > width || x < 0)
                continue;
            for (int z = random_y1 - 1; z <= random_y1 + 1; z++)
            {
                if (z > height || z < 0)
                    continue;
                // Every slot of the 3x3 block that is not equal to Point.zero gets its own copy of
                // the object, so up to nine copies are placed.
                if (pointsCenter[x, z] != Point.zero)
                {

                    ProceduralGameObject _obj = objects.GetProceduralGameObject(pointsCenter[x, z].ToVector3() * 5, Quaternion.identity);
                    if (PhotonNetwork.inRoom && PhotonNetwork.isMasterClient
                        && objects.networkObject)
                    {
                        obj = ProceduralGameObject.InstantiateSceneObject(_obj);
                    }
                    else
                    {
                        leaf.roomContainer.gameObjects.Add(_obj);
                        obj = ProceduralGameObject.Instantiate(_obj);
                    }
                    obj.transform.SetParent(Models.transform);
                    if (centerPoint.Contains(pointsCenter[x, z]))
                        centerPoint.Remove(pointsCenter[x, z]);

                    if (obj.layer == 13)
                    {
                        lootObject.Add(obj.transform);
                    }
                }
            }
        }
    }
    public void GenerateCenterObjectOtherRotate(ObjectRoom objects)
    {
        int width = leaf.width - 1, height = leaf.height - 1;
        int random_x1 = UnityEngine.Random.Range(1, width), random_y1 = UnityEngine.Random.Range(1, height);

        int count = 0;
        // A coin flip picks a row along x or a column along z through the random cell.
        if (UnityEngine.Random.Range(0f, 1f) >= 0.5f)
        {
            for (int x = random_x1 - 1; x <= random_x1 + 1; x++)
            {
                if (x > width || x < 0)
                    continue;
                {
                    if (pointsCenter[x, random_y1] != Point.zero)
                    {
                        // At most two objects are placed. The first gets yaw 0 and the second 180;
                        // on the other axis they get 270 and 90.
                        if (count == 2)
                            break;

                        ProceduralGameObject _obj = objects.GetProceduralGameObject(pointsCenter[x, random_y1].ToVector3() * 5,
                        count == 0 ? Quaternion.Euler(0, 0, 0) : Quaternion.Euler(0, 180, 0));
                        if (PhotonNetwork.inRoom && PhotonNetwork.isMasterClient
                        && objects.networkObject)
                        {
                            obj = ProceduralGameObject.InstantiateSceneObject(_obj);
                        }
                        else
                        {
                            leaf.roomContainer.gameObjects.Add(_obj);
                            obj = ProceduralGameObject.Instantiate(_obj);
                        }
                        obj.transform.SetParent(Models.transform);
                        if (centerPoint.Contains(pointsCenter[x, random_y1]))
                            centerPoint.Remove(pointsCenter[x, random_y1]);

                        if (obj.layer == 13)
                        {
                            lootObject.Add(obj.transform);
                        }

                        count++;
                    }
                }
            }
        }
        else
        {
            for (int z = random_y1 - 1; z <= random_y1 + 1; z++)
            {
                if (z > height || z < 0)
                    continue;
                {
                    if (pointsCenter[random_x1, z] != Point.zero)
                    {
                        if (count == 2)
                            break;

                        ProceduralGameObject _obj = objects.GetProceduralGameObject(pointsCenter[random_x1, z].ToVector3() * 5,
                        count == 0 ? Quaternion.Euler(0, 270, 0) : Quaternion.Euler(0, 90, 0));
                        if (PhotonNetwork.inRoom && PhotonNetwork.isMasterClient
                        && objects.networkObject)
                        {
                            obj = ProceduralGameObject.InstantiateSceneObject(_obj);
                        }
                        else
                        {
                            leaf.roomContainer.gameObjects.Add(_obj);
                            obj = ProceduralGameObject.Instantiate(_obj);
                        }
                        obj.transform.SetParent(Models.transform);
                        if (centerPoint.Contains(pointsCenter[random_x1, z]))
                            centerPoint.Remove(pointsCenter[random_x1, z]);

                        if (obj.layer == 13)
                        {
                            lootObject.Add(obj.transform);
                        }

                        count++;
                    }
                }
            }
        }
    }

    public void GenerateRandomCenterObject(ObjectRoom[] objects, int count)
    {

        for (int i = 0; i < count; i++)
        {
            int index_prefab = UnityEngine.Random.Range(0, objects.Length);
            // The point is drawn before the empty check. With an empty list the loop breaks before
            // the index is used.
            int index_point = UnityEngine.Random.Range(0, centerPoint.Count);
            if (centerPoint.Count == 0)
                break;

            List<Point> remove;
            // Center objects get one of the four Direction facings at random, and CheckGrid then
            // tests the footprint that rotation implies.
            Quaternion rot = RotateRandom();
            if (CheckGrid(index_point, objects[index_prefab].width, objects[index_prefab].height, rot.eulerAngles.y, centerPoint, out remove))
            {
                ProceduralGameObject _obj = objects[index_prefab].GetProceduralGameObject(centerPoint[index_point].ToVector3() * 5, rot);

                if (PhotonNetwork.inRoom && PhotonNetwork.isMasterClient
                        && objects[index_prefab].networkObject)
                {
                    obj = ProceduralGameObject.InstantiateSceneObject(_obj);
                }
                else
                {
                    leaf.roomContainer.gameObjects.Add(_obj);
                    obj = ProceduralGameObject.Instantiate(_obj);
                }
                obj.transform.SetParent(Models.transform);

                if (obj.layer == 13)
                {
                    lootObject.Add(obj.transform);
                }

                foreach (var p in remove)
                {
                    if (centerPoint.Contains(p))
                        centerPoint.Remove(p);
                }
            }
        }
    }
    private bool CheckGrid(int index, int width, int height, float angle, List<Point> points, out List<Point> remove)
    {
        Point p1 = points[index];
        remove = new List<Point>();
        // Yaw from eulerAngles lies in 0 to 360, so rounding and then taking % 360 maps, say,
        // 359.7 to 0. Any angle that does not round to exactly 0, 90, 180 or 270 matches no case
        // and returns true with an empty remove list.
        switch (Mathf.RoundToInt(angle) % 360)
        {
            case 0:
                for (int x = 0; x < width; x++)
                {
                    for (int z = 0; z < height; z++)
                    {
                        Point p = new Point(p1.x + x, p1.y + z);
                        if (points.Contains(p))
                            remove.Add(p);
                        else
                            return false;
                    }
                }
                break;
            case 90:
                // At 90 and 270 the footprint is transposed. A 2x1 prefab then covers 1 cell along
                // x and 2 along y.
                int temp = width;
                width = height;
                height = temp;
                for (int x = 0; x < width; x++)
                {
                    for (int z = 0; z < height; z++)
                    {
                        Point p = new Point(p1.x + x, p1.y + z);
                        if (points.Contains(p))
                            remove.Add(p);
                        else
                            return false;
                    }
                }
                break;
            case 180:
                for (int x = 0; x < width; x++)
                {
                    for (int z = 0; z < height; z++)
                    {
                        // At 180 the footprint grows toward smaller y, and at 270 toward smaller
                        // x. At 0 and 90 it grows toward larger x and y from the chosen cell.
                        Point p = new Point(p1.x + x, p1.y - z);
                        if (points.Contains(p))
                            remove.Add(p);
                        else
                            return false;
                    }
                }
                break;
            case 270:
                temp = width;
                width = height;
                height = temp;
                for (int x = 0; x < width; x++)
                {
                    for (int z = 0; z < height; z++)
                    {
                        Point p = new Point(p1.x - x, p1.y + z);
                        if (points.Contains(p))
                            remove.Add(p);
                        else
                            return false;
                    }
                }
                break;
        }
        return true;
    }
    /// <summary>
    /// Создает мусор в окружении
    /// </summary>
    public void GenerateGarbage(ObjectRoom[] objects, int count)
    {
        // Each call creates a new Garbage child. The cells are copied, not consumed, so garbage
        // can overlap props and other garbage.
        GameObject garbage = ProceduralGenerate.CreateEmptyObject("Garbage", transform);
        List<Point> points = new List<Point>(centerPoint);
        foreach (var item in pointsEdge)
        {
            points.Add(item);
        }

        for (int i = 0; i < count; i++)
        {
            int index_prefab = UnityEngine.Random.Range(0, objects.Length);
            int index_point = UnityEngine.Random.Range(0, points.Count);
            if (points.Count == 0)
                break;

            ProceduralGameObject _obj = objects[index_prefab].GetProceduralGameObject(
                points[index_point].ToVector3() * 5, Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0));

            if (PhotonNetwork.inRoom && PhotonNetwork.isMasterClient
                 && objects[index_prefab].networkObject)
            {
                obj = ProceduralGameObject.InstantiateSceneObject(_obj);
            }
            else
            {
                leaf.roomContainer.gameObjects.Add(_obj);
                obj = ProceduralGameObject.Instantiate(_obj);
            }
            // Garbage is not checked for layer 13 and is not added to lootObject.
            obj.transform.SetParent(garbage.transform);

        }

        // After all pieces are parented, the whole Garbage group is passed to
        // CreateSubMeshWithoutCollider.
        ProceduralGenerate.CreateSubMeshWithoutCollider(garbage);
    }
    #endregion
    public void AddDoor(ProceduralDoor door)
    {
        proceduralDoors.Add(door);
        // Doors are reparented to the room. From then on, Update and OnTriggerEnter drive them.
        door.transform.SetParent(transform);
    }

    public Vector3[] GetPointsExit()
    {
        List<Vector3> points = new List<Vector3>();
        for (int i = 0; i < leaf.halls.Count; i++)
        {
            // Hall centers are in grid units and are scaled by offsetTile to get world positions.
            points.Add(leaf.halls[i].GetCenter() * Core.proceduralGenerate.offsetTile);
        }
        return points.ToArray();

    }
    public int GetIndexRoom()
    {
        // Returns -1 when this room is not in the generator's rooms list.
        return Core.proceduralGenerate.rooms.IndexOf(this);
    }
    #endregion
    /// <summary>
    /// Добавляет объект в комнату если он находится в ней
    /// </summary>
    /// <param name="roomObject"></param>
    public void AddRoomObject(Transform roomObject)
    {
        if (Enemies == null)
            Enemies = ProceduralGenerate.CreateEmptyObject("Enemy", roomObject);
        if (Models == null)
            Models = ProceduralGenerate.CreateEmptyObject("Models", roomObject);
        // Enemies already listed are ignored. Dead enemies are rejected before they are reparented
        // or registered.
        if (roomObject.GetComponent<Enemy>() && !enemyOnRoom.Contains(roomObject))
        {
            if (roomObject.GetComponent<Enemy>().die)
                return;
            roomObject.SetParent(Enemies.transform);
            enemyOnRoom.Add(roomObject);
            roomObject.GetComponent<Enemy>().curentRoom = this;
        }
        else
       if (roomObject.GetComponent<ObjectInventory>() && !lootObject.Contains(roomObject))
        {
            lootObject.Add(roomObject);
            roomObject.SetParent(Models.transform);
        }
    }


}
