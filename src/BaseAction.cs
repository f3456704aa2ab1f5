/*
 * Drives a fighter's animation. Each public method records a TYPE_STAGE_ENEMY on the owner and,
 * when there is an animator, sets its "state" integer to that stage's number and jumps straight to
 * the named state.
 */
using UnityEngine;

/// <summary>
/// Sets a fighter's stage and plays the matching animator state.
/// </summary>
public class BaseAction
{
    AbsEnemy owner;
    Animator animator;

    public BaseAction(AbsEnemy owner, Animator animator)
    {
        this.owner = owner;
        this.animator = animator;
    }

    void play(TYPE_STAGE_ENEMY stage, string state)
    {
        owner.stageEnemy = stage;
        // The stage is written to the owner even without an animator, so code that reads
        // stageEnemy sees the change either way.
        if (animator != null)
        {
            animator.SetInteger("state", (int)stage);
            animator.Play(state);
        }
    }

    public void idel() { play(TYPE_STAGE_ENEMY.IDEL, "idle"); }
    public void run() { play(TYPE_STAGE_ENEMY.RUN, "run"); }
    public void jump() { play(TYPE_STAGE_ENEMY.JUMP, "jump"); }
    public void fall() { play(TYPE_STAGE_ENEMY.FALL, "fall"); }
    public void hit() { play(TYPE_STAGE_ENEMY.HIT, "hit"); }
    public void attack(ChieuThucV2 chieu) { play(TYPE_STAGE_ENEMY.ATTACK, chieu.tenAnimation); }
}
