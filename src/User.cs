using System;

/// <summary>
/// A player as stored in the PvP list (userJson).
/// </summary>
[Serializable]
public class User
{
    public string username;
    public int heroDefaultId;
    public long rankpoint;
    public HeroList listHero;
}
