/// <summary>
/// Commands sent to a player character: running left or right, waiting, jumping and the A, Q, W, E,
/// R and F attacks. A, Q, W and E also have press and release hooks. Skills can be checked for use
/// and reset.
/// </summary>
public interface IPlayerController
{
    void setRunLeft();
    void setRunRight();
    void setParameterRunning();
    void setResetRunning();
    void setWaitting();
    void setAttack_A();

    void SetTouchPressed_A();
    void SetTouchRelease_A();


    void setAttack_Q();
    void SetTouchPressed_Q();
    void SetTouchRelease_Q();

    void setAttack_W();
    void SetTouchPressed_W();
    void SetTouchRelease_W();

    void setAttack_E();
    void SetTouchPressed_E();
    void SetTouchRelease_E();

    void setAttack_R();
    void setAttack_F();
    void setJump();
    bool CheckSkillInUse(SkillType _buttonTypeSkill);
    void SetResetSkill(SkillType _buttonTypeSkill);

}
