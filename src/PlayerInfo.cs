/// <summary>
/// Pairs a Photon player with an id and its Player object.
/// </summary>
public struct PlayerInfo
{
    public PhotonPlayer pp;
    public int id;
    public Player player;
}
