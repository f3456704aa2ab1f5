using System;

/// <summary>
/// Tower settings (data/tower.json): ticket cap, seconds per ticket and the floor rewards.
/// </summary>
[Serializable]
public class InfoTower
{
    public int maxTicket;
    public long timeTicket;
    public InfoItemTower[] towers;
}
