/*
 * Drives a character as a computer-controlled fighter by pressing the same ButtonController inputs
 * a human would. Update checks the playing state and isAIPlayer, then starts AI_Player_Attack
 * while the character stands or runs. That method schedules AI_Player_Attack_Delay, which picks a
 * weighted random skill; AI_Player_Attack_2 then presses it, and re-schedules itself for Q and E
 * while they stay active. The flags isDelaySkill and isUsingSkill are shared across these Invoke
 * callbacks and keep AI_Player_Attack from queuing a new cycle while one is pending. The Check
 * methods count enemies under GameScreen.Instance.enemysTranform by horizontal distance and side,
 * deciding both which skills qualify and which way to face.
 */
using System.Collections.Generic;
using static MMPlayer_Animation;
using UnityEngine;

public class AI_Player_1002 : MonoBehaviour, IAI_PlayerController
{
	/// <summary>
	/// Checked in Update and again in each AI_Attack method, so a press scheduled earlier does
	/// nothing if this flag has been cleared directly rather than through SetAI_PLayerController.
	/// </summary>
	public bool isAIPlayer;

	private IPlayerController playerController;

	private KungfuPlayer kungfuPlayer;

	/// <summary>
	/// Set only by the Q and E branches while their skill is active; while true, AI_Player_Attack
	/// starts nothing new.
	/// </summary>
	private bool isUsingSkill;

	private SkillType skillUsing;

	/// <summary>
	/// True from scheduling a delayed call until AI_Player_Attack_2 runs; without it
	/// AI_Player_Attack would queue another Invoke every frame.
	/// </summary>
	private bool isDelaySkill;

	private bool isPlayer_FaceRight = true;

	/// <summary>
	/// Horizontal reach in world units along x for counting enemies per skill; R and Q share the
	/// shortest range, E the longest.
	/// </summary>
	private float rangeAttack_R = 2f;

	private float rangeAttack_W = 3f;

	private float rangeAttack_E = 5f;

	private float rangeAttack_Q = 2f;

	private void Awake()
	{
		// Looked up by interface type; used only by SetAI_PLayerController to put the character
		// into waiting.
		playerController = (IPlayerController)base.gameObject.GetComponent(typeof(IPlayerController));
		kungfuPlayer = GetComponent<KungfuPlayer>();
	}

	private void Start()
	{
	}

	private void Update()
	{
		// Facing comes from the sign of the scale's x, positive meaning right; it is refreshed
		// before the state check, so it stays current even while the AI is off.
		if (kungfuPlayer.gameObject.transform.localScale.x > 0f)
		{
			isPlayer_FaceRight = true;
		}
		else
		{
			isPlayer_FaceRight = false;
		}
		if (ConfigGame.stateGame != ConfigGame.STATE_PLAYING || !isAIPlayer)
		{
			return;
		}
		// A failed animation clears isUsingSkill, so AI_Player_Attack is no longer blocked by it.
		if (kungfuPlayer.animtorState == Player_Animator.ANIMATOR_FAIL)
		{
			ResetIsUsingSkill();
		}
		// Online play skips the enemy-count check; offline with no enemies left, a standing
		// character just presses run right.
		if (GameScreen.Instance.enemysTranform.childCount > 0 || Config.online)
		{
			// Attacks start only from standing or running, so an animation already in progress is
			// not interrupted.
			if (kungfuPlayer.animtorState == Player_Animator.ANIMATOR_STAND || kungfuPlayer.animtorState == Player_Animator.ANIMATOR_RUN)
			{
				AI_Player_Attack();
			}
		}
		else if (kungfuPlayer.animtorState == Player_Animator.ANIMATOR_STAND)
		{
			ButtonController.Instance.TouchFirstRunRight();
		}
	}

	public void AI_Player_Attack()
	{
		if (!isDelaySkill && !isUsingSkill)
		{
			isDelaySkill = true;
			// Drawn from -0.5 to 1 and then clamped: about a third of draws (the 0.5 below zero
			// out of 1.5) fire at once, the rest wait up to one second.
			float timeDelay = UnityEngine.Random.Range(-0.5f, 1f);
			if (timeDelay < 0f)
			{
				timeDelay = 0f;
			}
			Invoke("AI_Player_Attack_Delay", timeDelay);
			// Runs toward the side with more enemies while the delayed pick is pending.
			AI_Player_Run();
		}
	}

