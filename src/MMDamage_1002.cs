/*
 * Builds the outgoing damage and knockback force for this character's skills. Awake fetches the
 * info and talent components, which Start needs. Start builds damage_Base from character stats,
 * adds talent armor for player characters, and turns saved skill levels into upgrade multipliers
 * and flat bonuses. SetDamgeSkillType then scales damage_Base by the step's rate from the
 * character info, adds upgrade or talent bonuses, chooses a force, hands both to SetDamage and
 * records skillType.
 */
using UnityEngine;


public class MMDamage_1002 : MMDamage, ISetDamage {

    [HideInInspector]
    public MMInfoCharacter _mmInfoCharacter;
    public MMInfoTalent _mmInfoTalent;

    /// <summary>
    /// Upgrade slots as used in SetDamgeSkillType: 0 is Q, 1 is W, 2 is E and 3 is R. A, jump A and
    /// F use no slot.
    /// </summary>
    private float[] skillUpdate_percent = new float[4];
    private float[] skillUpdate_dame = new float[4];
    public void Awake()
    {
        _mmInfoCharacter = this.GetComponent<MMInfoCharacter>();
        _mmInfoTalent = this.GetComponent<MMInfoTalent>();
    }

    void Start () {
        // damage_Base is not changed after Start. Each skill builds a fresh ItemDamage from it, so
        // bonuses never compound across calls.
        damage_Base = new ItemDamage(_mmInfoCharacter.GetDamage(), _mmInfoCharacter.GetArmor(), _mmInfoCharacter.GetBreakArmor(), _mmInfoCharacter.GetBaoKich(), _mmInfoCharacter.GetKhangBaoKich());
        Debug.Log("damage_Base.Damage" + damage_Base.Damage);
        // Talent armor and break armor are added only for player characters.
        if (_mmInfoCharacter.isPlayer) {
            //check cong talent giap o day
            float _talentAddArmor = this._mmInfoTalent.GetAdd_Armor();
            damage_Base.Armor += _talentAddArmor;

            float _talentAddBreakArmor = this._mmInfoTalent.GetAdd_Break_Armor();
            damage_Base.BreakArmor += _talentAddBreakArmor;
        }
        damage = new ItemDamage(damage_Base.Damage, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);

        //check giam san ma update
        CharacterSkillUpdate _data = Config.GetCharacterSkillUpdate(_mmInfoCharacter.infoCharacter.id);
        for (int i = 0; i < 4; i++) {
            // The level is stored per character id and slot under id + "SkilLevel" + index. It
            // defaults to 1 when never saved.
            int _level = PlayerPrefs.GetInt(_mmInfoCharacter.infoCharacter.id + "SkilLevel" + i, 1);

            float _skillPercentMax = _data.listSkill[i].percentMax;
            float _skillPercent = _data.listSkill[i].percent;
            
            // The percent is clamped to its max before scaling by level. For example, percent 5,
            // max 4 and level 3 give 4 × 3 × 0.01 = 0.12, a 12 percent boost.
            if (_skillPercent > _skillPercentMax){
                _skillPercent = _skillPercentMax;
            }
            skillUpdate_percent[i] = _skillPercent * _level * 0.01f;


            float _skillDameMax = _data.listSkill[i].dameMax;
            float _skillDame = _data.listSkill[i].dame;

            if (_skillDame > _skillDameMax){
                _skillDame = _skillDameMax;
            }
            // The flat bonus is the clamped dame times the level. For example, dame 2 at level 3
            // adds 6.
            skillUpdate_dame[i] = _skillDame * _level;
        }
    }
	
	void Update () {
	
	}

