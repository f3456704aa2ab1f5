/// <summary>
/// Opposite directions have opposite signs: Left is -1 and Right is 1.
/// </summary>
public enum DIRECTION
{
    Left = -1,
    Right = 1,
    Up = 2,
    Down = -2
}
