/// <summary>
/// Identifies skills and actions. First come the button-level entries SKILL_A to SKILL_JUMP plus
/// IDLE and RUN, then number-prefixed groups, then generic steps such as SKILL_A_1 to SKILL_A_8,
/// with SKILL_NONE last. No values are given, so each entry takes its position from 0: SKILL_A is
/// 0, RUN is 8 and SKILL_1002_Q_1 is 9. Inserting or reordering entries therefore changes every
/// later value, which matters wherever these are stored or compared as integers.
/// </summary>
public enum SkillType
{
    SKILL_A,
    SKILL_Q,
    SKILL_W,
    SKILL_E,
    SKILL_R,
    SKILL_F,
    SKILL_JUMP,
    IDLE,
    RUN,

    SKILL_1002_Q_1,
    SKILL_1002_Q_2,
    SKILL_1002_Q_3,
    SKILL_1002_E_1,
    SKILL_1002_E_2,
    SKILL_1002_A_1,
    SKILL_1002_A_2,
    SKILL_1002_A_3,
    SKILL_1002_A_4,
    SKILL_1002_A_5,
    SKILL_1002_A_6,
    SKILL_1002_F_1,
    SKILL_1002_F_2,
    SKILL_1002_JUMP_A,
    SKILL_1002_W,
    SKILL_1002_R,

    SKILL_2003,
    SKILL_2008_1,
    SKILL_2008_2,

    SKILL_2005_A1,
    SKILL_2005_A2,
    SKILL_2005_A3,
    SKILL_2005_A4,
    SKILL_2005_Q1,
    SKILL_2005_Q2,
    SKILL_2005_W,
    SKILL_2048_1,
    SKILL_2048_2,
    SKILL_2006_1,

    SKILL_2006_2,
    SKILL_2011,
    SKILL_2013,
    SKILL_2014,
    SKILL_2330_1,

    SKILL_2330_2,


    SKILL_1023_A_1,
    SKILL_1023_A_2,
    SKILL_1023_A_3,
    SKILL_1023_A_4,
    SKILL_1023_A_5,
    SKILL_1023_A_6,

    SKILL_1023_Q_1,
    SKILL_1023_Q_2,
    SKILL_1023_Q_3,
    SKILL_1023_E,
    SKILL_1023_W,
    SKILL_1023_R,
    SKILL_1023_J,
    SKILL_1023_F,
    SKILL_1023_J_A_1,
    SKILL_1023_J_A_2,
    SKILL_1023_J_A_3,
    SKILL_1023_J_A_4,

    SKILL_A_1,
    SKILL_A_2,
    SKILL_A_3,
    SKILL_A_4,
    SKILL_A_5,
    SKILL_A_6,
    SKILL_A_7,
    SKILL_A_8,

    SKILL_Q_1,
    SKILL_Q_2,
    SKILL_Q_3,
    SKILL_Q_4,
    SKILL_Q_5,
    SKILL_Q_6,

    SKILL_W_1,
    SKILL_W_2,
    SKILL_W_3,
    SKILL_W_4,
    SKILL_W_5,
    SKILL_W_6,

    SKILL_E_1,
    SKILL_E_2,
    SKILL_E_3,
    SKILL_E_4,
    SKILL_E_5,
    SKILL_E_6,

    SKILL_F_1,
    SKILL_F_2,
    SKILL_F_3,
    SKILL_F_4,

    SKILL_JUMP_A,
    SKILL_JUMP_A1,
    SKILL_JUMP_A2,
    SKILL_JUMP_A3,
    SKILL_JUMP_A4,
    SKILL_JUMP_A5,
    SKILL_JUMP_A6,
    SKILL_JUMP_A7,
    SKILL_JUMP_A8,

    SKILL_R_1,
    SKILL_R_2,
    SKILL_R_3,
    SKILL_R_4,
    SKILL_R_5,
    SKILL_R_6,
    SKILL_NONE


}