    /// <summary>
    /// Sets damage and force for the given skill step, then stores the step in skillType.
    /// </summary>
    public void SetDamgeSkillType(SkillType _skillType) {
        if (_skillType == SkillType.SKILL_1002_A_1
            || _skillType == SkillType.SKILL_1002_A_2
            || _skillType == SkillType.SKILL_1002_A_3
            || _skillType == SkillType.SKILL_1002_A_4
            || _skillType == SkillType.SKILL_1002_A_5)
        {
            float _talentAddAttack = this._mmInfoTalent.GetAdd_Attack_A();
            // The talent bonus is added as a flat amount after scaling by the rate; A1 to A5 each
            // use their own rate entry, 0 to 4.
            damage = new ItemDamage(damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_A.rateDamge[_skillType - SkillType.SKILL_1002_A_1] + _talentAddAttack, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
            force = new Vector2(3, 0);
            SetDamage(damage, force);
        } else if (_skillType == SkillType.SKILL_1002_A_6)
        {
            float _talentAddAttack = this._mmInfoTalent.GetAdd_Attack_A();
            damage = new ItemDamage(damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_A.rateDamge[5] + _talentAddAttack, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
            // The final A step also launches upward, with force y 9, unlike A1 to A5.
            force = new Vector2(3, 9);
            SetDamage(damage, force);
        } else if (_skillType == SkillType.SKILL_1002_Q_1) {
            // With base 100, rate 1.2, slot percent 0.12 and flat 6, the result is 100 × 1.2 ×
            // 1.12 + 6 = 140.4.
            float _dame = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_Q.rateDamge[0] * (1 + skillUpdate_percent[0]) + skillUpdate_dame[0];
            damage = new ItemDamage(_dame , damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
            force = new Vector2(3, 0);
            SetDamage(damage, force);
        } else if (_skillType == SkillType.SKILL_1002_Q_2) {
            float _dame = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_Q.rateDamge[1] * (1 + skillUpdate_percent[0]) + skillUpdate_dame[0];
            damage = new ItemDamage(_dame, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
            force = new Vector2(0, 0);
            SetDamage(damage, force);
        } else if (_skillType == SkillType.SKILL_1002_Q_3) {
            float _dame = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_Q.rateDamge[2] * (1 + skillUpdate_percent[0]) + skillUpdate_dame[0];
            damage = new ItemDamage(_dame, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
            force = new Vector2(9, 0);
            SetDamage(damage, force);
        } else if (_skillType == SkillType.SKILL_1002_E_1) {
            float _dame = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_E.rateDamge[0] * (1 + skillUpdate_percent[2]) + skillUpdate_dame[2];
            damage = new ItemDamage(_dame, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
            // E1 uses a negative x force, opposite in sign to the other skills.
            force = new Vector2(-9, 0);
            SetDamage(damage, force);
        } else if (_skillType == SkillType.SKILL_1002_E_2) {
            float _dame = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_E.rateDamge[1] * (1 + skillUpdate_percent[2]) + skillUpdate_dame[2];
            damage = new ItemDamage(_dame, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
            force = new Vector2(3, 6);
            SetDamage(damage, force);
        } else if (_skillType == SkillType.SKILL_1002_W) {
            float _dame = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_W.rateDamge[0] * (1 + skillUpdate_percent[1]) + skillUpdate_dame[1];
            damage = new ItemDamage(_dame, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
            force = new Vector2(2, 6);
            SetDamage(damage, force);
        } else if (_skillType == SkillType.SKILL_1002_JUMP_A) {
            damage = new ItemDamage(damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_Jump_A.rateDamge[0], damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
            // Random.Range(0, 100) with ints yields 0 to 99, so values below 30 give a 30 percent
            // chance of knock-up.
            int _rand = Random.Range(0, 100);
            if (_rand<30){
                force = new Vector2(2, 6);
            } else {
                force = Vector2.zero;
            }
            SetDamage(damage, force);
        } else if (_skillType == SkillType.SKILL_1002_R) {
            float _dame = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_R.rateDamge[0] * (1 + skillUpdate_percent[3]) + skillUpdate_dame[3];
            damage = new ItemDamage(_dame, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
            force = new Vector2(4, 9);
            // Only R passes the skill type to SetDamage, through that overload.
            SetDamage(damage, force, _skillType);
        } else if (_skillType == SkillType.SKILL_1002_F_1) { 
            damage = new ItemDamage(damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_F.rateDamge[0], damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
            Debug.Log(damage_Base.Damage);
            force = new Vector2(2, 0);
            SetDamage(damage, force);
        } else if (_skillType == SkillType.SKILL_1002_F_2) {
            damage = new ItemDamage(damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_F.rateDamge[1], damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
            force = new Vector2(2, 6);
            SetDamage(damage, force);
        } else {
            // Any other skill type uses base damage with no force.
            damage = new ItemDamage(damage_Base.Damage, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
            force = Vector2.zero;
            SetDamage(damage, force);
        }

        skillType = _skillType;

    }
}
