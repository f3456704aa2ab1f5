/*
 * Runs an Animator-driven melee enemy that walks toward the tagged player, lunges when close and
 * reacts to hits. The private state integer mirrors the Animator's "state" parameter: 0 Idle, 1
 * Run, 2 Attack, 3–4 Hit, 7–8 Fall and 10 WakeUp. Start calls AI once, and Update moves the enemy
 * only while state is 1. Timers scheduled with Invoke move it between states, and CancelInvoke in
 * AI, Hit, Idle, setIdle and TakeDamge clears whatever is pending.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DragonBones;

public class Enemy_2049 : MonoBehaviour, ICanTakeDamage {

	public Animator thisAnimator;
	public float moveSpeed = 0.5f;
	public float maxAttackRange = 1.5f;

	public SubHPEffect subHPEffectPrefab;

	GameObject Player;
	/// <summary>
	/// Kept in step with the Animator parameter. AI acts only while this is 0 or 1.
	/// </summary>
	private int state = 0;

	public bool isRun = false;
	private MMHPPlayer mmHpPlayer;
	_2dxFX_Color obj_role; 

	private MMInfoCharacter mmInfoCharacter;

	[Header ("Moving Body")]
	public List<GameObject> listBodyObject = new List<GameObject> ();
	[HideInInspector]
	protected Vector3 prevMoveBoyObject = Vector3.zero;
	public Vector3 moveBodyObject = Vector3.zero;
	public Vector3 velocity = Vector3.zero;
	public Vector3 velocityAddForce = new Vector3 (0f, 0f, 0f);
	/// <summary>
	/// Cached at Start. Only the sign of x is flipped to face the player, so the configured size is
	/// kept.
	/// </summary>
	private Vector3 currentScale = Vector3.zero;


	public void Awake(){
		obj_role = this.GetComponentInChildren<_2dxFX_Color> ();
		obj_role.enabled = true;
		obj_role.enabled = false;
	}

	// Use this for initialization
	void Start () {
		mmHpPlayer = GetComponent<MMHPPlayer> ();
		mmInfoCharacter = GetComponent<MMInfoCharacter> ();
		Player = GameObject.FindGameObjectWithTag ("Player");

		currentScale = this.transform.localScale;

		// AI reads Player's position, so an object tagged "Player" must exist when this enemy
		// starts.
		AI ();
	}

	// Update is called once per frame
	void Update () {
		if (state == 1) {
			_runToPlayer ();
		}
	}


	public void TakeDamge(ItemDamage _attackDamge, Vector2 _force, SkillType _skillType, MMInfoCharacter _attackObject){
		// Clears any pending WakeUp, Idle or AI timer, so a hit interrupts whatever was scheduled.
		this.CancelInvoke ();

		// Combines the attacker's damage with this enemy's own MMDamage stats. The result carries
		// the final number and whether the hit was BaoKich.
		InfoDamage mInfoDamage = ConfigGame.GetDamageAttack_Character (_skillType, _attackDamge, this.GetComponent<MMDamage> ().damage, _attackObject ,this.gameObject);

		Vector3 actorPosition = Vector3.zero;
		Vector2 sizeCollider = Vector2.zero;
		if (this.gameObject.GetComponent<CapsuleCollider2D> ()) {
			sizeCollider = this.gameObject.GetComponent<CapsuleCollider2D> ().size;
		}else if(this.gameObject.GetComponent<BoxCollider2D> ()){
			sizeCollider = this.gameObject.GetComponent<BoxCollider2D> ().size;
		}
		// The floating number spawns at a random point over the collider: x within a quarter width
		// either side, y from the base up to the full height. Example: size (1, 2) gives an x
		// offset of −0.25..0.25 and a y offset of 0..2. With neither collider present, both
		// offsets are zero.
		actorPosition.x = this.gameObject.transform.localPosition.x + UnityEngine.Random.Range (-sizeCollider.x/4f, sizeCollider.x/4f);
		actorPosition.y = this.gameObject.transform.localPosition.y +sizeCollider.y/2f + UnityEngine.Random.Range (-sizeCollider.y/2f, sizeCollider.y/2f);

		//effect sub hp
		if (mInfoDamage.isBaoKich) {
			SubHPEffect effectSubHP_BaoKich = (SubHPEffect)(UnityEngine.Object.Instantiate (UnityEngine.Resources.Load ("Effect/SubHPEffect_BaoKich", typeof(SubHPEffect)), Vector3.zero, Quaternion.identity));
			effectSubHP_BaoKich.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
			effectSubHP_BaoKich.gameObject.transform.localPosition = actorPosition;
			effectSubHP_BaoKich.InitSubHP (mInfoDamage.damage);
		} else {
			SubHPEffect effectSubHP = (SubHPEffect)(UnityEngine.Object.Instantiate (UnityEngine.Resources.Load ("Effect/SubHPEffect", typeof(SubHPEffect)), Vector3.zero, Quaternion.identity));
			effectSubHP.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
			effectSubHP.gameObject.transform.localPosition = actorPosition;
			effectSubHP.InitSubHP (mInfoDamage.damage);
		}

		//effect thanh mau quai
		if (GameScreen.Instance.isShowEffect_Effup_Enemy) {
			Effup_Effup mEffup = (Effup_Effup)(UnityEngine.Object.Instantiate (UnityEngine.Resources.Load ("Effup_effup", typeof(Effup_Effup)), Vector3.zero, Quaternion.identity));
			mEffup.InitEffup ();
			mEffup.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
			mEffup.gameObject.transform.localPosition = new Vector3(this.gameObject.transform.localPosition.x, this.gameObject.transform.localPosition.y , 0f);

		}
			// Knockback is mirrored when the enemy is left of the player.
			if (this.transform.position.x < Player.transform.position.x) {
				_force.x *= -1;
			}
		mmHpPlayer.SubHP (mInfoDamage.damage);
		// Rage given to the player defaults to the per-hit amount and is replaced by the death
		// amount below.
		int pointRageGain = mmInfoCharacter.infoCharacter.addPoint_attack;
		// isDie stops a second hit in the same frame from running the death rewards twice, because
		// Destroy only takes effect at the end of the frame.
		if (mmHpPlayer.GetHP () <= 0 && !mmHpPlayer.isDie) {
			mmHpPlayer.isDie = true;

			pointRageGain = mmInfoCharacter.infoCharacter.addPoint_die;
			// The force is the mirrored skill force times 1300. Example: (4, 9) on an enemy left
			// of the player becomes (−5200, 11700).
			this.gameObject.GetComponent<Rigidbody2D> ().AddForce (_force * 1300);
			// The explosion prefab comes from an asset bundle, unlike the Resources-loaded
			// effects. Its local position is set to this enemy's world position under the effect
			// parent.
			GameObject explosionPrefab = Config.GetEnemy_AssetBundle ("Enemy_2049_Explosion");
			MMPlayerExplosion thisMMPlayerExplosion =	explosionPrefab.GetComponent<MMPlayerExplosion> ();
			MMPlayerExplosion MMPlayerExplosionObj = Instantiate (thisMMPlayerExplosion, this.gameObject.transform.position, Quaternion.identity);
			MMPlayerExplosionObj.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
			MMPlayerExplosionObj.gameObject.transform.localPosition = new Vector3 (this.gameObject.transform.position.x, this.gameObject.transform.position.y, 0);
			MMPlayerExplosionObj.SetInit ();


			//effector die
			Effect_Die mEffectDie = (Effect_Die)(UnityEngine.Object.Instantiate (UnityEngine.Resources.Load ("Effect/Effect_Die", typeof(Effect_Die)), Vector3.zero, Quaternion.identity));
			mEffectDie.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
			mEffectDie.gameObject.transform.localPosition = new Vector3 (this.gameObject.transform.position.x, this.gameObject.transform.position.y, -5f);

			GameScreen.Instance.SetEnemyDie ();
			GameScreen.Instance.SetEnemyDie_2 ();
			GameScreen.Instance.AddExp (mmInfoCharacter.infoCharacter.addExp_die);
			GameScreen.Instance.AddRewardEnemyDie (mmInfoCharacter);

			// Destruction is deferred to the end of the frame, so the rage award after this branch
			// still runs.
			Destroy (this.gameObject);
		} else {
			// No knockback is applied while the Animator state is 4 to 8. States 0–3 and 10 are
			// still pushed.
			if (thisAnimator.GetInteger ("state") < 4 || thisAnimator.GetInteger ("state") > 8) {
				this.gameObject.GetComponent<Rigidbody2D> ().AddForce (_force * 1300);
			}
			// A horizontal or downward force plays a hit reaction, while any upward component
			// knocks the enemy down instead.
			if (_force.y <= 0) {
				Hit ();
			} else {
				Fall ();
			}
		}
		ButtonController.Instance.AddPoint_R (pointRageGain);
	}


	private void _runToPlayer(){
		thisAnimator.SetInteger ("state", 1);
		// Outside attack range the enemy faces the player and walks. Once inside, control passes
		// to AI, which then attacks.
		if (getDistanceToPlayer () > maxAttackRange) {
			if (this.transform.position.x > Player.transform.position.x) {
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
			// Speed is multiplied by localScale.x, so its sign gives the direction. Example: scale
			// −2 with moveSpeed 0.5 gives a velocity of −1.
			this.gameObject.GetComponent<Rigidbody2D> ().velocity = this.gameObject.transform.localScale.x * moveSpeed * new Vector2 (1, 0);
		} else {
			AI ();
		}
	}

	private void StartAI(){

		InvokeRepeating ("AI", 1f, 0.5f);
	}

	/// <summary>
	/// AI attacks within twice maxAttackRange, a wider distance than the one at which running
	/// stops. From state 1 it only attacks, and from state 0 it may also start running.
	/// </summary>
	private void AI(){
		this.CancelInvoke ();
		if (state <= 1) {
			if (getDistanceToPlayer () <= maxAttackRange * 2) {
				if (this.transform.position.x > Player.transform.position.x) {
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
			} else if(state == 0){
				Run ();
			}
		}
	}

	/// <summary>
	/// Moves the enemy horizontally onto the player's x while keeping its own y and z.
	/// </summary>
	private void changePos(){
		Vector3 currentEnemyPos = this.gameObject.transform.localPosition;
		this.gameObject.transform.localPosition = new Vector3(Player.transform.position.x, currentEnemyPos.y, currentEnemyPos.z);
	}

	private void Fall(){
		// Range(0, 2) on ints excludes 2, so each fall animation is picked half the time.
		int _c = UnityEngine.Random.Range (0, 2);
		if (_c == 0) {
			thisAnimator.SetInteger ("state", 7);
			state = 7;
		} else {
			thisAnimator.SetInteger ("state", 8);
			state = 8;
		}
		// After two seconds, WakeUp switches to state 10.
		Invoke ("WakeUp", 2f);
	}

	private void WakeUp(){
		thisAnimator.SetInteger ("state", 10);
		state = 10;
	}

	private void setIdle(float time){
		this.CancelInvoke ();
		Invoke ("Idle", time);
	}

	private void Idle(){
		thisAnimator.SetInteger ("state", 0);
		state = 0;
		this.CancelInvoke ();
		// Restarts AI after 0.1 s, repeating every 0.5 s until something calls CancelInvoke.
		this.InvokeRepeating ("AI", 0.1f, 0.5f);
	}

	private void Run(){
		thisAnimator.SetInteger ("state", 1);
		state = 1;
	}

	private void Attack(){
		thisAnimator.SetInteger ("state", 2);
		state = 2;
		Vector2 _force;
		float _distanceToPlayer = 0f;
		// Lunge strength grows with distance but is capped at maxAttackRange, and its direction
		// follows the sign of currentScale. Example: distance 1 gives (±1, 6)×2500 = (±2500,
		// 15000), and any distance over 1.5 gives (±3750, 15000) with the default range.
		if (getDistanceToPlayer () > maxAttackRange) {
			_distanceToPlayer = maxAttackRange;
		} else {
			_distanceToPlayer = getDistanceToPlayer ();
		}
		if (currentScale.x < 0) {
			_force = new Vector2 (-_distanceToPlayer, 6);
		} else {
			_force = new Vector2 (_distanceToPlayer, 6);
		}
		this.gameObject.GetComponent<Rigidbody2D> ().AddForce (_force * 2500);
	}

	private void Hit(){
		this.CancelInvoke ();
		// Each of the two hit animations is chosen half the time.
		int _c = UnityEngine.Random.Range (0, 2);
		if (_c == 0) {
			thisAnimator.SetInteger ("state", 3);
			state = 3;
		} else if (_c == 1) {
			thisAnimator.SetInteger ("state", 4);
			state = 4;
		}
	}

	private float getDistanceToPlayer(){
		return Vector2.Distance (new Vector2(Player.transform.position.x, Player.transform.position.y),new Vector2(this.transform.position.x, this.transform.position.y));
	}

	/// <summary>
	/// Sets the Animator parameter and the field together so the two never drift apart.
	/// </summary>
	public void setState(int _state){
		thisAnimator.SetInteger ("state", _state);
		state = _state;
	}
}
