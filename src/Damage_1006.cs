/*
 * Computes the damage and knockback for each attack of one character and hands them to the
 * inherited SetDamage. Awake finds the character and talent components. Start builds the base
 * stats from them and reads four upgrade slots from PlayerPrefs. SetDamgeSkillType then rebuilds
 * damage from these cached values each time an attack type is chosen. Armor, break armor and the
 * other two stats pass through unchanged; only Damage and force vary by attack.
 */
using UnityEngine;
using UnityEngine.UI;
public class Damage_1006 : MMDamage ,ISetDamage
{
	/// <summary>
	/// Per-slot upgrade values filled in Start: slot 0 for Q, 1 for W, 2 for E and 3 for R. They
	/// stay zero until Start runs, so an earlier SetDamgeSkillType call gets no upgrade bonus.
	/// </summary>
	private float[] skillUpdate_percent = new float[4];
	private float[] skillUpdate_dame = new float[4];
    [HideInInspector]
	public MMInfoCharacter _mmInfoCharacter;
	public MMInfoTalent _mmInfoTalent;
   
    /// <summary>
    /// Both components are read from this same GameObject, and Awake runs before Start, which
    /// depends on them.
    /// </summary>
    public new void Awake()
	{
		_mmInfoCharacter = GetComponent<MMInfoCharacter> ();
		_mmInfoTalent = GetComponent<MMInfoTalent> ();
	}

	// Use this for initialization
	void Start ()
	{
		// Talent armor bonuses apply only to player characters. damage then starts as a copy of
		// damage_Base, so it has a value before any attack is chosen.
		damage_Base = new ItemDamage(_mmInfoCharacter.GetDamage(),_mmInfoCharacter.GetArmor(),_mmInfoCharacter.GetBreakArmor(),_mmInfoCharacter.GetBaoKich(),_mmInfoCharacter.GetKhangBaoKich());
		if (_mmInfoCharacter.isPlayer) {
			float add_Armor = _mmInfoTalent.GetAdd_Armor ();
			damage_Base.Armor += add_Armor;
			float add_breakArmor = _mmInfoTalent.GetAdd_Break_Armor ();
			damage_Base.BreakArmor += add_breakArmor;
		}
				
		damage = new ItemDamage (damage_Base.Damage, damage_Base.Armor, damage_Base.BreakArmor,damage_Base.BaoKich,damage_Base.KhangBaoKich);
		CharacterSkillUpdate cs =Config.GetCharacterSkillUpdate(_mmInfoCharacter.infoCharacter.id);
		for(int i=0;i<4;i++){											
			// A missing PlayerPrefs key counts as level 1. The caps apply before scaling by level.
			// Example: percent 5, percentMax 20 and level 3 give 5*3*0.01 = 0.15, and dame 10
			// capped to a dameMax of 8 gives 8*3 = 24.
			int skillLevel = PlayerPrefs.GetInt(_mmInfoCharacter.infoCharacter.id + "SkilLevel"+i, 1);
			float per_Max = cs.listSkill[i].percentMax ;
			float per = cs.listSkill[i].percent ;
			if(per>per_Max){
				per = per_Max;
			}
			skillUpdate_percent [i] = per  *skillLevel*0.01f;
			float dame_Max = cs.listSkill[i].dameMax ;
			float dame = cs.listSkill[i].dame ;
			if(dame >dame_Max){
				dame = dame_Max;
			}
			skillUpdate_dame [i] = dame  *skillLevel;

		}
	}
	