	public void AI_Player_Attack_Delay()
	{
		// Duplicates act as weights for the uniform pick below: R counts five, Q, W and E two
		// each, A and F one each. With only R and W qualifying, the list holds 5+2+1+1 = 9
		// entries, so R is chosen 5 times in 9; with none qualifying, A and F split evenly.
		List<SkillType> list = new List<SkillType>();
		if (ButtonController.Instance.checkSkillActive(SkillType.SKILL_R) && CheckUseSkill_R_Avaiable())
		{
			list.Add(SkillType.SKILL_R);
			list.Add(SkillType.SKILL_R);
			list.Add(SkillType.SKILL_R);
			list.Add(SkillType.SKILL_R);
			list.Add(SkillType.SKILL_R);
		}
		if (ButtonController.Instance.checkSkillActive(SkillType.SKILL_Q) && CheckUseSkill_Q_Avaiable())
		{
			list.Add(SkillType.SKILL_Q);
			list.Add(SkillType.SKILL_Q);
		}
		if (ButtonController.Instance.checkSkillActive(SkillType.SKILL_W) && CheckUseSkill_W_Avaiable())
		{
			list.Add(SkillType.SKILL_W);
			list.Add(SkillType.SKILL_W);
		}
		if (ButtonController.Instance.checkSkillActive(SkillType.SKILL_E) && CheckUseSkill_E_Avaiable())
		{
			list.Add(SkillType.SKILL_E);
			list.Add(SkillType.SKILL_E);
		}
		list.Add(SkillType.SKILL_A);
		list.Add(SkillType.SKILL_F);
		// The integer Range excludes its upper bound, and the list is never empty because A and F
		// are always added.
		int index = UnityEngine.Random.Range(0, list.Count);
		skillUsing = list[index];
		AI_Player_Attack_2();
	}

	public void AI_Player_Run()
	{
		if (CheckRunDirectionPlayer())
		{
			ButtonController.Instance.TouchFirstRunRight();
		}
		else
		{
			ButtonController.Instance.TouchFirstRunLeft();
		}
	}

	public void ResetIsUsingSkill()
	{
		isUsingSkill = false;
	}

	public void AI_Player_Attack_2()
	{
		// Cleared first because the delayed call it guarded has now arrived.
		isDelaySkill = false;
		if (skillUsing == SkillType.SKILL_R)
		{
			// Skills other than Q and E are pressed once and end the cycle.
			isUsingSkill = false;
			AI_Attack_R();
		}
		else if (skillUsing == SkillType.SKILL_Q)
		{
			// Activity is checked again here because time has passed since selection; while Q
			// stays active the press repeats below.
			if (ButtonController.Instance.checkSkillActive(SkillType.SKILL_Q))
			{
				isUsingSkill = true;
			}
			else
			{
				isUsingSkill = false;
			}
			AI_Attack_Q();
		}
		else if (skillUsing == SkillType.SKILL_W)
		{
			isUsingSkill = false;
			AI_Attack_W();
		}
		else if (skillUsing == SkillType.SKILL_E)
		{
			if (ButtonController.Instance.checkSkillActive(SkillType.SKILL_E))
			{
				isUsingSkill = true;
			}
			else
			{
				isUsingSkill = false;
			}
			AI_Attack_E();
		}
		else if (skillUsing == SkillType.SKILL_F)
		{
			isUsingSkill = false;
			AI_Attack_F();
		}
		else if (skillUsing == SkillType.SKILL_A)
		{
			isUsingSkill = false;
			AI_Attack_A();
		}
		// Re-schedules this method after 0 to 0.8 seconds (about 3 draws in 11 fall below zero and
		// fire at once) and keeps isDelaySkill set, so AI_Player_Attack stays blocked until the
		// loop ends.
		if (isUsingSkill)
		{
			isDelaySkill = true;
			float timeDelay = UnityEngine.Random.Range(-0.3f, 0.8f);
			if (timeDelay < 0f)
			{
				timeDelay = 0f;
			}
			Invoke("AI_Player_Attack_2", timeDelay);
			AI_Player_Run();
		}
	}

