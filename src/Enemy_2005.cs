/*
 * Drives an enemy that holds an x distance of about 2.2 from the player, attacks when that
 * distance lies between 1.95 and 3, and dashes to the player's far side when flashing. Update runs
 * AI each frame. AI chooses between Attack and MoveTo, and both pass their motion through Move,
 * which sets velocity and Run or Idle triggers. Flash, EndAttack, EndHit1, SetDistance, LockPosX
 * and UnLockPosX change the flashing, locking and Animator parameters that AI and Move read.
 * TakeDamge applies hits, spawns the damage numbers and effects, and on death spawns the explosion
 * and grants rewards.
 */
using System;
using UnityEngine;

public class Enemy_2005 : MonoBehaviour, ICanTakeDamage
{
    public SubHPEffect subHPEffectPrefab;

    private _2dxFX_Color obj_role;

    public Animator anim;

    public Rigidbody2D rigidbody2D;

    private GameObject target;

    public Transform hpUI;

    /// <summary>
    /// While set, Move leaves velocity alone, and Update zeroes horizontal velocity every frame.
    /// </summary>
    private bool lockPosX;
    private bool flashing;
    /// <summary>
    /// X position the enemy dashes to while flashing, set by Flash.
    /// </summary>
    private float flashPoint;

    public float walkSpeed = 2.5f;
    /// <summary>
    /// Dead zone: MoveTo does nothing when the enemy is within 0.25 of its goal.
    /// </summary>
    private float MoveThreshold = 0.25f;
    /// <summary>
    /// The standoff distance lies inside the attack band of 1.95 to 3, so reaching it usually
    /// triggers Attack.
    /// </summary>
    private float distance = 2.2f;
    private float minAttackRange = 1.95f;
    private float maxAttackRange = 3f;

    private MMHPPlayer mmHpPlayer;
    private MMInfoCharacter mmInfoCharacter;

    public void Awake()
    {
        obj_role = GetComponentInChildren<_2dxFX_Color>();
        obj_role.enabled = true;
        obj_role.enabled = false;
        mmHpPlayer = GetComponent<MMHPPlayer>();
        mmInfoCharacter = GetComponent<MMInfoCharacter>();
    }

    private void Start()
    {
        // The target is the player object held by GameScreen.
        target = GameScreen.Instance._kungfuPlayer.gameObject;

        Debug.Log("mmInfoCharacter.GetIsBoss():" + mmInfoCharacter.GetIsBoss());

        if (mmInfoCharacter.GetIsBoss())
        {
            GameScreen.Instance.SetInitBoss(mmInfoCharacter, mmHpPlayer);
        }
    }

    private void Update()
    {
        AI();

        if (lockPosX)
        {
            // This also cancels horizontal velocity from other sources, such as physics, while
            // locked.
            rigidbody2D.velocity = new Vector2(0, rigidbody2D.velocity.y);
        }
    }

    public void TakeDamge(ItemDamage _attackDamge, Vector2 _force, SkillType _skillType, MMInfoCharacter _attackObject)
    {
        // hitCount counts consecutive hits for the Animator; EndHit1 resets it to zero.
        anim.SetInteger("hitCount", anim.GetInteger("hitCount") + 1);
        anim.SetTrigger("beAttack");

        InfoDamage _infoDamage = ConfigGame.GetDamageAttack_Character(_skillType, _attackDamge,
            GetComponent<MMDamage>().damage, _attackObject, gameObject);

        Vector3 _posSpawn = Vector3.zero;
        Vector2 _boxColliderSize = Vector2.zero;
        if (gameObject.GetComponent<CapsuleCollider2D>())
        {
            _boxColliderSize = gameObject.GetComponent<CapsuleCollider2D>().size;
        }
        else if (gameObject.GetComponent<BoxCollider2D>())
        {
            _boxColliderSize = gameObject.GetComponent<BoxCollider2D>().size;
        }

        // A collider size of (2,4) spawns the number within ±0.5 on x and from 0 to 4 above the
        // position on y.
        _posSpawn.x = gameObject.transform.localPosition.x + UnityEngine.Random.Range(-_boxColliderSize.x / 4, _boxColliderSize.x / 4);
        _posSpawn.y = gameObject.transform.localPosition.y + _boxColliderSize.y / 2 + UnityEngine.Random.Range(-_boxColliderSize.y / 2, _boxColliderSize.y / 2);

        if (_infoDamage.isBaoKich)
        {
            SubHPEffect _subHpEffect =
                (SubHPEffect) Instantiate(Resources.Load("Effect/SubHPEffect_BaoKich", typeof(SubHPEffect)), Vector3.zero,
                    Quaternion.identity);
            _subHpEffect.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
            _subHpEffect.gameObject.transform.localPosition = _posSpawn;
            _subHpEffect.InitSubHP(_infoDamage.damage);
        }
        else
        {
            SubHPEffect _subHpEffect =
                (SubHPEffect) Instantiate(Resources.Load("Effect/SubHPEffect", typeof(SubHPEffect)), Vector3.zero,
                    Quaternion.identity);
            _subHpEffect.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
            _subHpEffect.gameObject.transform.localPosition = _posSpawn;
            _subHpEffect.InitSubHP(_infoDamage.damage);
        }

        if (GameScreen.Instance.isShowEffect_Effup_Enemy)
        {
            Effup_Effup _effup =
                (Effup_Effup) Instantiate(Resources.Load("Effup_effup", typeof(Effup_Effup)), Vector3.zero,
                    Quaternion.identity);
            _effup.InitEffup();
            _effup.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
            _effup.gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x,
                gameObject.transform.localPosition.y, 0);
        }

