/*
 * Asset settings for one room type: flags for start, end, shop and enemy rooms, plus which prop
 * groups to generate and how. The prefabs are stored as names, and each property looks them up
 * through Core.assetObjectsRoom.GetPrefab on every read, so the result always reflects the current
 * asset registry. Each prop group pairs its enable flag with a Count, which defaults to 0 and 100.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "RoomConfig", menuName = "Rooms/RoomConfig", order = 1)]
public class RoomConfig : ScriptableObject
{
    public Sprite spriteOnMap;
    public bool startRoom;
    public bool endRoom;
    public bool withEnemy;
    public bool shopRoom;

    [Header("Center Object")]
    public bool centerObject;
    [SerializeField] string nameCenterPref;
    /// <summary>
    /// Nothing is cached: every read repeats the lookup, so store the result in a local when it is
    /// used more than once.
    /// </summary>
    public ObjectRoom centerPref { get { return Core.assetObjectsRoom.GetPrefab(nameCenterPref); } }  //префаб на центре

    [Header("Center Objects")]
    public bool centerObjects;
    [SerializeField] string nameCenterPrefs;
    public ObjectRoom centerPrefs { get { return Core.assetObjectsRoom.GetPrefab(nameCenterPrefs); } }

    [Header("Random Center Objects")]
    public bool randomCenterObjects;//префаб рядом с центром
    [SerializeField] string[] nameRandomCenterPrefs;
    /// <summary>
    /// The array overload of GetPrefab resolves each name in the list.
    /// </summary>
    public ObjectRoom[] randomCenterPrefs { get { return Core.assetObjectsRoom.GetPrefab(nameRandomCenterPrefs); } }

    [Header("Other Rotate")]
    public bool objectOtherRotate;
    [SerializeField] string nameOtherRotate;
    public ObjectRoom otherRotatePrefs { get { return Core.assetObjectsRoom.GetPrefab(nameOtherRotate); } }
    public Count countProcentCenterObjects = new Count(0, 100);

    [Header("Edge Objects")]
    public bool edgeObjects;//префаб по краю
    [SerializeField] string[] nameEdgePrefs;//должны быть квадратными префабы
    public ObjectRoom[] edgePrefs { get { return Core.assetObjectsRoom.GetPrefab(nameEdgePrefs); } }
    public Count countProcentEdgeObjects = new Count(0, 100);

    [Header("Loot Objects")]
    public bool lootObjects;
    [SerializeField] string[] nameLootPrefs;

    public ObjectRoom[] lootPrefs { get { return Core.assetObjectsRoom.GetPrefab(nameLootPrefs); } }
    public Count countLootObject = new Count(0, 100);

    [Header("Garbage Objects")]
    public bool garbageObjects;
    [SerializeField] string[] nameGarbagePrefs;
    public ObjectRoom[] garbagePrefs { get { return Core.assetObjectsRoom.GetPrefab(nameGarbagePrefs); } }
    public Count countGarbageObject = new Count(0, 100);


}