	// Update is called once per frame
	void Update ()
	{

	}
	public void SetDamgeSkillType(SkillType _skillType){
		// The talent flat bonus is added only to the A-series attacks.
		float getAddAttack = _mmInfoTalent.GetAdd_Attack_A ();
		switch (_skillType) {
		case SkillType.SKILL_A_1:		
			// Each A attack uses base Damage times that hit's rate plus the talent bonus:
			// 100*1.5+10 = 160.
			damage = new ItemDamage (damage_Base.Damage*_mmInfoCharacter.infoCharacter.attack_A.rateDamge[0]+getAddAttack, damage_Base.Armor, damage_Base.BreakArmor,damage_Base.BaoKich,damage_Base.KhangBaoKich);
			force = new Vector2 (3,0);
			SetDamage (damage, force);

			break;
		case SkillType.SKILL_A_2:			
			damage = new ItemDamage (damage_Base.Damage*_mmInfoCharacter.infoCharacter.attack_A.rateDamge[1]+getAddAttack, damage_Base.Armor, damage_Base.BreakArmor,damage_Base.BaoKich,damage_Base.KhangBaoKich);
			force = new Vector2 (3,0);
			SetDamage (damage, force);
			break;
		case SkillType.SKILL_A_3:		
			damage = new ItemDamage (damage_Base.Damage*_mmInfoCharacter.infoCharacter.attack_A.rateDamge[2]+getAddAttack, damage_Base.Armor, damage_Base.BreakArmor,damage_Base.BaoKich,damage_Base.KhangBaoKich);
			force = new Vector2 (3,0);
			SetDamage (damage, force);
			break;
		case SkillType.SKILL_A_4:		
			damage = new ItemDamage (damage_Base.Damage*_mmInfoCharacter.infoCharacter.attack_A.rateDamge[3]+getAddAttack, damage_Base.Armor, damage_Base.BreakArmor,damage_Base.BaoKich,damage_Base.KhangBaoKich);
            force = new Vector2(3, 0);
			SetDamage (damage, force);

			break;
		case SkillType.SKILL_A_5:

			damage = new ItemDamage (damage_Base.Damage*_mmInfoCharacter.infoCharacter.attack_A.rateDamge[4]+getAddAttack, damage_Base.Armor, damage_Base.BreakArmor,damage_Base.BaoKich,damage_Base.KhangBaoKich);
			// A_5 is the only A hit that pushes upward.
			force = new Vector2(3, 9);
			SetDamage (damage, force);

			break;
		case SkillType.SKILL_A_6:			
			damage = new ItemDamage (damage_Base.Damage*_mmInfoCharacter.infoCharacter.attack_A.rateDamge[5]+getAddAttack, damage_Base.Armor, damage_Base.BreakArmor,damage_Base.BaoKich,damage_Base.KhangBaoKich);
            force = new Vector2(3, 0);
			SetDamage (damage, force);
			break;
		
		case SkillType.SKILL_Q:
			// Q, W, E and R use base Damage times rate, raised by the slot's percent, plus the
			// slot's flat amount. With base 100, rate 1.2 and the slot example from Start:
			// 100*1.2*1.15+24 = 162.
			float dameQ = damage_Base.Damage*_mmInfoCharacter.infoCharacter.attack_Q.rateDamge[0]*(1+skillUpdate_percent[0])+skillUpdate_dame[0];
			damage = new ItemDamage (dameQ, damage_Base.Armor, damage_Base.BreakArmor,damage_Base.BaoKich,damage_Base.KhangBaoKich);
            force = new Vector2(3, 0);
			SetDamage (damage, force);
			break;
		case SkillType.SKILL_W_1:
			float dameW1 = damage_Base.Damage*_mmInfoCharacter.infoCharacter.attack_W.rateDamge[0]*(1+skillUpdate_percent[1])+skillUpdate_dame[1];
			damage = new ItemDamage (dameW1, damage_Base.Armor, damage_Base.BreakArmor,damage_Base.BaoKich,damage_Base.KhangBaoKich);
            force = new Vector2(3, 0);
			SetDamage (damage, force);
			break;
		case SkillType.SKILL_W_2:
			// W_2 and W_3 share the W upgrade slot.
			float dameW2 =damage_Base.Damage*_mmInfoCharacter.infoCharacter.attack_W.rateDamge[1]*(1+skillUpdate_percent[1])+skillUpdate_dame[1] ;
			damage = new ItemDamage (dameW2, damage_Base.Armor, damage_Base.BreakArmor,damage_Base.BaoKich,damage_Base.KhangBaoKich);
            force = new Vector2(3, 0);
			SetDamage (damage, force);
			break;
		case SkillType.SKILL_W_3:
			float dameW3 = damage_Base.Damage*_mmInfoCharacter.infoCharacter.attack_W.rateDamge[2]*(1+skillUpdate_percent[1])+skillUpdate_dame[1];
			damage = new ItemDamage (dameW3, damage_Base.Armor, damage_Base.BreakArmor,damage_Base.BaoKich,damage_Base.KhangBaoKich);
            force = new Vector2(3, 6);
			SetDamage (damage, force);
			break;
		case SkillType.SKILL_E:
			float dameE = damage_Base.Damage*_mmInfoCharacter.infoCharacter.attack_E.rateDamge[0]*(1+skillUpdate_percent[2])+skillUpdate_dame[2];
			damage = new ItemDamage (dameE, damage_Base.Armor, damage_Base.BreakArmor,damage_Base.BaoKich,damage_Base.KhangBaoKich);
            // E's force has a negative x, pushing the opposite way from every other attack here.
            force = new Vector2(-9, 0);
			SetDamage (damage, force);
			break;
		case SkillType.SKILL_R_1:
			float dameR1 = damage_Base.Damage*_mmInfoCharacter.infoCharacter.attack_R.rateDamge[0]*(1+skillUpdate_percent[3])+skillUpdate_dame[3];
			damage = new ItemDamage (dameR1, damage_Base.Armor, damage_Base.BreakArmor,damage_Base.BaoKich,damage_Base.KhangBaoKich);
            force = new Vector2(4, 9);
			// Only the R hits pass the skill type on to SetDamage.
			SetDamage (damage, force,_skillType);
			break;
		case SkillType.SKILL_R_2:
			float dameR2 = damage_Base.Damage*_mmInfoCharacter.infoCharacter.attack_R.rateDamge[1]*(1+skillUpdate_percent[3])+skillUpdate_dame[3];
			damage = new ItemDamage (dameR2, damage_Base.Armor, damage_Base.BreakArmor,damage_Base.BaoKich,damage_Base.KhangBaoKich);
            force = new Vector2(4, 6);
			SetDamage (damage, force,_skillType);
			break;	
		case SkillType.SKILL_F:
			// F and the jump attack use the rate alone, with no talent or upgrade bonus.
			damage = new ItemDamage (damage_Base.Damage*_mmInfoCharacter.infoCharacter.attack_F.rateDamge[0], damage_Base.Armor, damage_Base.BreakArmor,damage_Base.BaoKich,damage_Base.KhangBaoKich);
			Debug.Log(damage_Base.Damage);
			force = new Vector2(2, 0);
			SetDamage (damage, force);
			break;
		case SkillType.SKILL_JUMP_A:
			damage = new ItemDamage (damage_Base.Damage*_mmInfoCharacter.infoCharacter.attack_Jump_A.rateDamge[0], damage_Base.Armor, damage_Base.BreakArmor,damage_Base.BaoKich,damage_Base.KhangBaoKich);
			// Random.Range with int arguments excludes 100, so rd is 0 to 99. Thirty of those
			// values give knockback, a 30% chance.
			int rd = Random.Range (0, 100);
			if (rd < 30) {
				force = new Vector2 (2, 6);
			} else {
				force = Vector2.zero;
			}
			SetDamage (damage, force);
			break;
		}
		// This is set even when no case matches, and in that case damage and force keep their
		// previous values.
		skillType = _skillType;
	}
}
