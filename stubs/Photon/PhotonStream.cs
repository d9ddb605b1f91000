// Stands in for Photon PUN's PhotonStream and PhotonMessageInfo.
using System.Collections.Generic;

/// <summary>
/// A writing stream collects what SendNext is given (ToArray hands it on); a reading stream gives
/// back the data it was made with, in order, through ReceiveNext.
/// </summary>
public class PhotonStream
{
    bool write;
    Queue<object> data;

    public PhotonStream(bool write, object[] incomingData)
    {
        this.write = write;
        data = incomingData == null ? new Queue<object>() : new Queue<object>(incomingData);
    }

    public bool isWriting
    {
        get
        {
            return write;
        }
    }

    public bool isReading
    {
        get
        {
            return !write;
        }
    }

    public void SendNext(object obj)
    {
        if (!write)
        {
            UnityEngine.Debug.LogError("PhotonStream: SendNext on a reading stream");
            return;
        }
        data.Enqueue(obj);
    }

    public object ReceiveNext()
    {
        if (write)
        {
            UnityEngine.Debug.LogError("PhotonStream: ReceiveNext on a writing stream");
            return null;
        }
        return data.Dequeue();
    }

    public object[] ToArray()
    {
        return data.ToArray();
    }
}

public struct PhotonMessageInfo
{
    public readonly PhotonPlayer sender;
    public readonly PhotonView photonView;
    public readonly double timestamp;

    public PhotonMessageInfo(PhotonPlayer player, double timestamp, PhotonView view)
    {
        sender = player;
        this.timestamp = timestamp;
        photonView = view;
    }
}