	/// <summary>
	/// Turns before pressing: a run press toward the other side is sent only when the current
	/// facing disagrees with CheckDirectionPlayer. The other AI_Attack methods follow the same
	/// pattern with their own direction check.
	/// </summary>
	public void AI_Attack_A()
	{
		if (!isAIPlayer)
		{
			return;
		}
		if (CheckDirectionPlayer())
		{
			if (!isPlayer_FaceRight)
			{
				ButtonController.Instance.TouchFirstRunRight();
			}
		}
		else if (isPlayer_FaceRight)
		{
			ButtonController.Instance.TouchFirstRunLeft();
		}
		if (GameScreen.Instance.enemysTranform.childCount > 0 || Config.online)
		{
			ButtonController.Instance.Touch_A();
		}
	}

	/// <summary>
	/// Faces the side with more enemies counted by CheckDirectionPlayer_Skill_R, then presses the R
	/// button.
	/// </summary>
	public void AI_Attack_R()
	{
		if (isAIPlayer)
		{
			if (CheckDirectionPlayer_Skill_R())
			{
				if (!isPlayer_FaceRight)
				{
					ButtonController.Instance.TouchFirstRunRight();
				}
			}
			else if (isPlayer_FaceRight)
			{
				ButtonController.Instance.TouchFirstRunLeft();
			}
			if (GameScreen.Instance.enemysTranform.childCount > 0 || Config.online)
			{
				Debug.LogError("AI_Attack_R");
				ButtonController.Instance.buttonSkill_R.TouchSkill();
			}
		}
	}

	/// <summary>
	/// Faces by CheckDirectionPlayer_Skill_Q, which counts enemies within rangeAttack_Q regardless
	/// of health.
	/// </summary>
	public void AI_Attack_Q()
	{
		if (!isAIPlayer)
		{
			return;
		}
		if (CheckDirectionPlayer_Skill_Q())
		{
			if (!isPlayer_FaceRight)
			{
				ButtonController.Instance.TouchFirstRunRight();
			}
		}
		else if (isPlayer_FaceRight)
		{
			ButtonController.Instance.TouchFirstRunLeft();
		}
		if (GameScreen.Instance.enemysTranform.childCount > 0 || Config.online)
		{
			ButtonController.Instance.buttonSkill_Q.TouchSkill();
		}
	}

	/// <summary>
	/// Faces by enemies within rangeAttack_W, then presses W.
	/// </summary>
	public void AI_Attack_W()
	{
		if (!isAIPlayer)
		{
			return;
		}
		if (CheckDirectionPlayer_Skill_W())
		{
			if (!isPlayer_FaceRight)
			{
				ButtonController.Instance.TouchFirstRunRight();
			}
		}
		else if (isPlayer_FaceRight)
		{
			ButtonController.Instance.TouchFirstRunLeft();
		}
		if (GameScreen.Instance.enemysTranform.childCount > 0 || Config.online)
		{
			ButtonController.Instance.buttonSkill_W.TouchSkill();
		}
	}

	/// <summary>
	/// Faces by enemies within rangeAttack_E, then presses E.
	/// </summary>
	public void AI_Attack_E()
	{
		if (!isAIPlayer)
		{
			return;
		}
		if (CheckDirectionPlayer_Skill_E())
		{
			if (!isPlayer_FaceRight)
			{
				ButtonController.Instance.TouchFirstRunRight();
			}
		}
		else if (isPlayer_FaceRight)
		{
			ButtonController.Instance.TouchFirstRunLeft();
		}
		if (GameScreen.Instance.enemysTranform.childCount > 0 || Config.online)
		{
			ButtonController.Instance.buttonSkill_E.TouchSkill();
		}
	}

	/// <summary>
	/// Uses the nearest-enemy direction, like AI_Attack_A.
	/// </summary>
	public void AI_Attack_F()
	{
		if (!isAIPlayer)
		{
			return;
		}
		if (CheckDirectionPlayer())
		{
			if (!isPlayer_FaceRight)
			{
				ButtonController.Instance.TouchFirstRunRight();
			}
		}
		else if (isPlayer_FaceRight)
		{
			ButtonController.Instance.TouchFirstRunLeft();
		}
		if (GameScreen.Instance.enemysTranform.childCount > 0 || Config.online)
		{
			ButtonController.Instance.buttonSkill_F.TouchSkill();
		}
	}

