// Stands in for Photon PUN's PhotonPlayer.
public class PhotonPlayer
{
    public readonly bool IsLocal;
    public int ID;
    public string NickName = string.Empty;

    public PhotonPlayer(bool isLocal, int actorID, string name)
    {
        IsLocal = isLocal;
        ID = actorID;
        NickName = name;
    }

    public override string ToString()
    {
        return "#" + ID.ToString("00") + " '" + NickName + "'";
    }
}