        mmHpPlayer.SubHP(_infoDamage.damage);
        int _addPoint = mmInfoCharacter.infoCharacter.addPoint_attack;
        // isDie stops the death sequence from running twice.
        if (mmHpPlayer.GetHP() <= 0 && mmHpPlayer.isDie == false)
        {
            mmHpPlayer.isDie = true;

            _addPoint = mmInfoCharacter.infoCharacter.addPoint_die;

            // Destroy only takes effect at the end of the frame, so the transform reads below
            // still work.
            Destroy(gameObject);
            GameObject _CharacterExplosion = Config.GetEnemy_AssetBundle("Enemy_2005_Explosion");
            MMPlayerExplosion _mmPlayerExplosion = _CharacterExplosion.GetComponent<MMPlayerExplosion>();
            MMPlayerExplosion _explosion = Instantiate(_mmPlayerExplosion, gameObject.transform.position, Quaternion.identity);
            _explosion.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
            _explosion.gameObject.transform.localPosition = new Vector3(gameObject.transform.position.x,
                gameObject.transform.position.y, 0);
            _explosion.SetInit();
            Effect_Die _effectDie =
                (Effect_Die) Instantiate(Resources.Load("Effect/Effect_Die", typeof(Effect_Die)), Vector3.zero,
                    Quaternion.identity);
            _effectDie.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
            _effectDie.gameObject.transform.localPosition = new Vector3(gameObject.transform.position.x,
                gameObject.transform.position.y, -5);
            

            GameScreen.Instance.SetEnemyDie();
            Debug.Log("Boss 2005 DIE");
            GameScreen.Instance.SetEnemyDie_2();
            GameScreen.Instance.AddExp(mmInfoCharacter.infoCharacter.addExp_die);
            GameScreen.Instance.AddRewardEnemyDie(mmInfoCharacter);
        }

