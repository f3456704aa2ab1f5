/// <summary>
/// The result of one hit: the damage dealt and whether it was a critical (bao kich).
/// </summary>
public class InfoDamage
{
    public int damage;
    public bool isBaoKich;

    public InfoDamage(int damage, bool isBaoKich)
    {
        this.damage = damage;
        this.isBaoKich = isBaoKich;
    }
}
