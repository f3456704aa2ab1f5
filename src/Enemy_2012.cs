/*
 * Controls an enemy through one state number. setState writes it to both the Animator "state"
 * integer and a field, and AI picks it from the distance to the Player-tagged object. LateUpdate
 * turns the state into movement: while airborne it follows the frame change of moveBodyObject, and
 * while grounded in state 1 it runs at the player and attacks within range. TakeDamge computes the
 * hit, shows effects and applies knockback, then either pays rewards and destroys the enemy or
 * plays a hit or fall state. Timed steps such as WakeUp and Idle run through Invoke, and every hit
 * cancels them.
 */
using System.Collections.Generic;
using UnityEngine;

public class Enemy_2012 : MonoBehaviour, ICanTakeDamage {
	public Animator thisAnimator;
	public SubHPEffect subHPEffectPrefab;

	GameObject Player;

	/// <summary>
	/// Mirrors the Animator "state" integer and is written only by setState. AI acts only at 0 or
	/// 1, and LateUpdate steers toward the player only at 1.
	/// </summary>
	int state = 0;
	public bool isRun = false;
	MMHPPlayer mmHpPlayer;
	MMInfoCharacter mmInfoCharacter;

	_2dxFX_Color obj_role;

	public GameObject bullet1;
	public GameObject bulletContain;
	public bool isBoss =false;
	public bool isAnimMove =false;
	public float animMoveSpeed;

	[Header("Moving Body")]
	public List<GameObject> listBodyObject = new List<GameObject>();
	/// <summary>
	/// Holds moveBodyObject as it was in the previous LateUpdate. The difference between the two is
	/// the step that moves the root while off the ground.
	/// </summary>
	[HideInInspector] protected Vector3 prevMoveBoyObject = Vector3.zero;
	public Vector3 moveBodyObject = Vector3.zero;
	public Vector3 velocity = Vector3.zero;
	public Vector3 velocityAddForce = new Vector3(0f,0f,0f);
	/// <summary>
	/// Copy of the starting localScale. Facing changes only flip the sign of x, so the size is
	/// kept: (2, 2, 1) with the player to the left becomes (-2, 2, 1).
	/// </summary>
	Vector3 currentScale = Vector3.zero;

	public float moveSpeed = 0.5f;
	public float minAttackRange = 1.5f;
	public float maxAttackRange = 3.0f;
	bool isGroundContact = true;

	public void Awake () {
		obj_role = GetComponentInChildren<_2dxFX_Color>();
		obj_role.enabled = true;
		obj_role.enabled = false;
	}

	// Use this for initialization
	void Start () {
		mmHpPlayer = GetComponent<MMHPPlayer>();
		mmInfoCharacter = GetComponent<MMInfoCharacter>();
		// Player is looked up once, so the tagged object must exist when Start runs. Every
		// distance and facing check dereferences it.
		Player = GameObject.FindGameObjectWithTag("Player");
		currentScale = transform.localScale;
		if(mmInfoCharacter.GetIsBoss()){
			GameScreen.Instance.SetInitBoss(mmInfoCharacter,mmHpPlayer);
		}
		AI ();
	}

	void OnCollisionEnter2D(Collision2D coll){
	}
	// Update is called once per frame
	void Update () {
		if(state == 1 && isGroundContact) {
		}
	}
	public void setAnimMove(int _isMove){
		isAnimMove = _isMove == 1? true: false;
	}

	/// <summary>
	/// The x part of the step is negated when the enemy faces left (scale x not positive), so the
	/// animation carries it forward. Example: moveBodyObject.x going from 0.2 to 0.5 gives step x
	/// 0.3 facing right and -0.3 facing left.
	/// </summary>
	void LateUpdate(){
		float _velY = GetComponent<Rigidbody2D>().velocity.y;
		Vector3 _step = Vector3.zero;
		if(gameObject.transform.localScale.x > 0){
			_step = new Vector3(moveBodyObject.x-prevMoveBoyObject.x,moveBodyObject.y - prevMoveBoyObject.y,0);
		} else {
			_step = new Vector3(-moveBodyObject.x+prevMoveBoyObject.x,moveBodyObject.y - prevMoveBoyObject.y,0);
		}
		// Off the ground, the root follows the step and physics velocity is cleared. Without
		// isAnimMove the method returns before prevMoveBoyObject is stored, so the next step spans
		// all skipped frames.
		if(isGroundContact == false){
			if(isAnimMove){
				transform.position += _step;
				GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			} else {
				return;
			}
		} else {
			if(isAnimMove && state == 1){
				if (transform.position.x > Player.transform.position.x){
					if(currentScale.x > 0){
						currentScale.x *= -1;
					}

					gameObject.transform.localScale = currentScale;
				} else {
					if(currentScale.x < 0){
						currentScale.x *= -1;
					}

					gameObject.transform.localScale = currentScale;
				}
				// Velocity x carries both the facing sign and the scale's size: scale x -2 with
				// animMoveSpeed 3 gives -6. Vertical velocity is kept so gravity still applies.
				GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x*animMoveSpeed,_velY);

				if(getDistanceToPlayer() < maxAttackRange){
					Attack();
				}
			}
		}


