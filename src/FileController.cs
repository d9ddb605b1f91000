/*
 * Saves and loads a RoomContainerList as a binary file named after the given name, with a .bytes
 * extension, in Unity's streaming assets folder. The object is serialized with BinaryFormatter.
 * The single-argument constructor is meant for loading. Save uses the list given to the
 * two-argument constructor, or the one set by an earlier Load.
 */
using System.IO;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System;

public class FileController
{

    string path;

    RoomContainerList rooms;

    public FileController(RoomContainerList rooms, string name)
    {
        this.rooms = rooms;

        path = Application.streamingAssetsPath + "/" + name + ".bytes";
    }


    public FileController(string name)
    {
        path = Application.streamingAssetsPath + "/" + name + ".bytes";
    }

    public void Save()
    {
        byte[] data = ObjectToByteArray(rooms);

        File.WriteAllBytes(path, data);
        Debug.Log("Save class " + path);
    }

    public RoomContainerList Load()
    {
        // A missing file is reported as null instead of throwing, so callers must check for null.
        if (!File.Exists(path))
            return null;

        byte[] data = File.ReadAllBytes(path);
        rooms = ByteArrayToObject(data);

        Debug.Log("Load class");
        return rooms;
    }

    byte[] ObjectToByteArray(RoomContainerList obj)
    {
        if (obj == null)
            return null;
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream ms = new MemoryStream();
        bf.Serialize(ms, obj);
        return ms.ToArray();
    }

    // Convert a byte array to an Object
    RoomContainerList ByteArrayToObject(byte[] arrBytes)
    {
        // The bytes are copied into a fresh stream and rewound to the start, because Deserialize
        // reads from the current position.
        MemoryStream memStream = new MemoryStream();
        BinaryFormatter binForm = new BinaryFormatter();
        memStream.Write(arrBytes, 0, arrBytes.Length);
        memStream.Seek(0, SeekOrigin.Begin);
        return (RoomContainerList)binForm.Deserialize(memStream);
    }
}
