/*
 * Drives a boss enemy whose behaviour is an integer state, kept in step with the Animator's
 * "state" parameter through setState. AI turns the boss toward the player. In range, it picks
 * attack state 2 or 3. Otherwise it picks a chase (state 1) or a charge (state 4), which Update
 * advances each frame until the player is reached or a map limit is within 3 units; reaching the
 * limit sets state 6. TakeDamge turns a hit into HP loss, a floating damage number and, on the
 * killing hit, rewards and destruction. CallObject launches the Bullet prefab, which then moves on
 * its own.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Boss màn 30 | Chó Hulk | Boss 30
/// </summary>
public class Enemy_2330 : MonoBehaviour, ICanTakeDamage
{
    public Animator thisAnimator;
    public float moveSpeed = 0.5f;
    public float maxAttackRange = 1.5f;
    public SubHPEffect subHPEffectPrefab;

    private GameObject Player = null;
    private int state;
    public bool isRun;
    private MMHPPlayer mmHpPlayer;
    private MMInfoCharacter mmInfoCharacter;
    private _2dxFX_Color obj_role;
    public bool isBoss;
    private bool isAlreadyAddForce = false;
    public GameObject Bullet;

    [Header("Moving Body")]
    public List<GameObject> listBodyObject = new List<GameObject>();
    [HideInInspector]
    protected Vector3 prevMoveBoyObject = Vector3.zero;
    public Vector3 moveBodyObject = Vector3.zero;
    public Vector3 velocity = Vector3.zero;
    public Vector3 velocityAddForce = new Vector3(0, 0, 0);
    /// <summary>
    /// Holds the starting scale. Facing changes by flipping only the sign of its x, so the size set
    /// in the scene is kept.
    /// </summary>
    private Vector3 currentScale = Vector3.zero;


    public void Awake()
    {
        // A _2dxFX_Color must exist on this object or a child, or the next line throws. Enabling
        // and then disabling it runs its enable and disable callbacks once and leaves it off.
        obj_role = GetComponentInChildren<_2dxFX_Color>();
        obj_role.enabled = true;
        obj_role.enabled = false;
    }
    // Use this for initialization
    void Start()
    {
        mmHpPlayer = GetComponent<MMHPPlayer>();
        mmInfoCharacter = GetComponent<MMInfoCharacter>();
        // Found once by tag. Every distance and facing check below reads this reference, so a
        // Player-tagged object has to exist when Start runs.
        Player = GameObject.FindGameObjectWithTag("Player");
        if (mmInfoCharacter.GetIsBoss())
        {
            GameScreen.Instance.SetInitBoss(mmInfoCharacter, mmHpPlayer);
        }
        currentScale = transform.localScale;
        // Picks the first state at once, so the boss acts from its first frame.
        AI();
    }
    private void Update()
    {
        if (state == 1)
        {
            _runToPlayer();
        }

        if (state == (4))
        {
            // Moves along the facing direction: with scale x of -2 and moveSpeed 0.5, the boss
            // covers 1 unit left per second.
            transform.position += new Vector3(1, 0, 0) * gameObject.transform.localScale.x * Time.deltaTime * moveSpeed;
            // Checks the limit on the side being faced, so a charge ends before the boss leaves
            // the area.
            if (getDistanceFrom2Block(gameObject.transform.localScale.x) < 3 && state <= 4)
            {
                setState(6);
            }
        }
    }
    public float getDistanceFrom2Block(float _turn)
    {
        int side = 0;
        if (_turn < 0) { side = -1; }
        else side = 1;
        // Child 0 of the area block is the left limit and child 1 the right. Only x is compared,
        // so differences in height never change the result.
        Vector3 blockPoint = new Vector3(GameScreen.Instance.map.AreaBlockObject.transform.GetChild(0).transform.position.x, 0, 0);
        Vector3 enemyPoint = new Vector3(this.transform.position.x, 0, 0);
        float distLeft = Vector3.Distance(blockPoint, enemyPoint);

        blockPoint = new Vector3(GameScreen.Instance.map.AreaBlockObject.transform.GetChild(1).transform.position.x, 0, 0);

        float distRight = Vector3.Distance(blockPoint, enemyPoint);

        // A _turn of zero counts as facing right. Example: with the left limit at x -10 and the
        // boss at -7.5 facing left, this returns 2.5, which ends a charge.
        if (side == -1)
        {
            return distLeft;
        }
        return distRight;
    }

    public void TakeDamge(ItemDamage _attackDamge, Vector2 _force, SkillType _skillType, MMInfoCharacter _attackObject)
    {
        // ConfigGame works out the final damage and the isBaoKich flag from the hit, this object's
        // MMDamage value and the attacker.
        InfoDamage _info = ConfigGame.GetDamageAttack_Character(_skillType, _attackDamge, GetComponent<MMDamage>().damage, _attackObject, this.gameObject);

        //Damage
        Vector3 posHPSpawn = Vector3.zero;
        Vector2 colliderSize = Vector2.zero;
        // With neither collider type the size stays zero, and the number appears exactly at the
        // boss's local position.
        if (this.gameObject.GetComponent<CapsuleCollider2D>())
        {
            colliderSize = this.gameObject.GetComponent<CapsuleCollider2D>().size;
        }
        else if (this.gameObject.GetComponent<BoxCollider2D>())
        {
            colliderSize = this.gameObject.GetComponent<BoxCollider2D>().size;
        }
        // Example: a 2 by 4 collider gives an x offset within ±0.5 and a y offset between 0 and 4.
        posHPSpawn.x = this.gameObject.transform.localPosition.x + Random.Range(-colliderSize.x / 4, colliderSize.x / 4);
        posHPSpawn.y = this.gameObject.transform.localPosition.y + colliderSize.y / 2 + Random.Range(-colliderSize.y / 2, colliderSize.y / 2);
        // isBaoKich hits load a separate effect prefab. Both variants are parented to the shared
        // effect container before being placed.
        if (_info.isBaoKich)
        {
            SubHPEffect subHPEffect_BaoKich = Instantiate(Resources.Load<SubHPEffect>("Effect/SubHPEffect_BaoKich"), Vector3.zero, Quaternion.identity);
            subHPEffect_BaoKich.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
            subHPEffect_BaoKich.gameObject.transform.localPosition = posHPSpawn;
            subHPEffect_BaoKich.InitSubHP(_info.damage);
        }
        else
        {
            SubHPEffect subHPEffect = Instantiate(Resources.Load<SubHPEffect>("Effect/SubHPEffect"), Vector3.zero, Quaternion.identity);
            subHPEffect.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
            subHPEffect.gameObject.transform.localPosition = posHPSpawn;
            subHPEffect.InitSubHP(_info.damage);
        }

        if (GameScreen.Instance.isShowEffect_Effup_Enemy)
        {
            Effup_Effup effect_effup = Instantiate(Resources.Load<Effup_Effup>("Effup_effup"), Vector3.zero, Quaternion.identity);
            effect_effup.InitEffup();
            effect_effup.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
            effect_effup.gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, 0);
        }
            // The force is mirrored here so it points away from the player.
            if (transform.position.x < Player.transform.position.x)
            {
                _force.x *= -1;
            }


        mmHpPlayer.SubHP(_info.damage);
        int pointAddPower = mmInfoCharacter.infoCharacter.addPoint_attack;
        // The isDie flag makes the death rewards run only once, even if another hit lands before
        // Destroy takes effect at the end of the frame.
        if (mmHpPlayer.GetHP() <= 0 && mmHpPlayer.isDie == false)
        {
            mmHpPlayer.isDie = true;
            // The killing hit grants addPoint_die in place of addPoint_attack.
            pointAddPower = mmInfoCharacter.infoCharacter.addPoint_die;
            GameScreen.Instance.SetEnemyDie();
            GameScreen.Instance.SetEnemyDie_2();
            GameScreen.Instance.AddExp(mmInfoCharacter.infoCharacter.addExp_die);
            GameScreen.Instance.AddRewardEnemyDie(mmInfoCharacter);

            Destroy(gameObject);
        }
        // Runs on every hit, including the killing one, because Destroy does not stop the rest of
        // this method.
        ButtonController.Instance.AddPoint_R(pointAddPower);
    }


    private void _runToPlayer()
    {
        // Sets state 1 again each frame, which keeps the Animator parameter at the chase value.
        setState(1);

        if (getDistanceToPlayer() > maxAttackRange)
        {
            // Turns to face the player before moving, so the step below heads toward them.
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
            transform.position += new Vector3(1, 0, 0) * gameObject.transform.localScale.x * Time.deltaTime * moveSpeed;
            if (isRun)
            {

            }
        }
        else
        {
            // Once in range, AI switches to an attack state, and Update stops calling this method.
            AI();
        }
    }

    private void AI()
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

        if (getDistanceToPlayer() <= maxAttackRange)
        {
            Attack();
        }
        else
        {
            // Integer Random.Range excludes its upper bound, so this gives 0 to 9. Three values in
            // ten (30%) start a charge; the other seven start a chase.
            int _random = Random.Range(0, 10);
            if (_random < 3)
            {
                setState(4);
            }
            else
            {
                setState(1);
            }
        }
    }

    // ngã
    private void Fall()
    {
        Invoke("WakeUp", 2f);
    }

    //Đứng dậy
    private void WakeUp()
    {
        // Also clears any other pending Invoke calls on this component before switching to state
        // 5.
        CancelInvoke();
        setState(5);
    }

    // Tấn công
    private void Attack()
    {
        // The upper bound is excluded, so the attack state is 2 or 3 with equal chance.
        int _random = Random.Range(2, 4);
        setState(_random);
    }

    private float getDistanceToPlayer()
    {
        // Uses only x and y, so depth offsets do not affect the range check.
        return Vector2.Distance(new Vector2(Player.transform.position.x, Player.transform.position.y), new Vector2(transform.position.x, transform.position.y));
    }

    private void setTrigger()
    {
        thisAnimator.SetTrigger("beATK");
    }
    void setState(int _state)
    {
        thisAnimator.SetInteger("state", _state);
        state = _state;
    }

    public void CallObject()
    {
        GameObject bullet = Instantiate(this.Bullet);
        // Spawns 2 units ahead on the facing side and 3 units below, at z 550. The x scale of 1 or
        // -1 mirrors the bullet to that same side.
        bullet.transform.position = new Vector3(gameObject.transform.localScale.x >= 0 ? transform.position.x + 2 : transform.position.x - 2, transform.position.y - 3, 550f);
        bullet.transform.localScale = new Vector3(gameObject.transform.localScale.x >= 0 ? 1 : -1, 1, 1);
        // The Bullet prefab must carry Object_2330, and it stays still until startRun is called.
        bullet.GetComponent<Object_2330>().startRun();
    }
}
