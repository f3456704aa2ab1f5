using System;

/// <summary>
/// How a hero is bought (data/heroUnlock.json); an empty sku means it cannot be bought.
/// </summary>
[Serializable]
public class InfoHeroUnlock
{
    public int id;
    public string sku;
}