		for(int i=0; i<listBodyObject.Count; i++){
			listBodyObject[i].transform.localPosition = new Vector3(-moveBodyObject.x,-moveBodyObject.y,moveBodyObject.z);
		}
		prevMoveBoyObject =moveBodyObject;
	}

	public void TakeDamge(ItemDamage _attackDamge, Vector2 _force, SkillType _skillType,MMInfoCharacter _attackObject) {
		// Drops any pending WakeUp or Idle so it cannot change the state after this hit's
		// reaction.
		CancelInvoke();
		InfoDamage _infoDamage = ConfigGame.GetDamageAttack_Character(_skillType,_attackDamge,GetComponent<MMDamage>().damage,_attackObject,gameObject);
		Vector3 pos = Vector3.zero;
		Vector2 _size = Vector2.zero;
		if(gameObject.GetComponent<CapsuleCollider2D>()){
			_size = gameObject.GetComponent<CapsuleCollider2D>().size;
		} else if(gameObject.GetComponent<BoxCollider2D>()){
			_size = gameObject.GetComponent<BoxCollider2D>().size;
		}
		// The popup lands randomly within the middle half of the collider's width and across its
		// height. For size (2, 4), x varies by ±0.5 and y lies 0 to 4 above localPosition. With
		// neither collider type, the size stays zero.
		pos.x = gameObject.transform.localPosition.x + UnityEngine.Random.Range(-_size.x/4f,_size.x/4f);
		pos.y = gameObject.transform.localPosition.y + _size.y/2 + UnityEngine.Random.Range(-_size.y/2f,_size.y/2f);
		if(_infoDamage.isBaoKich == true){
			SubHPEffect _subHpEffect = Instantiate(Resources.Load("Effect/SubHPEffect_BaoKich", typeof(SubHPEffect)), Vector3.zero, Quaternion.identity) as SubHPEffect;
			_subHpEffect.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
			_subHpEffect.gameObject.transform.localPosition = pos;
			_subHpEffect.InitSubHP(_infoDamage.damage);
		} else {
			SubHPEffect _subHpEffect = Instantiate(Resources.Load("Effect/SubHPEffect", typeof(SubHPEffect)), Vector3.zero, Quaternion.identity) as SubHPEffect;
			_subHpEffect.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
			_subHpEffect.gameObject.transform.localPosition = pos;
			_subHpEffect.InitSubHP(_infoDamage.damage);
		}
		if(GameScreen.Instance.isShowEffect_Effup_Enemy){
			Effup_Effup _effup = Instantiate(Resources.Load("Effup_effup", typeof(Effup_Effup)), Vector3.zero, Quaternion.identity) as Effup_Effup;
			_effup.InitEffup();
			_effup.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
			_effup.gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x,gameObject.transform.localPosition.y,0);
		}
			// The push is flipped on x when the enemy is left of the player.
			if(transform.position.x < Player.transform.position.x){
				_force.x *= -1;
			}

		mmHpPlayer.SubHP(_infoDamage.damage);
		int _addPoint = mmInfoCharacter.infoCharacter.addPoint_attack;
		// isDie lets the death branch run only once. Hits that arrive before Destroy takes effect
		// at the end of the frame fall to the else branch and do not pay the rewards again.
		if(mmHpPlayer.GetHP() <= 0 && !mmHpPlayer.isDie){
			mmHpPlayer.isDie = true;
			_addPoint = mmInfoCharacter.infoCharacter.addPoint_die;
			GetComponent<Rigidbody2D>().AddForce(_force * 1300);
			string _assetStr = string.Empty;
			if(isBoss){
				_assetStr = "Enemy_2012_B_Explosion";
			} else {
				_assetStr = "Enemy_2012_Explosion";
			}
			GameObject _explosionPrefab = Config.GetEnemy_AssetBundle(_assetStr);
			MMPlayerExplosion _mmPlayerExplosion = _explosionPrefab.GetComponent<MMPlayerExplosion>();
			MMPlayerExplosion _explosion = Instantiate(_mmPlayerExplosion, gameObject.transform.position, Quaternion.identity);
			_explosion.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
			_explosion.gameObject.transform.localPosition = new Vector3(gameObject.transform.position.x,gameObject.transform.position.y,0);
			_explosion.SetInit();

			Effect_Die _effDie = Instantiate(Resources.Load("Effect/Effect_Die", typeof(Effect_Die)), Vector3.zero, Quaternion.identity) as Effect_Die;
			_effDie.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
			_effDie.gameObject.transform.localPosition = new Vector3(gameObject.transform.position.x,gameObject.transform.position.y,-5);

			GameScreen.Instance.SetEnemyDie();
			GameScreen.Instance.SetEnemyDie_2();
			GameScreen.Instance.AddExp(mmInfoCharacter.infoCharacter.addExp_die);
			GameScreen.Instance.AddRewardEnemyDie(mmInfoCharacter);

			Destroy(gameObject);
		} else{
			if(_skillType == SkillType.SKILL_1002_E_1){
				float _distanceX = Mathf.Abs(GameScreen.Instance._kungfuPlayer.transform.position.x - transform.position.x);
				// Force x is distance × 3720 + 4768, pointed toward the kungfu player, so distance
				// 2 gives 12208. Since _distanceX is an absolute value, the -4768 term applies
				// only at exactly zero distance.
				GetComponent<Rigidbody2D>().AddForce(new Vector2(((((_distanceX * 3720f) + ((_distanceX > 0) ? 4768f : (-4768f)))) * ((GameScreen.Instance._kungfuPlayer.transform.position.x - transform.position.x > 0) ? 1f : -1f)),0f));
			} else {
				GetComponent<Rigidbody2D>().AddForce(_force * 1300);
			}

			// A flat or downward force plays Hit unless the Animator is already in attack state 2
			// or 3. An upward force knocks the enemy down through Fall.
			if(_force.y <= 0){
				if(thisAnimator.GetInteger("state") < 2 || thisAnimator.GetInteger("state") > 3){
					Hit();
				}
			} else {
				Fall();
			}
		}
		ButtonController.Instance.AddPoint_R(_addPoint);
	}
	public void _resetMovingBoy(){
		prevMoveBoyObject = Vector3.zero;
		for(int i=0; i<listBodyObject.Count; i++){
			listBodyObject[i].transform.localPosition = Vector3.zero;
		}
	}
	void _runToPlayer(){
		if(getDistanceToPlayer() > maxAttackRange) {
			if (transform.position.x > Player.transform.position.x){
				if(currentScale.x > 0){
					currentScale.x *= -1;
				}

				gameObject.transform.localScale = currentScale;
			} else {
				if(currentScale.x < 0){
					currentScale.x *= -1;
				}

				gameObject.transform.localScale = currentScale;
			}
			float _velY = GetComponent<Rigidbody2D>().velocity.y;
			GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x*moveSpeed,_velY);
		} else {
			AI();
		}
	}
	void StartAI(){
		AI();
	}
	/// <summary>
	/// Acts only in states 0 or 1. Between minAttackRange (exclusive) and maxAttackRange, the enemy
	/// faces the player and picks state 2 on rolls 0–5 of ten, otherwise state 1. Closer, it takes
	/// state 3. Farther, or exactly at minAttackRange, it runs with state 1.
	/// </summary>
	public void AI () {
		if(state <= 1){
			if(getDistanceToPlayer() <= maxAttackRange && getDistanceToPlayer() > minAttackRange){
				if (transform.position.x > Player.transform.position.x){
					if(currentScale.x > 0){
						currentScale.x *= -1;
					}

					gameObject.transform.localScale = currentScale;
				} else {
					if(currentScale.x < 0){
						currentScale.x *= -1;
					}

					gameObject.transform.localScale = currentScale;
				}
				int _rdVal = Random.Range(0,10);
				if(_rdVal <= 5){
				setState(2);
				} else {
					setState(1);
				}
			} else if(getDistanceToPlayer() < minAttackRange){
				if (transform.position.x > Player.transform.position.x){
					if(currentScale.x > 0){
						currentScale.x *= -1;
					}

					gameObject.transform.localScale = currentScale;
				} else {
					if(currentScale.x < 0){
						currentScale.x *= -1;
					}

					gameObject.transform.localScale = currentScale;
				}
				setState(3);
			} else{
				setState (1);
			}
		}
	}
	void changePos(){
		Vector3 _localPos = gameObject.transform.localPosition;
		gameObject.transform.localPosition = new Vector3(Player.transform.position.x,_localPos.y,_localPos.z);
	}

	void Fall() {
		setState(5);
		CancelInvoke();
		Invoke("WakeUp",2f);
	}

	void WakeUp() {
		setState(6);
	}

	void setIdle(float time) {
		_resetMovingBoy();
		setState(0);
		Invoke("Idle",time);
	}

	void Idle() {
		AI();
	}

	void Run() {
		setState(1);
	}
	void Attack() {
		// The int overload of Random.Range excludes its upper bound, so the result is 2 or 3.
		int _randomVal = UnityEngine.Random.Range(2,4);
		Debug.Log(_randomVal);
		setState(_randomVal);
	}
	public void setGroundContactFalse(){
		isGroundContact = false;
	}

	void Hit() {
		CancelInvoke();
		setState(4);
	}


	float getDistanceToPlayer() {
		return Vector2.Distance(new Vector2(Player.transform.position.x,Player.transform.position.y),new Vector2(transform.position.x,transform.position.y));
	}

	void setTrigger() {
		thisAnimator.SetTrigger("beATK");
	}

	public void setState(int _state) {
		thisAnimator.SetInteger("state",_state);
		state = _state;
	}
	public void jump(){
		gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(0,2000));
	}

	public void shoot_SKill1(){
		GameObject _bullet = Instantiate(bullet1);
		_bullet.transform.position = new Vector3(bulletContain.transform.position.x,bulletContain.transform.position.y,450);
		_bullet.transform.GetComponent<Rigidbody2D>().AddForce(new Vector2(gameObject.transform.localScale.x <= 0 ? -1000 : 1000, UnityEngine.Random.Range(-200f,200f)));
	}
}
