/*
 * Shared static slots for the game's services and the player, which stay null until assigned;
 * GameManager.Awake fills the ones on the boot object. Two BinaryFormatter helpers turn a
 * serializable object into bytes and back.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public static class Core
{
    public static PlayerInformationStatic pis;
    public static Player player;
    public static GameUI hud;
    public static SoundManager sound;
    public static TORVOROSocialPlatforms social;
    public static InventoryScript inventory;
    public static GameManager gameManager;
    public static ProceduralGenerate proceduralGenerate;
    public static ProseduralGenerateMission proseduralGenerateMission;
    public static OnlineManager online;
    public static OnlineGameController onlineGame;
    public static TutorialController tutorial;
    public static AssetObjectsRoom assetObjectsRoom;

    public static byte[] ToByteArray<T>(T obj)
    {
        // A null object gives null rather than an empty array.
        if (obj == null)
            return null;
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream ms = new MemoryStream();
        bf.Serialize(ms, obj);
        return ms.ToArray();
    }

    public static T FromByteArray<T>(byte[] arrBytes)
    {
        MemoryStream memStream = new MemoryStream();
        BinaryFormatter binForm = new BinaryFormatter();
        // The bytes are copied into a fresh stream and rewound before reading, and the cast throws
        // if the stored object is not a T.
        memStream.Write(arrBytes, 0, arrBytes.Length);
        memStream.Seek(0, SeekOrigin.Begin);
        return (T)binForm.Deserialize(memStream);
    }
}
