/*
 * Controls a melee enemy that chases the player, attacks at close range and backs off after each
 * attack. One integer state is mirrored into the Animator's "state" parameter. Update reads it to
 * chase, retreat or slide toward the player, and AI chooses between running and attacking.
 * TakeDamge applies incoming hits: it spawns the damage numbers, applies knockback, picks a hit or
 * fall reaction, or runs the whole death sequence. LateUpdate turns changes in moveBodyObject into
 * root movement and counter-shifts the body objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class Enemy2006 : MonoBehaviour, ICanTakeDamage
{
    public Animator thisAnimator;
    public SubHPEffect subHPEffectPrefab;
    /// <summary>
    /// Found by tag in Start. Every distance and facing check reads this object.
    /// </summary>
    private GameObject Player;
    /// <summary>
    /// Written by Run (1), Attack (3 or 4), Hit (5 to 8), Fall (9), WakeUp (10) and the retreat
    /// timer (11). AI treats 0 and 1 alike.
    /// </summary>
    private int state = 0;

    public bool isRun = false;

    private MMHPPlayer mmHpPlayer;
    private MMInfoCharacter mmInfoCharacter;
    private _2dxFX_Color obj_role;

    public bool isBoss = false;

    /// <summary>
    /// Seconds spent retreating since the last attack decision; one full second ends the retreat.
    /// </summary>
    private float countTimeRun;

    /// <summary>
    /// Set once an attack is chosen. While it is set, state 1 makes Update retreat instead of
    /// chase, and AI answers Run.
    /// </summary>
    private bool isAtk = false;
    
    public float moveSpeed = 0.5f;
    public float maxAttackRange = 1.5f;

    [Header("Moving Body")] public List<GameObject> listBodyObject = new List<GameObject>();

    /// <summary>
    /// The moveBodyObject value from the previous LateUpdate, used to get the per-frame change.
    /// </summary>
    [HideInInspector] protected Vector3 prevMoveBoyObject = Vector3.zero;

    public Vector3 moveBodyObject = Vector3.zero;
    public Vector3 velocity = Vector3.zero;
    public Vector3 velocityAddForce = new Vector3(0.0f, 0.0f, 0.0f);
	
	
    public void Awake()
    {
        obj_role = GetComponentInChildren<_2dxFX_Color>();
        obj_role.enabled = true;
        // Toggling on then off leaves the color effect disabled at start.
        obj_role.enabled = false;
    }

    /// <summary>
    /// Working copy of the scale. Only the sign of x is flipped, so the size from the prefab is
    /// kept.
    /// </summary>
    private Vector3 currentScale = Vector3.zero;

    void Start()
    {
        mmHpPlayer = GetComponent<MMHPPlayer>();
        mmInfoCharacter = GetComponent<MMInfoCharacter>();
        Player = GameObject.FindGameObjectWithTag("Player");

        currentScale = transform.localScale;

        // A boss registers itself and its HP with the game screen.
        if (mmInfoCharacter.GetIsBoss())
        {
            GameScreen.Instance.SetInitBoss(mmInfoCharacter, mmHpPlayer);
        }

        // The first decision runs with state 0, which takes the same branch as state 1.
        AI();
    }

    void Update()
    {
        if (state == 1)
        {
            if (isAtk)
            {
                // Cancels a pending WakeUp so the retreat is not cut short by a state change.
                CancelInvoke();

                runFarFromPlayer();
                countTimeRun += Time.deltaTime;

                // After one second of backing away, isAtk and the timer are reset so the next
                // state-1 phase chases again.
                if (countTimeRun >= 1)
                {
                    isAtk = false;
                    countTimeRun = 0;
                    setState(11);
                }
            }
            else
            {
                _runToPlayer();
            }
        }
        else
        {
            // In state 4 the enemy slides toward the player until it is within maxAttackRange. Its
            // facing is not changed here.
            if (state == 4)
            {
                if (getDistanceToPlayer() > maxAttackRange)
                {
                    // Enemy at x 5 and player at x 3 gives dir -1, which is a velocity of (-0.5,
                    // 0) at the default speed.
                    int dir = transform.position.x >= Player.transform.position.x ? -1 : 1;
                    gameObject.GetComponent<Rigidbody2D>().velocity = dir * moveSpeed * new Vector2(1, 0);
                }
            }
        }
    }

    /// <summary>
    /// Keeps the Animator parameter and the field in step. Run and the branches in AI write both
    /// directly.
    /// </summary>
    public void setState(int _state)
    {
        thisAnimator.SetInteger("state", _state);
        state = _state;
    }

    /// <summary>
    /// Applies changes in moveBodyObject as movement. For example, going from (0,0) to (0.3,0.1)
    /// while facing right moves the root by (0.3,0.1). When localScale.x is negative, the x part is
    /// negated.
    /// </summary>
    private void LateUpdate()
    {
        Vector3 addVectoEx = Vector3.zero;

        if (gameObject.transform.localScale.x > 0)
        {
            addVectoEx = new Vector3(moveBodyObject.x - prevMoveBoyObject.x, moveBodyObject.y - prevMoveBoyObject.y, 0);
        }
        else
        {
            addVectoEx = new Vector3(-moveBodyObject.x + prevMoveBoyObject.x, moveBodyObject.y - prevMoveBoyObject.y, 0);
        }

        transform.position += addVectoEx;

        for (int i = 0; i < listBodyObject.Count; i++)
        {
            // Every body object is offset by the negated total offset, which counters the
            // displacement the root has picked up.
            listBodyObject[i].transform.localPosition = new Vector3(-moveBodyObject.x, -moveBodyObject.y,
                moveBodyObject.z);
        }

        // Storing the value means the next frame moves the root only by what changed since now.
        prevMoveBoyObject = moveBodyObject;
    }

    public void TakeDamge(ItemDamage _attackDamge, Vector2 _force, SkillType _skillType, MMInfoCharacter _attackObject)
    {
        Debug.Log(_force);
        // Hits are ignored while the Animator state is 4.
        if (thisAnimator.GetInteger("state") == 4)
        {
            return;
        }

        // The attacker's damage is resolved against this enemy's own MMDamage.damage.
        InfoDamage _infoDamage = ConfigGame.GetDamageAttack_Character(_skillType, _attackDamge,
            GetComponent<MMDamage>().damage, _attackObject, gameObject);

        Vector3 _posSpawn = Vector3.zero;
        Vector2 _boxColliderSize = Vector2.zero;
        // The capsule collider takes priority over the box. With neither, the size stays zero and
        // the number spawns exactly at the enemy.
        if (gameObject.GetComponent<CapsuleCollider2D>())
        {
            _boxColliderSize = gameObject.GetComponent<CapsuleCollider2D>().size;
        }
        else if (gameObject.GetComponent<BoxCollider2D>())
        {
            _boxColliderSize = gameObject.GetComponent<BoxCollider2D>().size;
        }

        // A collider size of (2,4) places the number within ±0.5 on x and between 0 and 4 above
        // the position on y.
        _posSpawn.x = gameObject.transform.localPosition.x + UnityEngine.Random.Range(-_boxColliderSize.x / 4, _boxColliderSize.x / 4);
        _posSpawn.y = gameObject.transform.localPosition.y + _boxColliderSize.y / 2 + UnityEngine.Random.Range(-_boxColliderSize.y / 2, _boxColliderSize.y / 2);

        // A BaoKich result uses the separate SubHPEffect_BaoKich prefab.
        if (_infoDamage.isBaoKich)
        {
            SubHPEffect _subHpEffect =
                (SubHPEffect) Instantiate(Resources.Load("Effect/SubHPEffect_BaoKich", typeof(SubHPEffect)),
                    Vector3.zero,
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
            // The knockback is mirrored so that it points away from the player.
            if (transform.position.x < Player.transform.position.x)
            {
                _force.x *= -1;    
            }
            

        mmHpPlayer.SubHP(_infoDamage.damage);
        int _addPoint = mmInfoCharacter.infoCharacter.addPoint_attack;
        // The isDie flag ensures the death rewards and effects run only once, even if further hits
        // land at zero HP.
        if (mmHpPlayer.GetHP() <= 0 && mmHpPlayer.isDie == false)
        {
            mmHpPlayer.isDie = true;

            // A kill awards addPoint_die in place of the per-hit points.
            _addPoint = mmInfoCharacter.infoCharacter.addPoint_die;

            GetComponent<Rigidbody2D>().AddForce(_force * 1300);

            string _explosionName = string.Empty;

            // This uses the inspector flag isBoss, not GetIsBoss, to choose the explosion asset.
            if (isBoss)
            {
                _explosionName = "Enemy_2006_B_Explosion";
            }
            else
            {
                _explosionName = "Enemy_2006_Explosion";
            }

            GameObject _CharacterExplosion = Config.GetEnemy_AssetBundle(_explosionName);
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

            // Reports the kill, grants experience and drops rewards before the object is removed.
            GameScreen.Instance.SetEnemyDie();
            GameScreen.Instance.SetEnemyDie_2();
            GameScreen.Instance.AddExp(mmInfoCharacter.infoCharacter.addExp_die);
            GameScreen.Instance.AddRewardEnemyDie(mmInfoCharacter);
            Destroy(gameObject);
        }
        else
        {
            // Cancels any pending WakeUp, so a hit during a fall restarts the reaction.
            CancelInvoke();
            // SKILL_1002_E_1 pulls the enemy toward the player. At an x distance of 2 the force is
            // 2·3720+4768 = 12208, signed toward the player.
            if (_skillType == SkillType.SKILL_1002_E_1)
            {
                float _distanceX = Mathf.Abs(GameScreen.Instance._kungfuPlayer.transform.position.x - transform.position.x);
                gameObject.GetComponent<Rigidbody2D>()
                    .AddForce(new Vector2(
                                  (_distanceX * 3720 +
                                  (_distanceX > 0 ? 4768 : -4768))
                                  * (GameScreen.Instance._kungfuPlayer.transform.position.x - transform.position.x > 0
                                      ? 1
                                      : -1), 0));
            }
            else
            {
                gameObject.GetComponent<Rigidbody2D>().AddForce(_force * 1300);
            }

            // Being hit cancels any pending retreat.
            isAtk = false;
            countTimeRun = 0;

            // An upward force knocks the enemy down via Fall. Otherwise Hit plays only when the
            // Animator state is outside 2 to 4, so attack states are not interrupted.
            if (_force.y <= 0)
            {
                if (thisAnimator.GetInteger("state") < 2 || thisAnimator.GetInteger("state") > 4)
                {
                    Hit();
                }
            }
            else
            {
                Fall();
            }
        }

        // Points are granted on every hit: the attack value, or the die value on a kill.
        ButtonController.Instance.AddPoint_R(_addPoint);
    }

    /// <summary>
    /// Zeros the stored previous offset and puts every body object back at local zero.
    /// moveBodyObject itself is left unchanged.
    /// </summary>
    public void _resetMovingBoy()
    {
        prevMoveBoyObject = Vector3.zero;

        for (int i = 0; i < listBodyObject.Count; i++)
        {
            listBodyObject[i].transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Faces the player and runs toward them. The speed is localScale.x times moveSpeed, so a scale
    /// of 2 doubles it. Once within maxAttackRange it hands control to AI.
    /// </summary>
    private void _runToPlayer()
    {
        thisAnimator.SetInteger("state", 1);

        if (getDistanceToPlayer() > maxAttackRange)
        {
            if (transform.position.x > Player.transform.position.x)
            {
                if (currentScale.x > 0)
                {
                    currentScale.x *= -1;
                }

                gameObject.transform.localScale = currentScale;
            }
            else
            {
                if (currentScale.x < 0)
                {
                    currentScale.x *= -1;
                }

                gameObject.transform.localScale = currentScale;
            }

            gameObject.GetComponent<Rigidbody2D>().velocity =
                gameObject.transform.localScale.x * moveSpeed * new Vector2(1, 0);
        }
        else
        {
            AI();
        }
    }

    /// <summary>
    /// Faces away from the player and runs at the same scale-dependent speed. Update calls it
    /// during the one-second retreat.
    /// </summary>
    private void runFarFromPlayer()
    {
        thisAnimator.SetInteger("state", 1);

        if (transform.position.x > Player.transform.position.x)
        {
            if (currentScale.x < 0)
            {
                currentScale.x *= -1;
            }

            gameObject.transform.localScale = currentScale;
        }
        else
        {
            if (currentScale.x > 0)
            {
                currentScale.x *= -1;
            }

            gameObject.transform.localScale = currentScale;
        }

        gameObject.GetComponent<Rigidbody2D>().velocity =
            gameObject.transform.localScale.x * moveSpeed * new Vector2(1, 0);
    }

    /// <summary>
    /// Makes a decision only within maxAttackRange. If the enemy has just attacked it runs, which
    /// Update turns into a retreat. Otherwise it faces the player and picks an action. With
    /// maxAttackRange 1.5, a distance of 0.75 or less attacks, and from 0.75 to 1.5 it is a random
    /// choice. When state is above 1 and the player is out of range, nothing changes.
    /// </summary>
    private void AI()
    {
        if (state <= 1)
        {
            if (getDistanceToPlayer() <= maxAttackRange)
            {
                Debug.Log("isAtk = " + isAtk);

                if (isAtk)
                {
                    Run();
                }
                else
                {
                    if (transform.position.x > Player.transform.position.x)
                    {
                        if (currentScale.x > 0)
                        {
                            currentScale.x *= -1;
                        }

                        gameObject.transform.localScale = currentScale;
                    }
                    else
                    {
                        if (currentScale.x < 0)
                        {
                            currentScale.x *= -1;
                        }

                        gameObject.transform.localScale = currentScale;
                    }

                    if (getDistanceToPlayer() <= maxAttackRange / 2)
                    {
                        Attack();
                    }
                    else
                    {
                        // Random.Range with int arguments excludes the upper bound, so values 0 to
                        // 3 (4 in 10) run and 4 to 9 (6 in 10) go to state 3.
                        int _random = Random.Range(0, 10);

                        if (_random < 4)
                        {
                            Run();
                        }
                        else
                        {
                            // Entering state 3 here also sets isAtk, so the next decision leads to
                            // a retreat.
                            thisAnimator.SetInteger("state", 3);
                            state = 3;
                            isAtk = true;
                        }
                    }
                }
            }
            else
            {
                // Out of range while in state 0 or 1, the enemy keeps running, and Update chases.
                Run();
            }
        }
        else
        {
            if (getDistanceToPlayer() <= maxAttackRange)
            {
                if (isAtk)
                {
                    Run();
                }
                else
                {
                    if (transform.position.x > Player.transform.position.x)
                    {
                        if (currentScale.x > 0)
                        {
                            currentScale.x *= -1;
                        }

                        gameObject.transform.localScale = currentScale;
                    }
                    else
                    {
                        if (currentScale.x < 0)
                        {
                            currentScale.x *= -1;
                        }

                        gameObject.transform.localScale = currentScale;
                    }

                    if (getDistanceToPlayer() <= maxAttackRange / 2)
                    {
                        Attack();
                    }
                    else
                    {
                        int _random = Random.Range(0, 10);

                        if (_random < 4)
                        {
                            Run();
                        }
                        else
                        {
                            thisAnimator.SetInteger("state", 3);
                            state = 3;
                            isAtk = true;
                        }
                    }
                }
            }
        }
    }

    private void changePos()
    {
        Vector3 local = gameObject.transform.localPosition;
        gameObject.transform.localPosition = new Vector3(Player.transform.position.x, local.y, local.z);
    }

    /// <summary>
    /// The delay goes through Invoke by name. Update's retreat, Hit and TakeDamge cancel it with
    /// CancelInvoke.
    /// </summary>
    private void Fall()
    {
        setState(9);
        Invoke("WakeUp", 2);
    }

    private void WakeUp()
    {
        setState(10);
    }

    private void Run()
    {
        thisAnimator.SetInteger("state", 1);
        state = 1;
    }

    /// <summary>
    /// 3 in 10 chance of state 3, otherwise state 4. Both mark the attack done.
    /// </summary>
    private void Attack()
    {
        int _random = Random.Range(0, 10);

        if (_random < 3)
        {
            setState(3);
        }
        else
        {
            setState(4);
        }

        isAtk = true;
    }

    private void Hit()
    {
        CancelInvoke();
        // A positive product means the player is behind the enemy's facing, for example scale.x
        // positive with the enemy right of the player. That case plays state 7.
        if (gameObject.transform.localScale.x * (gameObject.transform.position.x - Player.transform.position.x) > 0)
        {
            setState(7);
        }
        else
        {
            // A hit from the front picks state 8, 5 or 6, each with chance 1 in 3.
            int random = Random.Range(0, 3);
            if (random == 0)
            {
                setState(8);
            }
            else if (random == 1)
            {
                setState(5);
            }
            else
            {
                setState(6);
            }
        }
    }

    /// <summary>
    /// Distance in the XY plane; z is ignored.
    /// </summary>
    private float getDistanceToPlayer()
    {
        return Vector2.Distance(new Vector2(Player.transform.position.x, Player.transform.position.y),
            new Vector2(transform.position.x, transform.position.y));
    }

    private void setTrigger()
    {
        thisAnimator.SetTrigger("beATK");
    }
}
