/// <summary>
/// Counts the players who have asked to move to one scene; equality and hashing use only the scene,
/// so list lookups such as Contains find an entry whatever its count.
/// </summary>
public class WaitPlayer
{
    public int nnplayer;
    public string scene = string.Empty;

    public WaitPlayer() { }

    public WaitPlayer(string _scene, int _nnplayer)
    { scene = _scene; nnplayer = _nnplayer; }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (GetType() != obj.GetType())
        {
            return false;
        }
        WaitPlayer w = (WaitPlayer)obj;
        return w.scene == scene;
    }

    public override int GetHashCode()
    {
        return scene.GetHashCode();
    }
}
