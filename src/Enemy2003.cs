/*
 * Moves an enemy toward the object tagged Player, switches it to a random attack state when in
 * range, and handles hits. Start caches the HP and info components, registers a boss with
 * GameScreen, and calls AI once. After that, Update moves the enemy each frame while state is 1.
 * setState writes the same integer to the Animator parameter and to the state field, and TakeDamge
 * reads the Animator value back to decide whether a hit interrupts an attack. The first hit that
 * takes HP to zero or below spawns death effects, grants rewards and destroys the object; any
 * other hit applies knockback.
 */
using UnityEngine;
using System.Collections.Generic;

public class Enemy2003 : MonoBehaviour, ICanTakeDamage
{
	public Animator thisAnimator;

	/// <summary>
	/// Holds the same value as the Animator's state integer: 1 runs toward the player, 2 and 3 are
	/// attacks, and 4 and 5 are set by TakeDamge when hit.
	/// </summary>
	public int state=0;

	public SubHPEffect subHPEffectPrefab;

	bool hited=false;


	GameObject Player;
	MMHPPlayer mmHpPlayer;
	_2dxFX_Color obj_role;

	MMInfoCharacter mmInfoCharacter;

	/// <summary>
	/// Gates horizontal movement in _runToPlayer and is changed only through setEnemyRun.
	/// </summary>
	public bool isRun = false;

	/// <summary>
	/// Speed in units per second for each unit of scale magnitude (see _runToPlayer).
	/// </summary>
	public float moveSpeed = 0.5f;
	/// <summary>
	/// 2D distance at or under which AI picks an attack, and above which _runToPlayer keeps moving.
	/// </summary>
	public float maxAttackRange = 1.5f;

	[Header("Moving Body")]
	public List<GameObject> listBodyObject = new List<GameObject>();
	[HideInInspector]
	protected Vector3 prevMoveBoyObject = Vector3.zero;
	/// <summary>
	/// Offset whose negation is written each LateUpdate to every object in listBodyObject.
	/// </summary>
	public Vector3 moveBodyObject = Vector3.zero;
	public Vector3 velocity = Vector3.zero;
	public Vector3 velocityAddForce = new Vector3(0,0,0);

	public void Awake()
	{
		// Needs a _2dxFX_Color on this object or a child; the enable-then-disable pair leaves it
		// switched off.
		obj_role = GetComponentInChildren<_2dxFX_Color>();
		obj_role.enabled = true;
		obj_role.enabled = false;
	}

	void Start()
	{
		mmHpPlayer = GetComponent<MMHPPlayer>();
		mmInfoCharacter = GetComponent<MMInfoCharacter>();

		// Player is looked up once here; distance checks, facing and knockback direction all read
		// it later.
		Player = GameObject.FindGameObjectWithTag("Player");

		if(mmInfoCharacter.GetIsBoss())
		{
			GameScreen.Instance.SetInitBoss(mmInfoCharacter,mmHpPlayer);
		}

		// AI runs once from Start and picks either the run state or, if the player is already in
		// range, an attack.
		AI();
	}

	void Update()
	{
		if(state==1)//run
		{
			_runToPlayer();
		}
	}




	/// <summary>
	/// 0 stops movement; any other value allows it.
	/// </summary>
	void setEnemyRun(int t){
		if (t == 0) {
			isRun = false;

		} else {
			isRun = true;
		}
	}

	private void LateUpdate()
	{
		//moving other body object
		Vector3 velocityBody=Vector3.zero;
		if (gameObject.transform.localScale.x > 0)
		{
			velocityBody = new Vector3(moveBodyObject.x - prevMoveBoyObject.x, moveBodyObject.y - prevMoveBoyObject.y, 0);
		}
		else
		{
			velocityBody = new Vector3(-moveBodyObject.x + prevMoveBoyObject.x, moveBodyObject.y - prevMoveBoyObject.y, 0);
		}

		for (int i = 0; i < listBodyObject.Count; ++i)
            {
                // Each body object is placed at the negative of moveBodyObject in x and y (z kept
                // as is), so it is offset opposite to that vector.
                listBodyObject[i].transform.localPosition = new Vector3(-moveBodyObject.x, -moveBodyObject.y, moveBodyObject.z);

            }

        // Stores this frame's offset; _resetMovingBoy zeroes it together with the body positions.
        prevMoveBoyObject = moveBodyObject;

		
	}

