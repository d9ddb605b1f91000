/*
 * Builds a level at runtime: a cellular automaton on a small grid decides which cells hold rooms,
 * each occupied cell becomes a Leaf of random size, halls join neighbouring leaves, and floor,
 * ground and wall tiles are instantiated, merged into meshes and covered by a NavMesh. Offline or
 * on the master client, Awake runs the whole chain, and the master then sends the leaf containers
 * to the other players. Those players rebuild the same geometry in GetRooms instead of generating
 * their own. SettingRooms gives each leaf a ProceduralRoom: a random start room, an exit room at
 * the far end of a wave search, and weighted random configs for the rest.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;


public class ProceduralGenerate : Photon.MonoBehaviour
{
    /// <summary>
    /// Room count range and grid size for CreateGrid; the grid holds one cell per possible room,
    /// not per tile.
    /// </summary>
    public Count maps;

    [Header("Map Setting")]
    public int minLeafSize = 3;
    public int maxLeafSize = 6;

    /// <summary>
    /// World units per tile: every tile coordinate is multiplied by this when objects are placed.
    /// </summary>
    public float offsetTile = 5f;
    /// <summary>
    /// Tile units between neighbouring grid cells, so grid cell (2,1) puts its leaf at tile (30,15)
    /// with the default 15. It also turns leaf positions back into grid coordinates.
    /// </summary>
    public float offsetLeafs = 15f;
    /// <summary>
    /// Shift of walls and doors from a tile centre. The default 2.5 is half of the default
    /// offsetTile, which puts walls on tile borders.
    /// </summary>
    public float offsetWall = 2.5f;

    public string nameLevel;
    public string nameLevelStart;

    [Header("Prefabs envierment")]
    public GameObject planePref;
    public GameObject planeOnWallPref;
    public GameObject planeOnAnglePref;
    public GameObject doorPref;
    public GameObject[] wallPrefs;
    /// <summary>
    /// Picks a new random wall prefab on each read, so neighbouring wall segments can differ;
    /// wallPrefs needs at least one entry.
    /// </summary>
    public GameObject wallPref
    {
        get
        {
           return wallPrefs[Random.Range(0, wallPrefs.Length)];
        }
    }
    public GameObject groundPref;


    [Header("Enemy setting")] 
    public bool bossFloor;
    public GameObject boss;
    public string nextFloor;
    /// <summary>
    /// Random index into enemySet; the upper bound is exclusive, so with an empty list this still
    /// returns 0.
    /// </summary>
    public int GetRandomSetEnemy()
    {
        return Random.Range(0, enemySet.Count);
    }
    

    /// <summary>
    /// Number of automaton passes CreateGrid runs over the room grid.
    /// </summary>
    public int countIteration = 20;
    [Header("Rooms setting")]
    public RoomConfig startRoomConfig;
    public RoomConfig endRoomConfig;

    int countRooms;
    /// <summary>
    /// 1 marks a grid cell that holds a room, 0 an empty cell.
    /// </summary>
    int[,] grid; //Матрица
    /// <summary>
    /// Wave distances from the start room, filled by FindWay and read by setMaxValue.
    /// </summary>
    int[,] gridWay; //Матрица волнового алгоритма
    /// <summary>
    /// Tile-level occupancy built in ShowGround: 1 where a room or hall floor lies, 0 where ground
    /// is spawned.
    /// </summary>
    int[,] wordGrid; //Матрица отображение карты на игровом поле

    [Header("Leafs")] public List<Leaf> leafs = new List<Leaf>();
    //Лист комнат на карте

    public List<EnemyCount> enemySet = new List<EnemyCount>();


    public List<EnviermentRoom> roomConfigs = new List<EnviermentRoom>();
    /// <summary>
    /// ProceduralRoom components in the order SettingRooms creates them; on a generated map the
    /// start room is added first.
    /// </summary>
    public List<ProceduralRoom> rooms = new List<ProceduralRoom>();

    private void Awake()
    {
        // Registers this instance globally; OnDestroy clears the reference again.
        Core.proceduralGenerate = this;

        // Если нет онлайн
        if (!PhotonNetwork.inRoom)
        {
            MapGenerator();
            ShowLeafs();
            ShowGround();
            SettingRooms();
            // NavMesh baking comes last so the merged floor, ground and wall meshes already exist
            // when the surface is built.
            BakeNavMesh();
        }
        // Если онлайн и хост
        else if (PhotonNetwork.isMasterClient)
        {
            MapGenerator();
            ShowLeafs();
            ShowGround();
            SettingRooms();
            BakeNavMesh();
            // Only the master sends the layout; other clients never generate one themselves and
            // wait for the GetRooms RPC.
            SendRooms();
        }
    }

    public void Start()
    {
        // Runs after Awake, so on the generating side the rooms list is already filled.
        DisactiveRooms();
    }

    //Выключаем комнаты 
    public void DisactiveRooms()
    {
        // Starts at 1 so rooms[0] stays active; on a generated map that is the start room.
        for (int i = 1; i < rooms.Count; i++)
        {
            rooms[i].SetActive(false);
        }
    }

    //Активация близжайших комнат
    public void ActiveNearRoom(ProceduralRoom room)
    {
        // Neighbours are leaves exactly offsetLeafs away along one axis, matching the spacing
        // CreateLeafs uses for adjacent grid cells.
        var pos = room.leaf.position;
        var points = new[]
        {
            new Point(pos.x + offsetLeafs, pos.y),
            new Point(pos.x - offsetLeafs, pos.y),
            new Point(pos.x, pos.y + offsetLeafs),
            new Point(pos.x, pos.y - offsetLeafs)
        };
        // Every other room is switched on or off, so only the four direct neighbours stay active;
        // the given room's own state is left unchanged.
        foreach (var otherRoom in rooms)
        {
            if (room == otherRoom)
                continue;
            var otherPos = otherRoom.leaf.position;
            var isNear = false;
            for (int i = 0; i < points.Length; i++)
            {
                if (otherPos.x == points[i].x && otherPos.y == points[i].y)
                {
                    isNear = true;
                    break;
                }
                isNear = false;
            }
            otherRoom.SetActive(isNear);
        }

    }

    private void OnDestroy()
    {
        Core.proceduralGenerate = null;
    }

    //Генератов карты
    public void MapGenerator()
    {
        // Regenerates until at least one room survives the automaton; leafs only gains entries
        // when a pass succeeds, so failed passes leave it empty.
        do
        {
            CreateGrid();
            CreateLeafs();
        }
        while (leafs.Count == 0);
        // Halls are made once, after the final set of leaves exists, because CreateHalls looks
        // leaves up by grid cell.
        CreateHalls();
    }

    //Матрицу в список 
    public List<Vector2> MatrixToList(int[,] grid)
    {
        // Returns every cell coordinate of the matrix in row order; values are ignored, only
        // indices are used.
        var list = new List<Vector2>();
        for (int i = 0; i < grid.GetLength(0); i++)
        {
            for (int j = 0; j < grid.GetLength(1); j++)
            {
                list.Add(new Vector2(i, j));
            }
        }
        return list;
    }

    //Создание сетки карты
    void CreateGrid()
    {
        //Создаем карту на которой будут только координаты
        grid = new int[maps.grid.x, maps.grid.y];
        // Second buffer so each automaton pass reads only the previous generation and all cells
        // update at once.
        int[,] temp = new int[maps.grid.x, maps.grid.y];

        //Рандомим колличество комнат
        countRooms = Random.Range(maps.minimum, maps.maximum);
        var positions = MatrixToList(grid);
        //Расставляем нулевые комнаты на карте, они будут определять скелет карты
        for (int i = 0; i < countRooms; i++)
        {
            int r = Random.Range(0, positions.Count);
            var pos = positions[r];
            grid[(int)pos.x, (int)pos.y] = 1;
            // Removing the chosen cell keeps seeds distinct; countRooms must not exceed the number
            // of cells.
            positions.Remove(pos);
        }
        int neighboursCounts = 0;
        //Итерации, каждая итерация выравнивает комнаты, каждое выравнивание удачнее предыдущего 
        for (int itr = 0; itr < countIteration; itr++)
        {
            //Просматриваем комнаты и сосденей комнат чтобы подсчитать важные комнаты
            for (int x = 0; x < maps.grid.x; x++)
            {
                for (int y = 0; y < maps.grid.y; y++)
                {
                    for (int i = -1; i <= 1; i++)
                    {
                        for (int j = -1; j <= 1; j++)
                        {
                            // Counts only the four orthogonal neighbours: |i|+|j| equal to 1
                            // excludes diagonals and the cell itself.
                            if (Mathf.Abs(i) + Mathf.Abs(j) != 2 && Mathf.Abs(i) + Mathf.Abs(j) != 0)
                                if (x + i >= 0 && x + i < maps.grid.x && y + j >= 0 && y + j < maps.grid.y) //границы карты
                                    if (grid[x + i, y + j] != 0) neighboursCounts++;
                        }
                    }

                    // A room cell survives with 1 to 3 neighbours, and an empty cell becomes a
                    // room only with exactly 3. An isolated seed with 0 neighbours dies in the
                    // first pass, and a cell with 4 neighbours always becomes empty.
                    if (neighboursCounts < 1 || neighboursCounts > 3) temp[x, y] = 0;
                    else if (grid[x, y] == 0 && neighboursCounts != 3) temp[x, y] = 0;
                    else temp[x, y] = 1;

                    // Reset for the next cell, since the counter is declared outside the loops.
                    neighboursCounts = 0;
                }
            }

            // Copies the new generation back before the next pass reads grid.
            for (int x = 0; x < maps.grid.x; x++)
                for (int y = 0; y < maps.grid.y; y++)
                    grid[x, y] = temp[x, y];
        }
        //Удаление комнат, которые не соединены с другими
        for (int x = 0; x < maps.grid.x; x++)
        {
            for (int y = 0; y < maps.grid.y; y++)
            {
                for (int i = -1; i <= 1; i++)
                {
                    for (int j = -1; j <= 1; j++)
                    {
                        if (Mathf.Abs(i) + Mathf.Abs(j) != 2 && Mathf.Abs(i) + Mathf.Abs(j) != 0)
                            if (x + i >= 0 && x + i < maps.grid.x && y + j >= 0 && y + j < maps.grid.y) //границы карты
                                if (grid[x + i, y + j] != 0) neighboursCounts++;
                    }
                }
                // This pass writes into grid directly, so a cell cleared here is already empty
                // when later cells count their neighbours.
                if (neighboursCounts < 1)
                    grid[x, y] = 0;

                neighboursCounts = 0;
            }
        }
    }

    //Создание комнат
    void CreateLeafs()
    {
        for (int x = 0; x < maps.grid.x; x++)
        {
            for (int y = 0; y < maps.grid.y; y++)
            {
                if (grid[x, y] == 1)
                {
                    // Integer ranges exclude maxLeafSize, so the defaults give sides of 3 to 5
                    // tiles, well below the 15-tile cell spacing, which leaves gaps for halls.
                    int height = Random.Range(minLeafSize, maxLeafSize);
                    int width = Random.Range(minLeafSize, maxLeafSize);
                    // Grid cell (x,y) maps to tile position (x*offsetLeafs, y*offsetLeafs);
                    // findLeaf and FindLeafOnGrid rely on this mapping.
                    Leaf leaf = new Leaf(width, height, new Point(x * offsetLeafs, y * offsetLeafs));
                    leafs.Add(leaf);
                }
            }
        }
    }

    //Создание проходов между комнатами
    void CreateHalls()
    {
        for (int x = 0; x < maps.grid.x; x++)
        {
            for (int y = 0; y < maps.grid.y; y++)
            {
                if (grid[x, y] == 1)
                {
                    Leaf leaf = findLeaf(x, y);
                    if (leaf != null)
                    {
                        // Scans the 3x3 window around the cell, clipped to the grid, and asks the
                        // leaf to build a hall toward each occupied cell in it.
                        for (int j = x - 1; j <= x + 1; j++)
                        {
                            if (j < maps.grid.x && j >= 0)
                                for (int k = y - 1; k <= y + 1; k++)
                                {
                                    if (k < maps.grid.y && k >= 0 && grid[j, k] == 1)
                                    {
                                        Leaf neighborLeaf = findLeaf(j, k);
                                        Direction direction = findDirection(x, y, j, k);
                                        leaf.CreateHall(neighborLeaf, direction);
                                    }
                                }
                        }
                        // Marked after all of its neighbours have been visited.
                        leaf.completed = true;
                    }
                }
            }
        }
    }

    //Поиск комнаты по координатам
    Leaf findLeaf(int x, int y)
    {
        foreach (Leaf leaf in leafs)
        {
            // Linear search that rebuilds the same position CreateLeafs stored and compares the
            // two with Equals.
            if (leaf.position.Equals(new Point(x * offsetLeafs, y * offsetLeafs)))
                return leaf;
        }
        return null;
    }

    //Поиск направления стены для прохода от одной комнаты в другую
    Direction findDirection(int x, int y, int x2, int y2)
    {
        // Up means y+1, Right x+1, Down y-1; any other offset, including diagonals and the cell
        // itself, returns Left.
        if (x == x2 && y + 1 == y2)
            return Direction.Up;
        else if (x + 1 == x2 && y == y2)
            return Direction.Right;
        else if (x == x2 && y - 1 == y2)
            return Direction.Down;
        return Direction.Left;
    }

    //Генератов комнат
    void ShowLeafs()
    {
        foreach (Leaf l in leafs)
        {
            float x = l.position.x;
            float y = l.position.y;
            float width = l.width;
            float height = l.height;

            // Room objects are named by list index and centred on the room: a leaf at (30,15) that
            // is 4 by 3 gives (31.5,0,16)*5 = (157.5,0,80).
            l.roomGO = CreateEmptyObject("Room " + leafs.IndexOf(l),
                new Vector3(x + (width - 1) / 2, 0, y + (height - 1) / 2) * offsetTile);

            var planesObject = CreateEmptyObject("Plane", l.roomGO.transform);

            var xMin = l.position.x;
            var yMin = l.position.y;
            var xMax = l.position.x + l.width;
            var yMax = l.position.y + l.height;

            //Создаем тайлы для комнат
            for (int i = xMin; i < xMax; i++)
                for (int j = yMin; j < yMax; j++)
                {
                    GameObject plane = null;
                    Quaternion quaternion = new Quaternion();
                    // Chooses a corner, edge or plain floor prefab and its rotation from where the
                    // tile sits in the room.
                    GetPlane(i, j, xMin, yMin, xMax, yMax, ref plane, ref quaternion, l);

                    GameObject obj = Instantiate(plane, new Vector3(i * offsetTile, 0, j * offsetTile), quaternion);
                    obj.transform.SetParent(planesObject.transform);
                }
            // The tiles are merged into one mesh right after they are placed, and the same happens
            // for each hall below.
            CreateSubMesh(planesObject, true);
            //Создаем проходы(ходы) между комнатами
            l.hallsGo = new GameObject[l.halls.Count];
            foreach (Rectangle hall in l.halls)
            {
                if (hall.TrueRectangle())
                {
                    var index = l.halls.IndexOf(hall);

                    l.hallsGo[index] = CreateEmptyObject("Hall " + index,l.roomGO.transform);
                    // Hall extents are read as left/top plus right/bottom, so right and bottom act
                    // as width and height in tiles.
                    for (int i = hall.left; i < hall.left + hall.right; i++)
                    {
                        for (int j = hall.top; j < hall.top + hall.bottom; j++)
                        {
                            GameObject obj = Instantiate(planePref, new Vector3(i * offsetTile, 0, j * offsetTile),
                                Quaternion.identity);
                            obj.transform.SetParent(l.hallsGo[index].transform);
                        }
                    }
                    CreateSubMesh(l.hallsGo[index], true);
                }
            }
            //создаем стены
            CreateWalls(l);
        }
    }

    //Получаем префаб тайла для комнат
    void GetPlane(int i, int j,
        int xMin, int yMin,
        int xMax, int yMax,
        ref GameObject plane, ref Quaternion quaternion, Leaf leaf)
    {
        // Corners are tested before edges, so a corner tile never gets the straight edge prefab.
        if (i == xMin && j == yMin)
        {
            //Угол левый верхний
            plane = planeOnAnglePref;
            quaternion = Quaternion.Euler(0, 90, 0);
        }
        else if (i == xMax - 1 && j == yMax - 1)
        {
            //Угол правый нижний
            plane = planeOnAnglePref;
            quaternion = Quaternion.Euler(0, 270, 0);
        }
        else if (i == xMax - 1 && j == yMin)
        {
            //Угол правыйверхний
            plane = planeOnAnglePref;
            quaternion = Quaternion.Euler(0, 0, 0);
        }
        else if (i == xMin && j == yMax - 1)
        {
            //Угол левый нижний
            plane = planeOnAnglePref;
            quaternion = Quaternion.Euler(0, 180, 0);
        }
        else if (i == xMin)
        {
            //Левая сторона
            plane = planeOnWallPref;
            quaternion = Quaternion.Euler(0, 90, 0);
        }
        else if (i == xMax - 1)
        {
            //Правая сторона
            plane = planeOnWallPref;
            quaternion = Quaternion.Euler(0, 270, 0);
        }
        else if (j == yMin)
        {
            //Верх
            plane = planeOnWallPref;
            quaternion = Quaternion.Euler(0, 0, 0);
        }
        else if (j == yMax - 1)
        {
            //Низ
            plane = planeOnWallPref;
            quaternion = Quaternion.Euler(0, 180, 0);
        }
        else
        {
            //Если тайл не по краям
            plane = planePref;
            quaternion = Quaternion.Euler(0, 0, 0);
        }
        // A tile where a hall starts is forced to plain floor, whatever edge or corner it sits on,
        // so the opening has no edge trim.
        if (leaf.IsStartHall(new Point(i, j)))
        {
            plane = planePref;
            quaternion = Quaternion.Euler(0, 0, 0);
        }
    }

    //Пол вокруг комнат
    void ShowGround()
    {
        // The map extent comes from room rectangles only; halls are then marked inside that same
        // array.
        int maxY = 0;
        int maxX = 0;
        foreach (Leaf l in leafs)
        {
            if (maxX < l.position.x + l.width)
                maxX = l.position.x + l.width;
            if (maxY < l.position.y + l.height)
                maxY = l.position.y + l.height;
        }
        wordGrid = new int[maxX, maxY];
        foreach (Leaf l in leafs)
        {
            for (int i = l.position.x; i < l.position.x + l.width; i++)
                for (int j = l.position.y; j < l.position.y + l.height; j++)
                    wordGrid[i, j] = 1;
            foreach (Rectangle hall in l.halls)
            {
                for (int i = hall.left; i < hall.left + hall.right; i++)
                {
                    for (int j = hall.top; j < hall.top + hall.bottom; j++)
                    {
                        wordGrid[i, j] = 1;
                    }
                }
            }

        }
        var grounds = CreateEmptyObject("Grounds", Vector3.zero);
        //Спавн земли и водного фона
        for (int i = -10; i < maxX + 10; i++)
            for (int j = -10; j < maxY + 10; j++)
            {
                // All three branches spawn the same ground prefab at the same height; only tiles
                // marked 1 in wordGrid get none.
                if (i < 0 || i >= maxX) //Водный фон
                {
                    GameObject obj = Instantiate(groundPref, new Vector3(i * offsetTile, 4.51f, j * offsetTile), Quaternion.identity);
                    obj.transform.SetParent(grounds.transform);
                }
                else if (j < 0 || j >= maxY)
                {
                    GameObject obj = Instantiate(groundPref, new Vector3(i * offsetTile, 4.51f, j * offsetTile), Quaternion.identity);
                    obj.transform.SetParent(grounds.transform);
                }
                else if (wordGrid[i, j] == 0) // Земля
                {
                    GameObject obj = Instantiate(groundPref, new Vector3(i * offsetTile, 4.51f, j * offsetTile), Quaternion.identity);
                    obj.transform.SetParent(grounds.transform);
                }
            }
        CreateSubMesh(grounds, true);
    }


    //Создание стен для комнат и дверей
    void CreateWalls(Leaf l)
    {
        GameObject walls = CreateEmptyObject("Walls", l.roomGO.transform);
        float offsetPos = offsetWall;

        // Builds the top and bottom walls: a door where a hall starts, a wall everywhere else.
        for (int i = l.position.x; i < l.position.x + l.width; i++)
        {

            // Stepping by height-1 visits only the first and last rows, for example y and y+2 when
            // height is 3; height must be at least 2 for the loop to advance.
            for (int j = l.position.y; j < l.position.y + l.height; j += l.height - 1)
            {

                // Pushes the wall outward by half a tile: toward smaller z on the first row,
                // larger z on the last.
                offsetPos = j == l.position.y ? -offsetWall : offsetWall;
                // The tile in the room's first column is excluded from door placement and always
                // gets a wall.
                if (l.IsStartHall(new Point(i, j)) && i != l.position.x && i != l.position.x + l.height)
                {
                    GameObject obj = Instantiate(doorPref, new Vector3(i * offsetTile, 0, j * offsetTile + offsetPos), Quaternion.identity);
                    // The door component is moved under the room object before the walls object is
                    // passed to CreateSubMesh.
                    obj.GetComponentInChildren<ProceduralDoor>().transform.SetParent(l.roomGO.transform);
                    obj.transform.SetParent(walls.transform);
                }
                else
                {
                    GameObject obj = Instantiate(wallPref, new Vector3(i * offsetTile, 0, j * offsetTile + offsetPos), Quaternion.identity);
                    obj.transform.SetParent(walls.transform);
                }
            }
        }
        // Same as above for the left and right walls, which are rotated 90 degrees and shifted
        // along x.
        for (int j = l.position.y; j < l.position.y + l.height; j++)
            for (int i = l.position.x; i < l.position.x + l.width; i += l.width - 1)
            {
                // Pushes the wall outward by half a tile: toward smaller x on the first column,
                // larger x on the last.
                offsetPos = i == l.position.x ? -offsetWall : offsetWall;

                if (l.IsStartHall(new Point(i, j)) && j != l.position.y && j != l.position.y + l.height)
                {
                    GameObject obj = Instantiate(doorPref, new Vector3(i * offsetTile + offsetPos, 0, j * offsetTile), Quaternion.Euler(0, 90, 0));
                    obj.GetComponentInChildren<ProceduralDoor>().transform.SetParent(l.roomGO.transform);
                    obj.transform.SetParent(walls.transform);
                }
                else
                {
                    GameObject obj = Instantiate(wallPref, new Vector3(i * offsetTile + offsetPos, 0, j * offsetTile), Quaternion.Euler(0, 90, 0));
                    obj.transform.SetParent(walls.transform);
                }

            }
        // Hall walls run along both sides of a one-tile line at hall.left for vertical halls or
        // hall.top for horizontal ones, so any further width of a hall gets no walls here.
        foreach (Rectangle hall in l.halls)
        {
            if (hall.TrueRectangle())
            {
                if (hall.direction == Direction.Up || hall.direction == Direction.Down)
                {
                    for (int j = hall.top; j < hall.top + hall.bottom; j++)
                    {
                        var i = hall.left;
                        var obj = Instantiate(wallPref, new Vector3(i * offsetTile + offsetWall, 0, j * offsetTile), Quaternion.Euler(0, 90, 0));
                        obj.transform.SetParent(walls.transform);

                        var oppositeWall = Instantiate(wallPref, new Vector3(i * offsetTile - offsetWall, 0, j * offsetTile), Quaternion.Euler(0, 90, 0));
                        oppositeWall.transform.SetParent(walls.transform);
                    }
                }
                else if (hall.direction == Direction.Right || hall.direction == Direction.Left)
                {
                    for (int i = hall.left; i < hall.left + hall.right; i++)
                    {
                        var j = hall.top;
                        var obj = Instantiate(wallPref, new Vector3(i * offsetTile, 0, j * offsetTile + offsetWall), Quaternion.identity);
                        obj.transform.SetParent(walls.transform);

                        var oppositeWall = Instantiate(wallPref, new Vector3(i * offsetTile, 0, j * offsetTile - offsetWall), Quaternion.identity);
                        oppositeWall.transform.SetParent(walls.transform);
                    }
                }
            }
        }
        // All room, door frame and hall walls of this leaf are merged at once.
        CreateSubMesh(walls, true);
    }

    //Создание комнат 
    void SettingRooms()
    {
        //Если уже были созданы комнаты
        if (leafs[0].roomContainer.completly)
        {
            foreach (Leaf l in leafs)
            {
                ProceduralRoom r = l.roomGO.AddComponent<ProceduralRoom>();
                var index = l.roomContainer.indexConfig;
                RoomConfig config = null;
                if (index == 0)
                {
                    config = startRoomConfig;
                }
                else if (index == 1)
                {
                    config = endRoomConfig;
                }
                else
                {
                    config = roomConfigs[index - 2].config;
                }
                r.SetRoom(l, config);
                rooms.Add(r);
            }
            return;
        }

        //Рандомная комната для спавна Хиро
        var startLeaf = GetRandomRoom();

        //Установка начальной комнаты для партнера
        if (startLeaf != null)
        {
            ProceduralRoom r = startLeaf.roomGO.AddComponent<ProceduralRoom>();
            // Saved in the container so that a rebuild from containers gets the same start room.
            startLeaf.roomContainer.indexConfig = 0;
            r.SetRoom(startLeaf, startRoomConfig);
            // Added first, so it becomes rooms[0], which DisactiveRooms leaves active.
            rooms.Add(r);
        }


        //Имитация комнаты выхода
        {
            // Divides by the cell spacing to get the grid cell back: tile x 30 with spacing 15
            // gives cell 2.
            int xStart = startLeaf.position.x / (int)offsetLeafs;
            int yStart = startLeaf.position.y / (int)offsetLeafs;
            gridWay = FindWay(xStart, yStart);
            //Максимальные координаты волнового алгоритма
            int x, y;
            // Takes the cell with the largest wave distance, which is a room reachable from the
            // start and as many steps away as any other.
            setMaxValue(gridWay, out x, out y);
            //Лист волнового алгоритма по координатам
            var leafEnd = FindLeafOnGrid(x, y);

            //Спавн комнаты выхода
            if (leafEnd != null && endRoomConfig != null)
            {
                ProceduralRoom r = leafEnd.roomGO.AddComponent<ProceduralRoom>();
                leafEnd.roomContainer.indexConfig = 1;
                r.SetRoom(leafEnd, endRoomConfig);
                rooms.Add(r);
            }
        }

        //Спавн комнат рандомных комнат
        foreach (Leaf l in leafs)
        {
            // Skips the start and exit leaves, which already have their room.
            if (l.roomGO.GetComponent<ProceduralRoom>() != null)
                continue;

            ProceduralRoom r = l.roomGO.AddComponent<ProceduralRoom>();
            var index = GetRandomIndexConfig();
            // Shifted by 2 so that 0 and 1 stay reserved for the start and exit configs.
            l.roomContainer.indexConfig = (byte)(index + 2);
            r.SetRoom(l, roomConfigs[index].config);
            rooms.Add(r);
        }
    }

    //Получить рандомная комнату
    Leaf GetRandomRoom()
    {
        var freeLeafs = new List<Leaf>();
        foreach (Leaf l in leafs)
        {
            // A leaf counts as free until a ProceduralRoom has been added to its room object.
            if (l.roomGO.GetComponent<ProceduralRoom>() == null)
            {
                freeLeafs.Add(l);
            }
        }
        if (freeLeafs.Count == 0)
            return null;
        var randomIndex = Random.Range(0, freeLeafs.Count);
        return freeLeafs[randomIndex];
    }


    //Получить индекст рандомной комнаты из списка рандомных комнат
    int GetRandomIndexConfig()
    {
        var sum = GetSumConfig();
        var cumulative = 0;
        // Weighted pick: with probabilities 5, 0, 3 the sum is 8, and a roll of 6 passes 5, skips
        // the zero, reaches 8 and selects index 2.
        var roll = Random.Range(0, sum);
        EnviermentRoom chosen = null;
        foreach (var conf in roomConfigs)
        {
            if (conf.probability == 0)
                continue;
            cumulative += conf.probability;
            if (roll < cumulative)
            {
                chosen = conf;
                if (conf.once)
                    conf.probability = 0;
                break;
            }
        }
        // When every probability is 0 the roll is 0 and nothing matches, so the pick becomes
        // uniform over all configs, including used-up once configs.
        if (chosen == null)
            return Random.Range(0, roomConfigs.Count);

        return roomConfigs.IndexOf(chosen);
    }

    //Получить сумму вероятности рандомных комнат
    public int GetSumConfig()
    {
        var sum = 0;
        foreach (var conf in roomConfigs)
        {
            if (conf.probability == 0)
                continue;
            sum += conf.probability;
        }
        return sum;
    }

    //Найти комнату по координатам
    Leaf FindLeafOnGrid(int x, int y)
    {
        foreach (Leaf l in leafs)
        {
            // Integer division turns the stored tile position back into grid coordinates, the
            // inverse of the mapping in CreateLeafs.
            if ((l.position.x / (int)offsetLeafs) == x
                && (l.position.y / (int)offsetLeafs) == y)
                return l;
        }
        return null;
    }

    //Вероятность успешного попадания
    bool ProbabilitySpawn(int probability)
    {
        var isSpawn = false;
        // Value runs from 0 to 99, and the test includes equality, so probability 30 succeeds for
        // 31 of the 100 values.
        var value = Random.Range(0, 100);
        if (value <= probability)
            isSpawn = true;
        return isSpawn;
    }

    //Алгоритм ВОЛНЫ
    int[,] FindWay(int xStart, int yStart)
    {
        bool searching = true;
        // Markers: -2 for an empty cell, -1 for an unvisited room cell, and any value from 0 up
        // for the step distance from the start.
        int[,] way = new int[maps.grid.x, maps.grid.y];
        int step = 0;
        for (int i = 0; i < maps.grid.x; i++)
        {
            for (int j = 0; j < maps.grid.y; j++)
            {
                if (grid[i, j] == 0)
                    way[i, j] = -2;
                else
                    way[i, j] = -1;
            }
        }

        way[xStart, yStart] = 0;
        // Each pass scans the whole grid for cells at the current step and marks their unvisited
        // orthogonal neighbours with step+1. From start (2,1), cell (2,2) gets 1 and (3,2) gets 2.
        while (searching)
        {
            bool marked = false;
            for (int i = 0; i < maps.grid.x; i++)
            {
                for (int j = 0; j < maps.grid.y; j++)
                {
                    if (way[i, j] == step)
                    {
                        if (j - 1 >= 0 && way[i, j - 1] == -1)
                        {
                            way[i, j - 1] = step + 1;
                            marked = true;
                        }
                        if (i - 1 >= 0 && way[i - 1, j] == -1)
                        {
                            way[i - 1, j] = step + 1;
                            marked = true;
                        }
                        if (j + 1 < maps.grid.y && way[i, j + 1] == -1)
                        {
                            way[i, j + 1] = step + 1;
                            marked = true;
                        }
                        if (i + 1 < maps.grid.x && way[i + 1, j] == -1)
                        {
                            way[i + 1, j] = step + 1;
                            marked = true;
                        }
                    }
                }
            }
            step++;
            // Stops after a pass that marks nothing; room cells the wave cannot reach keep -1.
            if (!marked)
                searching = false;
            else
                marked = false;
        }
        return way;
    }


    void setMaxValue(int[,] grid, out int _x, out int _y)
    {
        // Starts below every marker, so the first cell always replaces it; the strict comparison
        // keeps the first maximum in scan order on ties.
        var curVal = -5;
        _x = 0;
        _y = 0;
        for (int i = 0; i < maps.grid.x; i++)
        {
            for (int j = 0; j < maps.grid.y; j++)
            {
                if (grid[i, j] > curVal)
                {
                    curVal = grid[i, j];
                    _x = i;
                    _y = j;
                }
            }
        }
    }

    void BakeNavMesh()
    {
        // Needs a NavMeshSurface on this same GameObject.
        GetComponent<NavMeshSurface>().BuildNavMesh();
    }

    void SendRooms()
    {
        var list = new List<RoomContainer>();
        foreach (Leaf l in leafs) {
            list.Add(l.roomContainer);
        }
        var lists = new RoomContainerList(list);
        // The leaf containers are serialized to bytes to travel as a single RPC argument.
        var bytes = Core.ToByteArray<RoomContainerList>(lists);
        // OthersBuffered keeps the call on the server, so players who join later also receive the
        // layout.
        photonView.RPC("GetRooms", PhotonTargets.OthersBuffered, new object[] { bytes });
    }

    [PunRPC]
    public void GetRooms(byte[] bytes)
    {
        var list = Core.FromByteArray<RoomContainerList>(bytes);
        foreach (var container in list.roomContainers)
        {
            // Leaves are rebuilt from the received containers instead of being generated, and then
            // pass through the same presentation steps as in Awake.
            leafs.Add(new Leaf(container));
        }
        ShowLeafs();
        ShowGround();
        SettingRooms();
        BakeNavMesh();
    }

    void SaveConteinerRooms()
    {
        var list = new List<RoomContainer>();
        foreach (Leaf l in leafs)
        {
            list.Add(l.roomContainer);
        }
        var lists = new RoomContainerList(list);
        // Stored under the key "rooms", which LoadConteinerRooms reads back.
        var fileController = new FileController(lists, "rooms");
        fileController.Save();
    }

    bool LoadConteinerRooms()
    {
        var fileController = new FileController("rooms");
        var result = fileController.Load();
        // A null result means nothing was loaded; leafs is left untouched.
        if (result == null)
            return false;
        foreach(var container in result.roomContainers)
        {
            // Appends to leafs without clearing what is already there.
            leafs.Add(new Leaf(container));
        }
        return true;
    }


    #region Static functioons
    public static GameObject CreateEmptyObject(string name,Vector3 pos)
    {
        var go = new GameObject();
        go.transform.position = pos;
        go.name = name;
        // Marked static, like every object made by these helpers.
        go.isStatic = true;
        return go;
    }
    public static GameObject CreateEmptyObject(string name, Transform perent)
    {
        var go = new GameObject();
        go.transform.SetParent(perent);
        // Set after parenting so the new object sits at the parent's origin.
        go.transform.localPosition = Vector3.zero;
        go.name = name;
        go.isStatic = true;
        return go;
    }

    public static void CreateSubMesh(GameObject obj,bool destroyAllChildren)
    {
        // Reuses an existing AdvancedMergeMesh on the object or adds one, then starts the merge
        // with the given flag.
        var merge = obj.GetComponent<AdvancedMergeMesh>();
        if (merge == null)
        {
            merge = obj.AddComponent<AdvancedMergeMesh>();
            merge.StartMergeMesh(destroyAllChildren);
        }
        else
        {
            obj.GetComponent<AdvancedMergeMesh>().StartMergeMesh(destroyAllChildren);
        }
    }
    public static void CreateSubMeshWithoutCollider(GameObject obj)
    {
        var merge = obj.GetComponent<AdvancedMergeMesh>();
        if (merge == null)
        {
            merge = obj.AddComponent<AdvancedMergeMesh>();
            // Same as CreateSubMesh with destroyAllChildren set to true, but passes false as the
            // second StartMergeMesh argument.
            merge.StartMergeMesh(true, false);
        }
        else
        {
            obj.GetComponent<AdvancedMergeMesh>().StartMergeMesh(true, false);
        }
    }
    #endregion

    [System.Serializable]
    public class Count
    {
        public int minimum;
        public int maximum;
        /// <summary>
        /// Width and height of the room grid in cells.
        /// </summary>
        public Point grid;

        public Count(int min, int max, Point _grid)
        {
            minimum = min;
            maximum = max;
            grid = _grid;
        }

        public int GetRandom()
        {
            // Integer range with an exclusive maximum, the same formula CreateGrid applies to
            // these fields directly.
            return Random.Range(minimum, maximum);
        }
    }

}