	/// <summary>
	/// True means right. The answer is right when there are no enemies, when none is within 100
	/// units, or when the nearest stands at the same x.
	/// </summary>
	public bool CheckDirectionPlayer()
	{
		if (GameScreen.Instance.enemysTranform.childCount > 0 || Config.online)
		{
			Transform enemyNearestPlayer = GetEnemyNearestPlayer();
			if (enemyNearestPlayer != null && enemyNearestPlayer.transform.position.x < base.gameObject.transform.position.x)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Horizontal only; vertical separation is ignored in every range check.
	/// </summary>
	public float DistanceToEnemy(Transform enemy)
	{
		return Mathf.Abs(base.gameObject.transform.position.x - enemy.transform.position.x);
	}

	public Transform GetEnemyNearestPlayer()
	{
		// Enemies 100 or more units away are never chosen, so null can come back even when enemies
		// exist; on equal distances the earlier child wins.
		float minDistance = 100f;
		Transform result = null;
		foreach (Transform enemy in GameScreen.Instance.enemysTranform)
		{
			if (DistanceToEnemy(enemy) < minDistance)
			{
				minDistance = DistanceToEnemy(enemy);
				result = enemy;
			}
		}
		return result;
	}

	public bool CheckRunDirectionPlayer()
	{
		int enemyLeft = 0;
		int enemyRight = 0;
		if (GameScreen.Instance.enemysTranform.childCount > 0 || Config.online)
		{
			foreach (Transform enemy in GameScreen.Instance.enemysTranform)
			{
				if (enemy.position.x < base.gameObject.transform.position.x)
				{
					enemyLeft++;
				}
				else
				{
					enemyRight++;
				}
			}
		}
		// Ties, including no enemies at all, and enemies at exactly the same x all count toward
		// running right.
		if (enemyRight < enemyLeft)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Counts enemies within rangeAttack_R whose health ratio is above 0.2, split by side, reading
	/// MMHPPlayer from every child. R qualifies with three or more on one side, or at least one
	/// there when that side holds half the enemy count (integer division): with 5 enemies the half
	/// is 2, so two on one side qualify; with a single enemy the half is 0 and one in range is
	/// enough.
	/// </summary>
	public bool CheckUseSkill_R_Avaiable()
	{
		int enemyLeft = 0;
		int enemyRight = 0;
		foreach (Transform enemy in GameScreen.Instance.enemysTranform)
		{
			MMHPPlayer hpPlayer = enemy.gameObject.GetComponent<MMHPPlayer>();
			if (DistanceToEnemy(enemy) < rangeAttack_R && hpPlayer.curHP / hpPlayer.MAXHP > 0.2f)
			{
				if (enemy.position.x < base.gameObject.transform.position.x)
				{
					enemyLeft++;
				}
				else
				{
					enemyRight++;
				}
				Debug.Log(enemy.transform);
			}
		}
		int enemyLargerSide = enemyRight;
		if (enemyRight < enemyLeft)
		{
			enemyLargerSide = enemyLeft;
		}
		if (enemyLargerSide >= 3 || (enemyLargerSide >= GameScreen.Instance.enemysTranform.childCount / 2 && enemyLargerSide >= 1))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same filter as CheckUseSkill_R_Avaiable; true means right, and ties go right.
	/// </summary>
	public bool CheckDirectionPlayer_Skill_R()
	{
		int enemyLeft = 0;
		int enemyRight = 0;
		foreach (Transform enemy in GameScreen.Instance.enemysTranform)
		{
			MMHPPlayer hpPlayer = enemy.gameObject.GetComponent<MMHPPlayer>();
			if (DistanceToEnemy(enemy) < rangeAttack_R && hpPlayer.curHP / hpPlayer.MAXHP > 0.2f)
			{
				if (enemy.position.x < base.gameObject.transform.position.x)
				{
					enemyLeft++;
				}
				else
				{
					enemyRight++;
				}
			}
		}
		if (enemyRight < enemyLeft)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// True when any enemy within rangeAttack_W has a health ratio above 0.2; the side comparison
	/// cannot change the outcome.
	/// </summary>
	public bool CheckUseSkill_W_Avaiable()
	{
		int enemyLeft = 0;
		int enemyRight = 0;
		foreach (Transform enemy in GameScreen.Instance.enemysTranform)
		{
			MMHPPlayer hpPlayer = enemy.gameObject.GetComponent<MMHPPlayer>();
			if (DistanceToEnemy(enemy) < rangeAttack_W && hpPlayer.curHP / hpPlayer.MAXHP > 0.2f)
			{
				if (enemy.position.x < base.gameObject.transform.position.x)
				{
					enemyLeft++;
				}
				else
				{
					enemyRight++;
				}
			}
		}
		int enemyLargerSide = enemyRight;
		if (enemyRight < enemyLeft)
		{
			enemyLargerSide = enemyLeft;
		}
		if (enemyLargerSide >= 1)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Unlike the availability check, counts every enemy in range regardless of health, so facing
	/// may follow enemies that did not make W qualify.
	/// </summary>
	public bool CheckDirectionPlayer_Skill_W()
	{
		int enemyLeft = 0;
		int enemyRight = 0;
		foreach (Transform enemy in GameScreen.Instance.enemysTranform)
		{
			if (DistanceToEnemy(enemy) < rangeAttack_W)
			{
				if (enemy.position.x < base.gameObject.transform.position.x)
				{
					enemyLeft++;
				}
				else
				{
					enemyRight++;
				}
			}
		}
		if (enemyRight < enemyLeft)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Same rule as the W check, with rangeAttack_E.
	/// </summary>
	public bool CheckUseSkill_E_Avaiable()
	{
		int enemyLeft = 0;
		int enemyRight = 0;
		foreach (Transform enemy in GameScreen.Instance.enemysTranform)
		{
			MMHPPlayer hpPlayer = enemy.gameObject.GetComponent<MMHPPlayer>();
			if (DistanceToEnemy(enemy) < rangeAttack_E && hpPlayer.curHP / hpPlayer.MAXHP > 0.2f)
			{
				if (enemy.position.x < base.gameObject.transform.position.x)
				{
					enemyLeft++;
				}
				else
				{
					enemyRight++;
				}
			}
		}
		int enemyLargerSide = enemyRight;
		if (enemyRight < enemyLeft)
		{
			enemyLargerSide = enemyLeft;
		}
		if (enemyLargerSide >= 1)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Counts all enemies within rangeAttack_E regardless of health; ties go right.
	/// </summary>
	public bool CheckDirectionPlayer_Skill_E()
	{
		int enemyLeft = 0;
		int enemyRight = 0;
		foreach (Transform enemy in GameScreen.Instance.enemysTranform)
		{
			if (DistanceToEnemy(enemy) < rangeAttack_E)
			{
				if (enemy.position.x < base.gameObject.transform.position.x)
				{
					enemyLeft++;
				}
				else
				{
					enemyRight++;
				}
			}
		}
		if (enemyRight < enemyLeft)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Same rule as the W check, with rangeAttack_Q.
	/// </summary>
	public bool CheckUseSkill_Q_Avaiable()
	{
		int enemyLeft = 0;
		int enemyRight = 0;
		foreach (Transform enemy in GameScreen.Instance.enemysTranform)
		{
			MMHPPlayer hpPlayer = enemy.gameObject.GetComponent<MMHPPlayer>();
			if (DistanceToEnemy(enemy) < rangeAttack_Q && hpPlayer.curHP / hpPlayer.MAXHP > 0.2f)
			{
				if (enemy.position.x < base.gameObject.transform.position.x)
				{
					enemyLeft++;
				}
				else
				{
					enemyRight++;
				}
			}
		}
		int enemyLargerSide = enemyRight;
		if (enemyRight < enemyLeft)
		{
			enemyLargerSide = enemyLeft;
		}
		if (enemyLargerSide >= 1)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Counts all enemies within rangeAttack_Q regardless of health; ties go right.
	/// </summary>
	public bool CheckDirectionPlayer_Skill_Q()
	{
		int enemyLeft = 0;
		int enemyRight = 0;
		foreach (Transform enemy in GameScreen.Instance.enemysTranform)
		{
			if (DistanceToEnemy(enemy) < rangeAttack_Q)
			{
				if (enemy.position.x < base.gameObject.transform.position.x)
				{
					enemyLeft++;
				}
				else
				{
					enemyRight++;
				}
			}
		}
		if (enemyRight < enemyLeft)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Switching the AI off cancels its pending presses and puts the controller into waiting.
	/// </summary>
	public void SetAI_PLayerController(bool _isAI)
	{
		isAIPlayer = _isAI;
		if (!isAIPlayer)
		{
			// The flags are cleared because the cancelled calls were the ones that would reset
			// isDelaySkill; without this, AI_Player_Attack would stay blocked after the AI is
			// turned back on.
			CancelInvoke();
			isDelaySkill = false;
			isUsingSkill = false;
			playerController.setWaitting();
		}
	}
}
