/*
 * Drives an enemy through an integer state that setState keeps equal to the Animator's "state"
 * parameter. AI chooses the next state from the distance to the Player-tagged object and from the
 * room left before the two map block markers. LateUpdate steers the Rigidbody2D in state 1 and, in
 * states 3 and 4, turns changes in the animated moveBodyObject offset into root movement.
 * TakeDamge computes damage through ConfigGame, spawns popups and applies knockback, then either
 * kills the enemy with rewards or sends it into a hit or fall state.
 */
using UnityEngine;
using System.Collections.Generic;

public class Enemy_2014 : MonoBehaviour, ICanTakeDamage
{
	public float		moveSpeed				= 0.5f;
	public Animator		thisAnimator;
	public SubHPEffect	subHPEffectPrefab;
	private GameObject	Player;

	/// <summary>
	/// Starts at 0; AI chooses a new action only while this is 0 or 1.
	/// </summary>
	private int 		state;
	public bool			isRun;
	private	MMHPPlayer 	mmHpPlayer;
	private MMInfoCharacter mmInfoCharacter;
	private _2dxFX_Color obj_role;

	public float		minAttackRange			= 1.5f;
	public float		maxAttackRange			= 3f;
	public GameObject	bullet1;
	public GameObject	bulletContain;
	public bool			isBoss;
	public bool			isAnimMove;
	public float		animMoveSpeed;

	[Header("Moving Body")]
	public List<GameObject> listBodyObject					= new List<GameObject>();
	[HideInInspector]
	protected Vector3 prevMoveBoyObject						= Vector3.zero;
	public Vector3 moveBodyObject							= Vector3.zero;
	public Vector3 velocity 		= Vector3.zero;
	public Vector3 velocityAddForce	= new Vector3(0, 0, 0);
	/// <summary>
	/// Only the sign of x is used for facing: the code flips that sign and writes the vector back
	/// to localScale, keeping the size.
	/// </summary>
	Vector3 currentScale			= Vector3.zero;
	private bool isGroundContact	= true;

	public void Awake()
	{
		// Throws if no child has _2dxFX_Color; the two assignments leave the component disabled.
		obj_role = GetComponentInChildren<_2dxFX_Color>();
		obj_role.enabled = true;
		obj_role.enabled = false;
	}
	
	void Start () {
		mmHpPlayer = GetComponent<MMHPPlayer>(); 
		mmInfoCharacter = GetComponent<MMInfoCharacter>();
		Player = GameObject.FindGameObjectWithTag ("Player");
		currentScale = transform.localScale;

		// A boss registers its info and HP with GameScreen before the first AI decision.
		if (mmInfoCharacter.GetIsBoss()) {
			GameScreen.Instance.SetInitBoss(mmInfoCharacter, mmHpPlayer);
		} 
		AI ();
	}
	
	void Update () {
		if (state == 1 && isGroundContact) {
		}
	}

	public void setAnimMove(int _isMove) {
		// Only 1 turns this on; any other value turns it off.
		isAnimMove = _isMove == 1 ? true : false;
	}

