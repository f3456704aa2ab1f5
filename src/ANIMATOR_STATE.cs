/// <summary>
/// Names eight animation states a character can be in, from idle to dying.
/// </summary>
public enum ANIMATOR_STATE
{
    ANIMATOR_IDLE,
    ANIMATOR_RUN,
    ANIMATOR_ATTACK_1,
    ANIMATOR_ATTACK_2,
    ANIMATOR_HIT_1,
    ANIMATOR_HIT_2,
    ANIMATOR_FALL,
    ANIMATOR_DIE

}
