/// <summary>
/// Names the four skill slots Q, W, E and R.
/// </summary>
public enum SkillName
{
    Q,
    W,
    E,
    R
}