	void LateUpdate() {
		// Vertical speed is kept so that the state 1 steering below does not cancel gravity.
		float velocityY = this.gameObject.GetComponent<Rigidbody2D>().velocity.y;
		Vector3 step = Vector3.zero;
		// The horizontal step follows facing: moveBodyObject.x going from 0.2 to 0.5 gives 0.3
		// when scale.x is positive and -0.3 otherwise, with zero counted as otherwise.
		if (this.gameObject.transform.localScale.x > 0) {
			step = new Vector3 (moveBodyObject.x - prevMoveBoyObject.x, moveBodyObject.y - prevMoveBoyObject.y, 0);
		} else {
			step = new Vector3 (- moveBodyObject.x + prevMoveBoyObject.x, moveBodyObject.y - prevMoveBoyObject.y, 0);
		}
			
		if (state == 1) {
			// In state 1, scale.x turns negative when the enemy is left of the player, and
			// velocity.x takes that sign times animMoveSpeed, so scale 1.5 and animMoveSpeed 2
			// give 3 or -3.
			if (transform.position.x < Player.transform.position.x) {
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
			this.gameObject.GetComponent<Rigidbody2D>().velocity =  new Vector2(this.gameObject.transform.localScale.x * animMoveSpeed, velocityY);
		}
		else if (state == 3 || state == 4) {
			this.gameObject.transform.position += step;
		}


		// Teleport new all steele
		for (int i = 0; i < listBodyObject.Count; i++) {
			// Body parts are moved by the negated offset x and y so they cancel the root step; z
			// is copied unchanged.
			listBodyObject [i].transform.localPosition = new Vector3(-moveBodyObject.x, -moveBodyObject.y, moveBodyObject.z);
		}
		// Without this, the next frame would apply the whole offset again instead of only its
		// change.
		prevMoveBoyObject = moveBodyObject;
	}

	public void TakeDamge(ItemDamage _attackDamge, Vector2 _force, SkillType _skillType, MMInfoCharacter _attackObject) {
		// Drops a pending WakeUp or Idle so that the reaction below decides the next state.
		CancelInvoke();
		InfoDamage infoDamge = ConfigGame.GetDamageAttack_Character (_skillType, _attackDamge, GetComponent<MMDamage> ().damage, _attackObject, gameObject);

		Vector3 posSubHP = Vector3.zero;
		Vector2 sizeCollider = Vector2.zero;
		// With neither collider the size stays zero, and the popup sits exactly at the enemy's
		// local position.
		if (gameObject.GetComponent<CapsuleCollider2D> ()) {
			sizeCollider = gameObject.GetComponent<CapsuleCollider2D> ().size;
		} else if (gameObject.GetComponent<BoxCollider2D> ()) {
			sizeCollider = gameObject.GetComponent<BoxCollider2D> ().size;
		}
		// The popup lands within a quarter width on either side and anywhere from base to top:
		// size (2, 4) gives an x offset of -0.5 to 0.5 and a y offset of 0 to 4.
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
		// Points start as the attack reward and are replaced by the death reward on a kill;
		// AddPoint_R at the end pays them in both branches.
		int addPoint = mmInfoCharacter.infoCharacter.addPoint_attack;
		// isDie makes the death branch run only once, even if more hits land before the object is
		// removed.
		if (mmHpPlayer.GetHP () <= 0 && !mmHpPlayer.isDie) {
			mmHpPlayer.isDie = true;
			addPoint = mmInfoCharacter.infoCharacter.addPoint_die;
			// Force is scaled by 1300 before it reaches the Rigidbody2D, so a _force of (4, 0)
			// becomes (5200, 0).
			gameObject.GetComponent<Rigidbody2D> ().AddForce (_force * 1300);

			string assetBoundleBodyName = string.Empty;
			if (isBoss) {
				assetBoundleBodyName = "Enemy_2014_B_Explosion";
			} else {
				assetBoundleBodyName = "Enemy_2014_Explosion";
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
			// Destroy takes effect at the end of the frame, so the point award below still runs.
			Destroy (this.gameObject);
		} else {
			// SKILL_1002_E_1 pulls toward _kungfuPlayer with a force that grows with the
			// horizontal distance d. With d = 1 and the player to the right, the force is 3720 +
			// 4768 = 8488. With d = 0, both the offset and the direction become negative, giving
			// +4768.
			if (_skillType == SkillType.SKILL_1002_E_1) {
				float distanceAttackPlayer = Mathf.Abs (GameScreen.Instance._kungfuPlayer.transform.position.x - transform.position.x);
				gameObject.GetComponent<Rigidbody2D> ().AddForce (
					new Vector2 ((distanceAttackPlayer * 3720 + (distanceAttackPlayer > 0 ? 4768: -4768))
						* (GameScreen.Instance._kungfuPlayer.transform.position.x - transform.position.x > 0 ? 1 : -1), 0));
			} else {
				gameObject.GetComponent<Rigidbody2D> ().AddForce (_force * 1300);
			}

			// Only the x of _force was mirrored, so this tests the sender's vertical push: none or
			// a downward push plays a hit, and an upward push makes the enemy fall.
			if (_force.y <= 0) {
				Hit();
			} else {
				Fall();
			}
		}
		ButtonController.Instance.AddPoint_R (addPoint);
	}

	/// <summary>
	/// moveBodyObject itself is not changed, so if it is nonzero the next LateUpdate steps by its
	/// whole value.
	/// </summary>
	public void _resetMovingBoy() {
		prevMoveBoyObject = Vector3.zero;
		for (int i = 0; i < listBodyObject.Count; i++) {
			listBodyObject [i].transform.localPosition = Vector3.zero;
		}
	}

	void _runToPlayer()
	{
		// Inside maxAttackRange this does nothing. Beyond it, the enemy faces the player: at x = 5
		// with the player at 0 and unit scale, scale.x turns negative and velocity.x is -0.5.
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

			float velocityY = this.gameObject.GetComponent<Rigidbody2D>().velocity.y;
			this.gameObject.GetComponent<Rigidbody2D>().velocity =  new Vector2(this.gameObject.transform.localScale.x * moveSpeed, velocityY);
		}
		else {
		}

	}

	private void StartAI() {
		AI ();
	}

	public void AI()
	{
		// From any state above 1 this only resets to 0 and waits for the next call.
		if (state <= 1) {

			// Only a distance strictly below maxAttackRange counts as in range; any other distance
			// sets state 2.
			if (getDistanceToPlayer () < maxAttackRange) {
				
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

				// Values 0 and 1 out of 0 to 9 give a 20 percent chance to try an attack; the rest
				// set state 1.
				int randomAttack = Random.Range (0, 10);
				if (randomAttack < 2) {
					// check map de xac dinh tan cong k
					switch (getDistanceFrom2Block ()) {
					case 0:
						setState (1);
						break;
					case 1:
						if(currentScale.x < 0 )
						{
							currentScale.x *= -1; 
						}
						this.gameObject.transform.localScale = currentScale;
						setState (3);
						break;
					case 2:
						if(currentScale.x < 0)
						{
							currentScale.x *= -1; 
						}
						this.gameObject.transform.localScale = currentScale;
						setState (4);
						break;
					case 3:
						if(currentScale.x < 0)
						{
							currentScale.x *= -1; 
						}
						this.gameObject.transform.localScale = currentScale;
						// The upper bound is exclusive, so this is 3 or 4.
						int rdomAttack = Random.Range(3,5);
						setState (rdomAttack);
						break;
					default:
						break;
					}
				} else {
					setState (1);
				}


			} else {
				setState(2);

			}
		}
		else{
			setState(0);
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
		// Holds state 5 for two seconds, then WakeUp sets 6; CancelInvoke drops any earlier timer
		// so only this one remains.
		setState (5);
		CancelInvoke ();
		Invoke ("WakeUp", 2f);
	}

	void WakeUp()
	{
		setState (6);
	}

	void setIdle(float time)
	{
		// Clears the body offset before state 0, then runs AI again through Idle after the given
		// number of seconds.
		_resetMovingBoy();
		setState (0);
		Invoke ("Idle", time);
	}

	void Idle()
	{
		AI ();
	}

	void Run()
	{
		setState (1);
	}
		
	/// <summary>
	/// Faces the player, then adds this enemy's damage, cut to an int, to each other child of
	/// enemysTranform; each of those children must have MMHPPlayer.
	/// </summary>
	void HealAll() {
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

		List<MMHPPlayer> listMmHp = new List<MMHPPlayer> ();
		Transform enemysTranform 	= GameScreen.Instance.enemysTranform;
		for (int i = 0; i < enemysTranform.childCount; i++) {
			if (enemysTranform.GetChild (i).gameObject != gameObject) {
				enemysTranform.GetChild (i).gameObject.GetComponent<MMHPPlayer> ().AddHP ((int)GetComponent<MMDamage> ().damage.Damage);
			}
		}
	}

	public void setGroundContactFalse() {
		isGroundContact = false;
	}

	void Hit()
	{
		CancelInvoke ();

		// The upper bound is exclusive, so this is 5 or 6.
		int rdom = Random.Range(5,7);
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
		// Logs every change, then keeps the Animator's "state" parameter and the field equal.
		Debug.Log("set state = " + _state);
		thisAnimator.SetInteger ("state", _state);
		state = _state;
	}

	public int getDistanceFrom2Block() {
		// Refreshes Player by tag as a side effect.
		Player = GameObject.FindGameObjectWithTag ("Player");
		// Only x is compared: child 0 of AreaBlockObject gives distanceLeft and child 1 gives
		// distanceRight, so it needs at least two children.
		Vector3 BlockPoint = new Vector3 (GameScreen.Instance.map.AreaBlockObject.transform.GetChild (0).transform.position.x, 0, 0);
		Vector3 EnemyPoint = new Vector3 (transform.position.x, 0, 0);
		float distanceLeft = Vector3.Distance (BlockPoint, EnemyPoint);

		BlockPoint = new Vector3 (GameScreen.Instance.map.AreaBlockObject.transform.GetChild (1).transform.position.x, 0, 0);

		float distanceRight = Vector3.Distance (BlockPoint, EnemyPoint);

		// With child 0 at x = -10, child 1 at 10 and the enemy at 3, distanceLeft 13 passes 5.9
		// but distanceRight 7 fails 7.4, so the code is 1.
		if (distanceLeft > 5.9f && distanceRight > 7.4f) {
			return 3;
		} else if (distanceLeft > 5.9f) {
			return 1;
		} else if (distanceRight > 7.4f) {
			return 2;
		} else {
			return 0;
		}
	}


}
