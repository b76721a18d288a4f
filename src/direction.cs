/// <summary>
/// Three values; STRAIGHT, being 0, is what an unset field holds.
/// </summary>
public enum direction
{
    STRAIGHT,
    LEFT,
    RIGHT
}
