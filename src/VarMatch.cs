/// <summary>
/// Holds one compile-time constant, offline, equal to zero and inlined where used.
/// </summary>
public static class VarMatch
{
    public const int offline = 0;
}