    /// <summary>
    /// Zeroes the stored offset and puts every body object back at its parent's origin.
    /// </summary>
    public void _resetMovingBoy(){
        prevMoveBoyObject = Vector3.zero;
        for (int i = 0; i < listBodyObject.Count; ++i)
        {
            listBodyObject[i].transform.localPosition = Vector3.zero;

        }
    }



	void _runToPlayer()//run to player
	{
		// Sets state 1 again on every call, which also rewrites the Animator parameter every frame
		// while running.
		setState(1);

		// Inside maxAttackRange nothing changes here: the enemy stays in state 1 without moving or
		// turning.
		if (getDistanceToPlayer() > maxAttackRange)
		{
			//set scale
			if (transform.position.x > Player.transform.position.x)
			{
				// The sign of x faces the player and the magnitude comes from scale y, so scale y
				// 2 with the player to the left gives (-2, 2, 2).
				gameObject.transform.localScale = new Vector3(-1, 1, 1) * gameObject.transform.localScale.y;

			}
			else
			{
				gameObject.transform.localScale = new Vector3(1, 1, 1) * gameObject.transform.localScale.y;
			}

			if (isRun)
			{
				// Moves along x in the facing direction at moveSpeed times scale magnitude per
				// second; scale -2 and moveSpeed 0.5 give -1 unit per second.
				transform.position += new Vector3(1, 0, 0) * gameObject.transform.localScale.x * Time.deltaTime * moveSpeed;

			}


		}
			



	}

	float getDistanceToPlayer()
	{
		// Uses only x and y, so differences in depth are ignored.
		return Vector2.Distance( new Vector2(Player.transform.position.x, Player.transform.position.y), new Vector2(transform.position.x, transform.position.y));
	}




	public void setState(int _state)
	{
		thisAnimator.SetInteger("state", _state);
		state = _state;

	}


	void Idle()
	{

	}


	void AI()
	{
		// Cancels any Invoke calls pending on this component before choosing a new state.
		CancelInvoke();

		if (getDistanceToPlayer() <= maxAttackRange)
		{
			// Only idle or running enemies start an attack; states above 1 are left alone.
			if (state <= 1)
			{
				//set scale
				if (transform.position.x > Player.transform.position.x)
				{
					gameObject.transform.localScale = new Vector3(-1, 1, 1) * gameObject.transform.localScale.y;

				}
				else
				{
					gameObject.transform.localScale = new Vector3(1, 1, 1) * gameObject.transform.localScale.y;
				}

				// The integer overload excludes the upper bound, so this yields 2 or 3.
				int state_random = Random.Range(2, 4);
				setState(state_random);

			}
		}
        else
        {
            setState(1);
        }
	}

	public void TakeDamge(ItemDamage _attackDamge, Vector2 _force, SkillType _skillType, MMInfoCharacter _attackObject)
	{
        // Damage is computed from the attacker's item, this enemy's own MMDamage stats and the
        // skill type; isBaoKich in the result picks the popup prefab below.
        InfoDamage infoDamage = ConfigGame.GetDamageAttack_Character(_skillType, _attackDamge, GetComponent<MMDamage>().damage, _attackObject, gameObject);

        Vector3 pos = Vector3.zero;
        Vector2 sizeBox = Vector2.zero;
        if (gameObject.GetComponent<CapsuleCollider2D>())
        {
            sizeBox = gameObject.GetComponent<CapsuleCollider2D>().size;
        }
        else if (gameObject.GetComponent<BoxCollider2D>())
        {
            sizeBox = gameObject.GetComponent<BoxCollider2D>().size;
        }

        // The popup lands within a quarter of the collider width either side and between the base
        // and top of the collider, so a 2 by 4 box gives x within ±0.5 and y from +0 to +4. With
        // neither collider, sizeBox stays zero and the popup sits at the local position.
        pos.x = gameObject.transform.localPosition.x + Random.Range(-sizeBox.x/4, sizeBox.x/4);
        pos.y = gameObject.transform.localPosition.y + sizeBox.y/2+ Random.Range(-sizeBox.y / 2, sizeBox.y / 2);


        if (infoDamage.isBaoKich)
        {
            SubHPEffect hitBaoKichEffect = (SubHPEffect)Instantiate(Resources.Load("Effect/SubHPEffect_BaoKich", typeof(SubHPEffect)), Vector3.zero, Quaternion.identity);
            hitBaoKichEffect.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
            hitBaoKichEffect.gameObject.transform.localPosition = pos;
            hitBaoKichEffect.InitSubHP(infoDamage.damage);
        }
        else
        {
            SubHPEffect hitEffect = (SubHPEffect)Instantiate(Resources.Load("Effect/SubHPEffect", typeof(SubHPEffect)), Vector3.zero, Quaternion.identity);
            hitEffect.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
            hitEffect.gameObject.transform.localPosition = pos;
            hitEffect.InitSubHP(infoDamage.damage);
        }

        if (GameScreen.Instance.isShowEffect_Effup_Enemy)
        {
            Effup_Effup effup = (Effup_Effup)Instantiate(Resources.Load("Effup_effup", typeof(Effup_Effup)), Vector3.zero, Quaternion.identity);
            effup.InitEffup();
            effup.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
            effup.gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, 0);


        }
            // The knockback x is flipped so that the push points away from the player.
            if (transform.position.x < Player.transform.position.x)
            {
                _force.x *= -1;

            }


