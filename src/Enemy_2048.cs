/*
 * Drives an enemy through an integer state kept equal to the Animator's "state" parameter,
 * choosing actions from the distance to the Player-tagged object. Start caches components and runs
 * AI once; StartAI and Idle put AI on a repeating 0.5 second timer. Hit, Fall and setIdle stop
 * that timer through CancelInvoke, so AI resumes only through Idle or StartAI. Update steers
 * toward the player in state 1, LateUpdate always turns the moveBodyObject offset into root
 * movement, and TakeDamge computes damage, spawns popups, applies knockback and either kills the
 * enemy or may switch it to a hit or fall state.
 */
using UnityEngine;
using System.Collections.Generic;

public class Enemy_2048 : MonoBehaviour, ICanTakeDamage
{
	public float		moveSpeed				= 0.5f;
	public Animator		thisAnimator;
	public SubHPEffect	subHPEffectPrefab;
	private GameObject	Player;

	/// <summary>
	/// AI acts only while this is 0 or 1; attacks, hits, falls and WakeUp set other values up to
	/// 10.
	/// </summary>
	private int 		state;
	public bool			isRun;
	private	MMHPPlayer 	mmHpPlayer;
	private MMInfoCharacter mmInfoCharacter;
	private _2dxFX_Color obj_role;

	public float		maxAttackRange			= 1.5f;
	public bool			isBoss;
	[Header("Moving Body")]
	public List<GameObject> listBodyObject					= new List<GameObject>();
	[HideInInspector]
	protected Vector3 prevMoveBoyObject						= Vector3.zero;
	public Vector3 moveBodyObject							= Vector3.zero;

	public Vector3 velocity 		= Vector3.zero;

	public Vector3 velocityAddForce		= new Vector3(0, 0, 0);
	/// <summary>
	/// Only the sign of x is used for facing; the code flips it and writes the vector back to
	/// localScale.
	/// </summary>
	Vector3 currentScale			= Vector3.zero;
	public void Awake()
	{
		obj_role = GetComponentInChildren<_2dxFX_Color>();
		obj_role.enabled = true;
		obj_role.enabled = false;
	}

	// Use this for initialization
	void Start () {
		mmHpPlayer = GetComponent<MMHPPlayer>(); 
		mmInfoCharacter = GetComponent<MMInfoCharacter>();
		Player = GameObject.FindGameObjectWithTag ("Player");
		currentScale = transform.localScale;

		if (mmInfoCharacter.GetIsBoss()) {
			GameScreen.Instance.SetInitBoss(mmInfoCharacter, mmHpPlayer);
		}
		AI ();
	}
	// Update is called once per frame
	void Update () {
		// _runToPlayer runs every frame of state 1 and calls setState(1) each time.
		if (state == 1) {
			_runToPlayer ();
		}
	}

	void LateUpdate()
	{
		// Applied in every state: the x step is the offset's change when scale.x is positive and
		// its negation otherwise, while y always follows the change.
		Vector3 step = Vector3.zero;
		if (this.gameObject.transform.localScale.x > 0) {
			step = new Vector3 (moveBodyObject.x - prevMoveBoyObject.x, moveBodyObject.y - prevMoveBoyObject.y, 0);
		} else {
			step = new Vector3 (- moveBodyObject.x + prevMoveBoyObject.x, moveBodyObject.y - prevMoveBoyObject.y, 0);
		}
		transform.position += step;
		// Teleport new all steele
		for (int i = 0; i < listBodyObject.Count; i++) {
			// Body parts take the negated offset x and y with z copied, and prev is stored so the
			// next step is only the new change.
			listBodyObject [i].transform.localPosition = new Vector3(-moveBodyObject.x, -moveBodyObject.y, moveBodyObject.z);
		}
		prevMoveBoyObject = moveBodyObject;
	}

