/// <summary>
/// Lets a caller tell an object which skill type its damage belongs to.
/// </summary>
public interface ISetDamage
{

    void SetDamgeSkillType(SkillType _skillType);

}