		// HP is reduced before the death check so the check sees the new value.
		mmHpPlayer.SubHP(infoDamage.damage);

        // This is the reward for a hit the enemy survives; the death branch replaces it, and
        // either value is then passed to ButtonController.AddPoint_R.
        int addPoint_attack = mmInfoCharacter.infoCharacter.addPoint_attack;
		if (mmHpPlayer.GetHP() <= 0 && mmHpPlayer.isDie==false)
        {
            // Set first so later hits on the same object skip this branch.
            mmHpPlayer.isDie = true;
            addPoint_attack = mmInfoCharacter.infoCharacter.addPoint_die;

            gameObject.GetComponent<SoundPlayerManager>().playSound("die");

			// Destroy takes effect at the end of the frame, so the code below can still read this
			// transform.
			Destroy(gameObject);

            //show effect chet
            //----boom---------------------------------
            GameObject boom_obj = Config.GetEnemy_AssetBundle("Enemy_2003_Explosion");
            MMPlayerExplosion boom_prefab = boom_obj.GetComponent<MMPlayerExplosion>();
            MMPlayerExplosion boom = Instantiate(boom_prefab, gameObject.transform.position, Quaternion.identity);

            boom.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
            boom.gameObject.transform.localPosition = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 0);
            boom.SetInit();
            //---------------------------
            //chay hieu ung die
            Effect_Die effect_Die = (Effect_Die)Instantiate(Resources.Load("Effect/Effect_Die", typeof(Effect_Die)), Vector3.zero, Quaternion.identity);
            effect_Die.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
            effect_Die.gameObject.transform.localPosition = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -5);

            GameScreen.Instance.SetEnemyDie_2();
			
            //exp
            GameScreen.Instance.AddExp(mmInfoCharacter.infoCharacter.addExp_die);
            //den bu
            GameScreen.Instance.AddRewardEnemyDie(mmInfoCharacter);

			GameScreen.Instance.SetEnemyDie();
		}
		else 
		{

			//chay hieu ung bi danh
			CancelInvoke();

            // Knockback is the incoming force, after the x flip above, scaled by 1300.
            gameObject.GetComponent<Rigidbody2D>().AddForce(_force * 1300);

			// A flat or downward force sets state 4 only when no attack (2 or 3) is playing; an
			// upward force always sets 5.
			if (_force.y <= 0)
			{
				//state 2 - 3 is attack
				//state 4 is attack falling
				if (thisAnimator.GetInteger("state") < 2 || thisAnimator.GetInteger("state") > 3)
				{
					setState(4);
				}
			}
			else
			{
				setState (5);
			}
		}

        //cong R/100
        ButtonController.Instance.AddPoint_R(addPoint_attack);

	}

	void setTrigger()
	{
		thisAnimator.SetTrigger("beATK");
	}


	void Attack(int _state)
	{
		// Writes only the Animator parameter, leaving the state field unchanged, unlike setState.
		thisAnimator.SetInteger("state", _state);
	}


	void OnCollisionEnter2D(Collision2D coll)
	{

	}

}