        // Points are granted on every hit: the attack value, or the die value on a kill.
        ButtonController.Instance.AddPoint_R(_addPoint);
    }

    private void AI()
    {
        // A return value of -1 (no target) falls outside the attack band, so MoveTo runs, and
        // with no target it idles.
        float distToTarget = DistanceToTargetX();

        // An x distance of 2.5 attacks, while 1.5 or 3.2 moves. No attack starts while flashing.
        if (distToTarget > minAttackRange && distToTarget < maxAttackRange && !flashing)
        {
            Attack();
        }
        else
        {
            MoveTo(distance, walkSpeed);
        }
    }

    public float DistanceToTargetX()
    {
        if (target != null)
        {
            return Mathf.Abs(transform.position.x - target.transform.position.x);
        }

        return -1;
    }

    /// <summary>
    /// A flashing dash moves at ten times speed with an unnormalized direction. A gap of 3 at
    /// walkSpeed 2.5 gives a velocity of 75, which shrinks as the gap closes.
    /// </summary>
    public void MoveTo(float distance, float speed)
    {
        if (flashing)
        {
            if (Mathf.Abs(transform.position.x - flashPoint) > MoveThreshold)
            {
                Move(-Vector3.right * (transform.position.x - flashPoint), speed * 10);
            }
        }
        else if (target == null)
        {
            Move(Vector3.zero, 0);
        }
        else if (Mathf.Abs(DistanceToTargetX() - distance) > MoveThreshold)
        {
            Move(Vector3.right * (int)Dir2DistPoint(distance), speed);
        }
    }

    /// <summary>
    /// The Run or Idle trigger is set even while the position is locked, so the animation still
    /// follows the requested speed.
    /// </summary>
    public void Move(Vector3 direction, float speed)
    {
        if (!lockPosX)
        {
            rigidbody2D.velocity = direction * speed;
        }


        if (speed > 0)
        {
            Run();
        }
        else
        {
            Idle();
        }
    }

    /// <summary>
    /// Attack is its only caller here, so facing updates only when an attack starts.
    /// </summary>
    public void LookAtTarget()
    {
        if (target != null)
        {
            if (transform.position.x >= target.transform.position.x)
            {
                transform.localScale = new Vector3(-1, 1, 1);
                hpUI.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                transform.localScale = new Vector3(1, 1, 1);
                hpUI.localScale = new Vector3(1, 1, 1);
            }
        }
    }

    /// <summary>
    /// Chooses a direction toward the standoff point on the enemy's own side of the target. With
    /// the target at 10 and distance 2.2, an enemy at 5 goes Right and one at 9 goes Left. An enemy
    /// at 15 goes Left and one at 11 goes Right.
    /// </summary>
    private DIRECTION Dir2DistPoint(float distance)
    {
        if (transform.position.x < target.transform.position.x)
        {
            float posLeft = target.transform.position.x - distance;
            if (transform.position.x < posLeft)
            {
                return DIRECTION.Right;
            }
            else
            {
                return DIRECTION.Left;
            }
        }
        else
        {
            float posRight = target.transform.position.x + distance;
            if (transform.position.x > posRight)
            {
                return DIRECTION.Left;
            }
            else
            {
                return DIRECTION.Right;
            }
        }
    }

    /// <summary>
    /// Returns a point past the target on the far side. An enemy left of a target at x 10 gets 10.5
    /// when distance is 0.5.
    /// </summary>
    private float GetFlashPoint(float distance)
    {
        if (transform.position.x < target.transform.position.x)
        {
            return target.transform.position.x + distance;
        }
        else
        {
            return target.transform.position.x - distance;
        }
    }

    /// <summary>
    /// The isInitialized check keeps trigger calls off an Animator that is not ready.
    /// </summary>
    public void Idle()
    {
        if (anim.isInitialized)
        {
            anim.SetTrigger("Idle");
        }
    }

    public void Run()
    {
        if (anim.isInitialized)
        {
            anim.SetTrigger("Run");
        }
    }

    /// <summary>
    /// Stops motion, then sets the distance parameter from the current x gap before raising
    /// IsAttack.
    /// </summary>
    private void Attack()
    {
        Move(Vector3.zero, 0);
        LookAtTarget();
        anim.SetFloat("distance", DistanceToTargetX());
        anim.SetBool("IsAttack", true);
    }

    /// <summary>
    /// flashing blocks new attacks in AI and turns MoveTo into the fast dash.
    /// </summary>
    private void Flash()
    {
        flashPoint = GetFlashPoint(.5f);
        flashing = true;
    }

    private void EndHit1()
    {
        anim.SetInteger("hitCount", 0);
    }

    /// <summary>
    /// Ends a dash and an attack together, and refreshes the distance parameter for the next
    /// transition.
    /// </summary>
    private void EndAttack()
    {
        flashing = false;
        anim.SetBool("IsAttack", false);
        anim.SetFloat("distance", DistanceToTargetX());
    }

    private void SetDistance()
    {
        anim.SetFloat("distance", DistanceToTargetX());
    }

    private void LockPosX()
    {
        lockPosX = true;
    }

    private void UnLockPosX()
    {
        lockPosX = false;
    }

    /// <summary>
    /// Raises the Flash trigger on every physics step while overlapping either screen block or an
    /// Obstruct-tagged collider.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject == GameScreen.Instance.blockLeft || other.gameObject == GameScreen.Instance.blockRight || other.CompareTag("Obstruct"))
        {
            anim.SetTrigger("Flash");
        }
    }
}
