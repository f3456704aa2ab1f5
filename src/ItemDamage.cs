/// <summary>
/// One block of attack or defence stats: damage, armor, armor break, crit chance and crit resist.
/// </summary>
[System.Serializable]
public class ItemDamage
{
    public float Damage;
    public float Armor;
    public float BreakArmor;
    public float BaoKich;
    public float KhangBaoKich;

    public ItemDamage() { }

    public ItemDamage(float Damage, float Armor, float BreakArmor, float BaoKich, float KhangBaoKich)
    {
        this.Damage = Damage;
        this.Armor = Armor;
        this.BreakArmor = BreakArmor;
        this.BaoKich = BaoKich;
        this.KhangBaoKich = KhangBaoKich;
    }
}
