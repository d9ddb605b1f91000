/// <summary>
/// Something the player can use: Show(bool) switches its showing, and Use acts on it.
/// </summary>
public interface IUsable
{
    bool CombineWithOther { get; }
    void Show(bool value);
    void Use();
}
