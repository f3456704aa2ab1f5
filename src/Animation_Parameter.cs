/*
 * Collects string keys as public constants so other code can refer to each one by a named field
 * instead of repeating the literal. The class holds no state and no methods. Each constant is a
 * compile-time string, so changing a value changes it for every caller that reads the field, while
 * renaming a field breaks those callers at compile time.
 */
using UnityEngine;

public class Animation_Parameter {

    public const string STATE = "state";

    public const string ATTACK_A = "attack_A";
    public const string ATTACK_Q = "attack_Q";
    public const string ATTACK_W = "attack_W";
    public const string ATTACK_E = "attack_E";
    public const string ATTACK_JUMP = "attack_Jump";

    public const string ISGROUNDED = "isGrounded";
    public const string IS_ATTACK_JUMP = "attackJump";
    public const string RUNNING = "running";

    public const string CHECK_E2 = "checkE2";
    public const string BETATTACK = "beAttack";
    public const string SPEEDX = "speedX";
    public const string SPEEDY = "speedY";
    public const string TOUCH_OTHER_SKILL = "touchOtherSkill";
    public const string BEHIT = "beHit";
    public const string ISGOD = "isGod";

    public const string ISPRESSED_A = "isPressed_A";
    public const string ISCOMBO_WA = "isCombo_WA";
    public const string ISCOMBO_E2A = "isCombo_E2A";
    public const string ISCOMBO_QA = "isCombo_QA";
    public const string ISCHECK_NEXT_COMBO_A = "isNextCombo_A";
    public const string ISCHECK_NEXT_COMBO_Q = "isNextCombo_Q";
    public const string ISCHECK_NEXT_COMBO_JUMP = "isNextCombo_Jump";

    /// <summary>
    /// Six numbered keys, one per constant, run from a_role_1 to a_role_6; adding a seventh needs a
    /// new constant here.
    /// </summary>
    public const string ATTACK_A_ROLE_1 = "a_role_1";
    public const string ATTACK_A_ROLE_2 = "a_role_2";
    public const string ATTACK_A_ROLE_3 = "a_role_3";
    public const string ATTACK_A_ROLE_4 = "a_role_4";
    public const string ATTACK_A_ROLE_5 = "a_role_5";
    public const string ATTACK_A_ROLE_6 = "a_role_6";

    public const string DOUBLE_JUMP = "doubleJump";
    public const string ISCHECK_NEXT_JUMP = "isCheckNext_Jump";
    public const string IS_JUMP = "isJump";
}
