/// <summary>
/// What a fighter built on AbsEnemy is doing now; HIT is the short stun after a hit.
/// </summary>
public enum TYPE_STAGE_ENEMY
{
    IDEL,
    RUN,
    JUMP,
    FALL,
    ATTACK,
    HIT
}
