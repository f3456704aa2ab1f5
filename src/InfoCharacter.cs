using System;

/// <summary>
/// Static stats of a hero or an enemy (data/Character/&lt;id&gt;.json). A stat at level L is
/// stat + perLevel * (L - 1).
/// </summary>
[Serializable]
public class InfoCharacter
{
    public int id;
    public string name;
    public int star;
    public int type;
    public float hp, damage, armor, breakArmor, baokich, khangbaokich;
    public float addHpPerLevel, addDamagePerLevel, addArmorPerLevel, breakArmorPerLevel, baokichPerLevel, khangbaokichPerLevel;
    public float addExp_die;
    public int addPoint_attack;
    public int addPoint_die;
    public InfoAttack attack_A, attack_Q, attack_W, attack_E, attack_R, attack_F, attack_Jump_A;
    public InfoRewardMap[] rewards;
    public InfoRewardCharacter[] rewardsBox;

    public string GetName()
    {
        return name;
    }
}
