/*
 * Controls an enemy whose Animator "state" integer and state field are always set together by
 * setState. Each grounded LateUpdate calls AI, which picks an attack or running from the distance
 * to the Player-tagged object. In state 1 with isAnimMove, LateUpdate also drives the enemy toward
 * the player, and while airborne the root follows the frame change of moveBodyObject. TakeDamge
 * computes the hit, shows effects and applies knockback. It then either pays death rewards and
 * destroys the enemy or plays a hit or fall state.
 */
using System.Collections.Generic;
using UnityEngine;

public class Enemy_2013 : MonoBehaviour, ICanTakeDamage {
	public Animator thisAnimator;
	public SubHPEffect subHPEffectPrefab;

	GameObject Player;

	/// <summary>
	/// Written only by setState. AI changes it only from 0 or 1, and LateUpdate runs toward the
	/// player only at 1.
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
	public float moveSpeed = 0.5f;
	public float minAttackRange = 1.5f;
	public float maxAttackRange = 3.0f;
	[Header("Moving Body")]
	public List<GameObject> listBodyObject = new List<GameObject>();
	/// <summary>
	/// Holds moveBodyObject from the previous LateUpdate; the difference between the two is the
	/// airborne step.
	/// </summary>
	[HideInInspector] protected Vector3 prevMoveBoyObject = Vector3.zero;
	public Vector3 moveBodyObject = Vector3.zero;
	public Vector3 velocity = Vector3.zero;
	public Vector3 velocityAddForce = new Vector3(0f,0f,0f);
	/// <summary>
	/// Copy of the starting localScale. Facing flips only the sign of x, so (2, 2, 1) becomes (-2,
	/// 2, 1) when the player is to the left.
	/// </summary>
	Vector3 currentScale = Vector3.zero;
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
		// Looked up once by tag, so the Player object must exist now. Every distance and facing
		// check uses it.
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

	void LateUpdate(){
		float _velY = GetComponent<Rigidbody2D>().velocity.y;
		Vector3 _step = Vector3.zero;
		// Facing left (scale x not positive) negates the x step so the animation carries the enemy
		// forward. moveBodyObject.x going from 0.2 to 0.5 gives 0.3 facing right and -0.3 facing
		// left.
		if(gameObject.transform.localScale.x > 0){
			_step = new Vector3(moveBodyObject.x-prevMoveBoyObject.x,moveBodyObject.y - prevMoveBoyObject.y,0);
		} else {
			_step = new Vector3(-moveBodyObject.x+prevMoveBoyObject.x,moveBodyObject.y - prevMoveBoyObject.y,0);
		}
		// Airborne with isAnimMove, the root moves by the step and physics velocity is cleared.
		// Otherwise the method returns before prevMoveBoyObject is stored, so a later step spans
		// the skipped frames.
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
				GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x*animMoveSpeed,_velY);

				// AI runs on every grounded frame, running or not, but only changes anything while
				// state is 0 or 1.
				AI();
			} else {
				AI();
			}
		}


		for(int i=0; i<listBodyObject.Count; i++){
			listBodyObject[i].transform.localPosition = new Vector3(-moveBodyObject.x,-moveBodyObject.y,moveBodyObject.z);
		}
		prevMoveBoyObject =moveBodyObject;
	}


	public void TakeDamge(ItemDamage _attackDamge, Vector2 _force, SkillType _skillType,MMInfoCharacter _attackObject) {
		// Cancels a pending WakeUp or Idle so it cannot override this hit's reaction.
		CancelInvoke();
		InfoDamage _infoDamage = ConfigGame.GetDamageAttack_Character(_skillType,_attackDamge,GetComponent<MMDamage>().damage,_attackObject,gameObject);
		Vector3 pos = Vector3.zero;
		Vector2 _size = Vector2.zero;
		if(gameObject.GetComponent<CapsuleCollider2D>()){
			_size = gameObject.GetComponent<CapsuleCollider2D>().size;
		} else if(gameObject.GetComponent<BoxCollider2D>()){
			_size = gameObject.GetComponent<BoxCollider2D>().size;
		}
		// The popup is placed randomly within the middle half of the collider's width and across
		// its height. For size (2, 4), x varies by ±0.5 and y lies 0 to 4 above localPosition.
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
			// Knockback x is mirrored when the enemy is left of the player.
			if(transform.position.x < Player.transform.position.x){
				_force.x *= -1;
			}

		mmHpPlayer.SubHP(_infoDamage.damage);
		int _addPoint = mmInfoCharacter.infoCharacter.addPoint_attack;
		// isDie keeps rewards from being paid twice when hits arrive before Destroy takes effect
		// at the end of the frame.
		if(mmHpPlayer.GetHP() <= 0 && !mmHpPlayer.isDie){
			mmHpPlayer.isDie = true;
			_addPoint = mmInfoCharacter.infoCharacter.addPoint_die;
			GetComponent<Rigidbody2D>().AddForce(_force * 1300);
			string _assetStr = string.Empty;
			if(isBoss){
				_assetStr = "Enemy_2013_B_Explosion";
			} else {
				_assetStr = "Enemy_2013_Explosion";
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
				// Pulls toward the kungfu player with x force distance × 3720 + 4768, so distance
				// 2 gives 12208. The -4768 term applies only at exactly zero distance, because
				// _distanceX is an absolute value.
				GetComponent<Rigidbody2D>().AddForce(new Vector2(((((_distanceX * 3720f) + ((_distanceX > 0) ? 4768f : (-4768f)))) * ((GameScreen.Instance._kungfuPlayer.transform.position.x - transform.position.x > 0) ? 1f : -1f)),0f));
			} else {
				GetComponent<Rigidbody2D>().AddForce(_force * 1300);
			}

			// A flat or downward force plays Hit unless the Animator is already in attack state 2
			// or 3. An upward force leads to Fall.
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
			// Within maxAttackRange this goes straight to an attack state instead of through AI.
			Attack();
		}
	}
	void StartAI(){
		AI();
	}
	/// <summary>
	/// Acts only in states 0 or 1. From minAttackRange to maxAttackRange inclusive, the enemy faces
	/// the player and takes state 2 on rolls 0–5 of ten; on other rolls the state is left unchanged
	/// and AI tries again next grounded frame. Closer, it takes state 3. Farther, it runs with
	/// state 1.
	/// </summary>
	public void AI () {
		if(state <= 1){
			if(getDistanceToPlayer() <= maxAttackRange && getDistanceToPlayer() >= minAttackRange){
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
		// Random.Range with ints excludes the upper bound, so this gives state 2 or 3.
		int _randomVal = UnityEngine.Random.Range(2,4);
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
}
