/// <summary>
/// One creep group of a wave: the enemy prefab name, how many spawn and their level (0 keeps the
/// prefab's level).
/// </summary>
public class EnemyWayInfo
{
    public string name;
    public int count;
    public int level;

    public EnemyWayInfo(string name, int count, int level)
    {
        this.name = name;
        this.count = count;
        this.level = level;
    }
}
