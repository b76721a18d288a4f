/// <summary>
/// Three values; NONE, being 0, is what an unset field holds.
/// </summary>
public enum accleration
{
    NONE,
    UP,
    DOWN
}
