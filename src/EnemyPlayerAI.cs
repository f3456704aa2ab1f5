using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives a PvP opponent through its own IPlayerController, the way AI_Player_* drive the local
/// hero through the buttons: after a random delay it runs toward the player, turns to face him and
/// uses a random ready move. Q/W/E/F wait their cooldown from its own data; R spends a charge of the enemy R bar.
/// </summary>
public class EnemyPlayerAI : MonoBehaviour
{
    const float RANGE_ATTACK = 2.5f;
    static readonly SkillType[] skills = { SkillType.SKILL_Q, SkillType.SKILL_W, SkillType.SKILL_E, SkillType.SKILL_F };
    float[] coolDowns;
    float[] timeReady = new float[4];
    IPlayerController playerController;
    bool isAI;

    public void StartPvPAI()
    {
        playerController = (IPlayerController)GetComponent(typeof(IPlayerController));
        InfoCharacter info = GetComponent<MMInfoCharacter>().infoCharacter;
        coolDowns = new float[] { info.attack_Q.timeSkill, info.attack_W.timeSkill, info.attack_E.timeSkill, info.attack_F.timeReload };
        isAI = true;
        Invoke("AI_Attack", 1f);
    }

    public void SetFinish()
    {
        isAI = false;
        CancelInvoke();
    }

    public void AI_Attack()
    {
        if (!isAI) return;
        Invoke("AI_Attack", Mathf.Max(0f, Random.Range(-0.5f, 1f)));
        if (ConfigGame.stateGame != ConfigGame.STATE_PLAYING) return;

        float dx = GameScreen.Instance._kungfuPlayer.transform.position.x - transform.position.x;
        if (Mathf.Abs(dx) > RANGE_ATTACK || (dx > 0) != (transform.localScale.x > 0))
        {
            playerController.setParameterRunning();
            if (playerController.CheckSkillInUse(SkillType.RUN))
            {
                if (dx > 0) playerController.setRunRight(); else playerController.setRunLeft();
            }
            if (Mathf.Abs(dx) > RANGE_ATTACK) return;
        }
        playerController.setResetRunning();

        List<int> moves = new List<int> { -1, -1 };
        for (int i = 0; i < skills.Length; i++)
        {
            if (Time.time >= timeReady[i] && playerController.CheckSkillInUse(skills[i])) moves.Add(i);
        }
        MMInfoPlayer enemyInfo = GameScreen.Instance.mmEnemyInfoPlayer;
        if (enemyInfo.pvp_MAX_POINT > 0 && enemyInfo.pvp_CurrRPoint >= enemyInfo.pvp_MAX_POINT && playerController.CheckSkillInUse(SkillType.SKILL_R))
        {
            enemyInfo.pvp_CurrRPoint -= enemyInfo.pvp_MAX_POINT;
            enemyInfo.PVP_Update_Point_R();
            playerController.setAttack_R();
            return;
        }

        int move = moves[Random.Range(0, moves.Count)];
        if (move == -1)
        {
            playerController.setAttack_A();
            return;
        }
        timeReady[move] = Time.time + coolDowns[move];
        if (move == 0) playerController.setAttack_Q();
        else if (move == 1) playerController.setAttack_W();
        else if (move == 2) playerController.setAttack_E();
        else playerController.setAttack_F();
    }
}
