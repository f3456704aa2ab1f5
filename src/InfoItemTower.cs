using System;

/// <summary>
/// Reward of one tower floor. type: 1 gold, 2 steel, 3 gems, 4 orange chest, 5 hero EXP,
/// 6 purple chest.
/// </summary>
[Serializable]
public class InfoItemTower
{
    public int floor;
    public int type;
    public int value;
}
