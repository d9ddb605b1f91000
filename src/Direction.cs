/// <summary>
/// The four directions, with none for no direction at all.
/// </summary>
public enum Direction
{
    Up,
    Down,
    Left,
    Right,
    none
}