	public void TakeDamge(ItemDamage _attackDamge, Vector2 _force, SkillType _skillType, MMInfoCharacter _attackObject) {
		// No pending invoke is cancelled here, so the repeating AI keeps running unless Hit or
		// Fall below stops it.
		InfoDamage infoDamge = ConfigGame.GetDamageAttack_Character (_skillType, _attackDamge, GetComponent<MMDamage> ().damage, _attackObject, gameObject);
		Vector3 posSubHP = Vector3.zero;
		Vector2 sizeCollider = Vector2.zero;
		if (gameObject.GetComponent<CapsuleCollider2D> ()) {
			sizeCollider = gameObject.GetComponent<CapsuleCollider2D> ().size;
		} else if (gameObject.GetComponent<BoxCollider2D> ()) {
			sizeCollider = gameObject.GetComponent<BoxCollider2D> ().size;
		}
		// The popup x is within a quarter of the collider width on either side and y runs from
		// base to top; with no capsule or box collider it sits at the enemy's local position.
		posSubHP.x = gameObject.transform.localPosition.x + Random.Range(-sizeCollider.x/4, sizeCollider.x/4);
		posSubHP.y = gameObject.transform.localPosition.y + sizeCollider.y/2 + Random.Range(-sizeCollider.y/2, sizeCollider.y/2);
		if (infoDamge.isBaoKich) {
			SubHPEffect	 effectHP = (SubHPEffect)Instantiate(Resources.Load ("Effect/SubHPEffect_BaoKich", typeof (SubHPEffect)) , Vector3.zero, Quaternion.identity);
			effectHP.gameObject.transform.parent 			= GameScreen.Instance.EffectTransform;
			effectHP.gameObject.transform.localPosition 	= posSubHP;
			effectHP.InitSubHP (infoDamge.damage);
		} else {
			SubHPEffect	effectHP = (SubHPEffect)Instantiate(Resources.Load ("Effect/SubHPEffect", typeof (SubHPEffect)) , Vector3.zero, Quaternion.identity);
			effectHP.gameObject.transform.parent 			= GameScreen.Instance.EffectTransform;
			effectHP.gameObject.transform.localPosition 	= posSubHP;
			effectHP.InitSubHP (infoDamge.damage);
		}

		if (GameScreen.Instance.isShowEffect_Effup_Enemy) {
			Effup_Effup effectUp = (Effup_Effup)Instantiate(Resources.Load ("Effup_effup", typeof (Effup_Effup)) , Vector3.zero, Quaternion.identity);
			effectUp.InitEffup ();
			effectUp.gameObject.transform.parent 			= GameScreen.Instance.EffectTransform;
			effectUp.gameObject.transform.localPosition 	= new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y , 0);
		}
			// Knockback x is mirrored when the enemy is left of the player.
			if (transform.position.x < Player.transform.position.x) {
				_force.x *= -1;
			}

