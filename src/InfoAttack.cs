using System;

/// <summary>
/// One attack of a character: a damage multiplier per combo step (Length = combo length), the combo
/// window and cooldown (Q/W/E), the charges and reload time (F) and the rage cap (R).
/// </summary>
[Serializable]
public class InfoAttack
{
    public float[] rateDamge;
    public float timeDelay;
    public float timeSkill;
    public float timeReload;
    public int countActive;
    public int maxPoint;
}