		mmHpPlayer.SubHP (infoDamge.damage);
		int addPoint = mmInfoCharacter.infoCharacter.addPoint_attack;
		// isDie limits the death branch to one run; Destroy waits for the end of the frame, so
		// AddPoint_R below still pays addPoint_die.
		if (mmHpPlayer.GetHP () <= 0 && !mmHpPlayer.isDie) {
			mmHpPlayer.isDie = true;
			addPoint = mmInfoCharacter.infoCharacter.addPoint_die;
			gameObject.GetComponent<Rigidbody2D> ().AddForce (_force * 1300);

			string assetBoundleBodyName = string.Empty;
			if (isBoss) {
				assetBoundleBodyName = "Enemy_2048_B_Explosion";
			} else {
				assetBoundleBodyName = "Enemy_2048_Explosion";
			}
			// isBoss chooses the asset name; the object returned must carry MMPlayerExplosion.
			GameObject bodyEnemyAssetBoundle = Config.GetEnemy_AssetBundle(assetBoundleBodyName);
			MMPlayerExplosion	bodyEnemy				= bodyEnemyAssetBoundle.GetComponent<MMPlayerExplosion> ();
			MMPlayerExplosion	m_mmPlayerExplostion 	= Instantiate(bodyEnemy, gameObject.transform.position, Quaternion.identity);
			m_mmPlayerExplostion.gameObject.transform.parent 		= GameScreen.Instance.EffectTransform;
			m_mmPlayerExplostion.gameObject.transform.localPosition = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 0);
			m_mmPlayerExplostion.SetInit ();
			Effect_Die 	effectDie 	= (Effect_Die)Instantiate(Resources.Load ("Effect/Effect_Die", typeof (Effect_Die)) , Vector3.zero, Quaternion.identity);
			effectDie.gameObject.transform.parent 			= GameScreen.Instance.EffectTransform;
			effectDie.gameObject.transform.localPosition 	= new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -5f);
			GameScreen.Instance.SetEnemyDie ();
			GameScreen.Instance.SetEnemyDie_2 ();
			GameScreen.Instance.AddExp(mmInfoCharacter.infoCharacter.addExp_die);
			GameScreen.Instance.AddRewardEnemyDie(mmInfoCharacter);
			Destroy (this.gameObject);
		} else {
			// Force is scaled by 1300, so a _force of (4, 0) becomes (5200, 0).
			gameObject.GetComponent<Rigidbody2D> ().AddForce (_force * 1300);
			if (_force.y <= 0) {
				// A flat or downward push in any state except 2 and 3 has a 40 percent chance
				// (values 0 to 3 of 0 to 9) to play a hit; an upward push always falls.
				if (thisAnimator.GetInteger ("state") < 2 || thisAnimator.GetInteger ("state") > 3) {
					int rdom = Random.Range (0, 10);
					if (rdom <= 3) {
						Hit();
					}
				}
			} else {
				Fall();
			}
		}
		ButtonController.Instance.AddPoint_R (addPoint);
	}

	/// <summary>
	/// moveBodyObject is not changed, so a nonzero offset is stepped in full on the next
	/// LateUpdate.
	/// </summary>
	public void _resetMovingBoy() {
		prevMoveBoyObject = Vector3.zero;
		for (int i = 0; i < listBodyObject.Count; i++) {
			listBodyObject [i].transform.localPosition = Vector3.zero;
		}
	}

	void _runToPlayer()
	{
		setState (1);

		// Beyond maxAttackRange the enemy faces the player and velocity.y is zeroed; at x = 5 with
		// the player at 0 and unit scale this gives (-0.5, 0). Within range the velocity is left
		// as it is.
		if (getDistanceToPlayer () > maxAttackRange) {
			if (transform.position.x > Player.transform.position.x) {
				if (currentScale.x > 0) {
					currentScale.x *= -1;
				}
				this.gameObject.transform.localScale = currentScale;
			} else {
				if (currentScale.x < 0) {
					currentScale.x *= -1;
				}
				this.gameObject.transform.localScale = currentScale;
			}
			this.gameObject.GetComponent<Rigidbody2D>().velocity = this.gameObject.transform.localScale.x * moveSpeed * new Vector2(1, 0);
		}

	}

	private void StartAI() {
		// The first AI call comes after 1 second, then every 0.5 seconds until CancelInvoke.
		InvokeRepeating ("AI", 1f, .5f);
	}

	private void AI()
	{
		if (state <= 1) {
			// Within maxAttackRange, boundary included, the enemy faces the player and attacks.
			if (getDistanceToPlayer () <= maxAttackRange) {
				if (transform.position.x > Player.transform.position.x) {
					if (currentScale.x > 0) {
						currentScale.x *= -1;
					}
					this.gameObject.transform.localScale = currentScale;
				} else {
					if (currentScale.x < 0) {
						currentScale.x *= -1;
					}
					this.gameObject.transform.localScale = currentScale;
				}
				Attack ();
			} else {
				// Out of range, values 2 to 9 start running but only from state 0; values 0 and 1
				// set state 3.
				int rdom = Random.Range (0, 10);
				if (rdom > 1) {
					if(state == 0) {
						Run();
					}
				} else {
					setState (3);
				}
			}
		}
	}

	void changePos()
	{
		Vector3 old = gameObject.transform.localPosition;
		// Copies the player's world x into local x and keeps local y and z.
		gameObject.transform.localPosition = new Vector3 (Player.transform.position.x, old.y, old.z);
	}

	void Fall()
	{
		// Upper bound is exclusive, so this is 7 or 8.
		int rdom = Random.Range(7,9);
		setState (rdom);
		// Stops the repeating AI and any earlier WakeUp so that only this two-second timer
		// remains.
		CancelInvoke ();
		Invoke ("WakeUp", 2f);
	}

	void WakeUp()
	{
		// Sets state 10 directly on both the Animator and the field, with the same effect as
		// setState(10).
		thisAnimator.SetInteger("state", 10);
		state = 10;
	}

	void setIdle(float time)
	{
		// Stops the repeating AI; Idle restores it after the given number of seconds.
		CancelInvoke ();
		Invoke ("Idle", time);
	}

	void Idle()
	{
		// Clears the body offset and sets state 0, then restarts AI after 0.1 seconds and every
		// 0.5 seconds; the CancelInvoke before it keeps two loops from running at once.
		_resetMovingBoy();
		thisAnimator.SetInteger("state", 0);
		state = 0;
		CancelInvoke ();
		InvokeRepeating ("AI", .1f, .5f);
	}

	void Run()
	{
		thisAnimator.SetInteger("state", 1);
		state = 1;
	}

	void Attack()
	{
		// Values 1 to 5 of 0 to 5 set state 2, so five attacks in six use state 2 and one in six
		// uses state 3.
		int rdom = Random.Range(0,6);
		if (rdom > 0) {
			setState(2);
		} else  {
			setState(3);
		}
	}
	void Hit()
	{
		// Stops the repeating AI; the upper bound is exclusive, so the state is 4, 5 or 6.
		CancelInvoke ();
		int rdom = Random.Range(4,7);
		setState (rdom);
	}

	float getDistanceToPlayer()
	{
		return Vector2.Distance (new Vector2 (Player.transform.position.x, Player.transform.position.y), new Vector2(transform.position.x, transform.position.y));
	}

	void setTrigger()
	{
		thisAnimator.SetTrigger ("beATK");
	}

	public void setState(int _state) {
		thisAnimator.SetInteger("state", _state);
		state = _state;
	}
}
