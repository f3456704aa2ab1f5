/*
 * Drives a DragonBones-animated enemy, optionally registered as a boss, that runs toward the
 * player and picks one of three attacks by distance. The state field is set only from animation
 * start events (0 Idle, 1 run, 2–4 atk1–atk3). Update calls AI every frame while state is 0 or 1,
 * and each completed animation calls AI again to choose the next action. While running, LateUpdate
 * turns the animated offset of targetMoveBody into movement of the whole object. Frame events
 * toggle the attack colliders and play sounds, and hits only reduce HP, with no knockback.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Enemy_2302 : MonoBehaviour, ICanTakeDamage
{
	public UnityArmatureComponent character;


	public SubHPEffect subHPEffectPrefab;

	GameObject Player;
	private int state = 0;
	//1 run;2 attack;3 attack2;4 attack3

	public bool isRun = false;
	/// <summary>
	/// Its animated local x is read each LateUpdate as the distance the run has covered.
	/// </summary>
	public GameObject targetMoveBody;
	private MMHPPlayer mmHpPlayer;
	private MMInfoCharacter mmInfoCharacter;
	_2dxFX_Color obj_role; 

	public bool isBoss  = false;

	/// <summary>
	/// Enabled and disabled together by activeCollider frame events.
	/// </summary>
	public Collider2D[] atkCollider;
	public float moveSpeed = 0.5f;
	public float maxAttackRange = 3f;
	/// <summary>
	/// At or below this distance AI uses atk2; above it and up to maxAttackRange, AI uses atk1 or
	/// atk3.
	/// </summary>
	public float minAttackRange = 1f;

	[Header ("Moving Body")]
	public List<GameObject> listBodyObject = new List<GameObject> ();
	[HideInInspector]
	protected Vector3 prevMoveBoyObject = Vector3.zero;
	public Vector3 moveBodyObject = Vector3.zero;
	public Vector3 velocity = Vector3.zero;
	public Vector3 velocityAddForce = new Vector3 (0f, 0f, 0f);
	private Vector3 currentScale = Vector3.zero;

	// Use this for initialization
	void Start () {
		mmHpPlayer = GetComponent<MMHPPlayer> ();
		mmInfoCharacter = GetComponent<MMInfoCharacter> ();
		Player = GameObject.FindGameObjectWithTag ("Player");

		currentScale = this.transform.localScale;
		if (mmInfoCharacter.GetIsBoss ()) {
			GameScreen.Instance.SetInitBoss (mmInfoCharacter, mmHpPlayer);
		}

		// Listeners are attached before the first Play so that the Idle start event sets state 0.
		character.AddDBEventListener (EventObject.START, this.onAnimationStart);
		character.AddDBEventListener (EventObject.COMPLETE, this.onAnimationComplete);
		character.armature.eventDispatcher.AddDBEventListener (EventObject.FRAME_EVENT, this.onAnimationEnterFrame);

		// Idle plays twice, and its completion then calls AI.
		character.animation.Play ("Idle", 2);
	}
	void Update () {
		if (state <= 1) {
			AI ();
		} 
	}
	void LateUpdate(){
		if (state == 1) {
			moveBodyObject = new Vector3 (targetMoveBody.transform.localPosition.x, 0f, 0f);


			Vector3 velocity_Body = Vector3.zero;
			if (this.gameObject.transform.localScale.x > 0f) {
				// The change in targetMoveBody since the last frame moves the root, mirrored when
				// facing left. Example: x going from 0.2 to 0.5 moves the object +0.3 facing right
				// and −0.3 facing left. The y delta is always zero.
				velocity_Body = new Vector3 (moveBodyObject.x - prevMoveBoyObject.x, +moveBodyObject.y - prevMoveBoyObject.y, 0f);
			} else {
				velocity_Body = new Vector3 (-moveBodyObject.x + prevMoveBoyObject.x, +moveBodyObject.y - prevMoveBoyObject.y, 0f);
			}
			this.transform.position += velocity_Body;
			for (int i = 0; i < listBodyObject.Count; i++) {
				// Body parts are offset by the opposite of the animated travel, so they stay in
				// place relative to the moved root.
				listBodyObject [i].transform.localPosition = new Vector3(-moveBodyObject.x, -moveBodyObject.y, moveBodyObject.z);
			}
			prevMoveBoyObject = moveBodyObject;
		}
	}

	public void TakeDamge(ItemDamage _attackDamge, Vector2 _force, SkillType _skillType, MMInfoCharacter _attackObject){
		// Incoming force is discarded, so this enemy takes no knockback, and the mirroring below
		// acts on a zero vector.
		_force = Vector2.zero;

		InfoDamage mInfoDamage = ConfigGame.GetDamageAttack_Character (_skillType, _attackDamge, this.GetComponent<MMDamage> ().damage, _attackObject, this.gameObject);

		Vector3 actorPosition = Vector3.zero;
		Vector2 sizeCollider = Vector2.zero;
		if (this.gameObject.GetComponent<CapsuleCollider2D> ()) {
			sizeCollider = this.gameObject.GetComponent<CapsuleCollider2D> ().size;
		} else if (this.gameObject.GetComponent<BoxCollider2D> ()) {
			sizeCollider = this.gameObject.GetComponent<BoxCollider2D> ().size;
		}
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
			if (this.transform.position.x < Player.transform.position.x) {
				_force.x *= -1;
			}
		mmHpPlayer.SubHP (mInfoDamage.damage);
		int pointRageGain = mmInfoCharacter.infoCharacter.addPoint_attack;
		// On death the enemy only spawns the die effect and notifies GameScreen. isDie stops a
		// second hit in the same frame from giving rewards twice.
		if (mmHpPlayer.GetHP () <= 0 && !mmHpPlayer.isDie) {
			mmHpPlayer.isDie = true;

			pointRageGain = mmInfoCharacter.infoCharacter.addPoint_die;

			//effector die
			Effect_Die mEffectDie = (Effect_Die)(UnityEngine.Object.Instantiate (UnityEngine.Resources.Load ("Effect/Effect_Die", typeof(Effect_Die)), Vector3.zero, Quaternion.identity));
			mEffectDie.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
			mEffectDie.gameObject.transform.localPosition = new Vector3 (this.gameObject.transform.position.x, this.gameObject.transform.position.y, -5f);
			
			GameScreen.Instance.SetEnemyDie ();
			GameScreen.Instance.SetEnemyDie_2 ();
			GameScreen.Instance.AddExp (mmInfoCharacter.infoCharacter.addExp_die);
			GameScreen.Instance.AddRewardEnemyDie (mmInfoCharacter);

			Destroy (this.gameObject);
		}


		//add rage
		ButtonController.Instance.AddPoint_R (pointRageGain);
	}


	/// <summary>
	/// Returns body parts to the root and zeroes the previous offset. The next LateUpdate delta is
	/// then measured from zero, so a restarted targetMoveBody does not make the object jump.
	/// </summary>
	public void _resetMovingBoy(){
		prevMoveBoyObject = Vector3.zero;
		for (int i = 0; i < listBodyObject.Count; i++) {
			listBodyObject [i].transform.localPosition = Vector3.zero;
		}
	}

	private void onAnimationStart(string type, EventObject eventObject)
	{
		// Names are matched exactly. Any other animation leaves state unchanged but still resets
		// the body.
		if (eventObject.animationState.name == "run") {
			state = 1;
		} else if (eventObject.animationState.name.Equals ("Idle")) {
			state = 0;
		} else if (eventObject.animationState.name.Equals ("atk1")) {
			state = 2;
		} else if (eventObject.animationState.name.Equals ("atk2")) {
			state = 3;
		} else if (eventObject.animationState.name.Equals ("atk3")) {
			state = 4;
		}
		_resetMovingBoy ();
	}

	private void onAnimationComplete(string type, EventObject eventObject){
		_resetMovingBoy ();
		// Every finished animation, including Idle after its two plays, triggers the next
		// decision.
		AI ();
	}

	private void AI(){
		Debug.Log (getDistanceToPlayer ());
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
		if (getDistanceToPlayer () > maxAttackRange) {

			// Run is restarted only when the enemy is not already in the run state or when its
			// single play has ended, so Update's per-frame calls do not restart it every frame.
			if (state != 1) {
				_resetMovingBoy ();
				character.animation.Play ("run", 1);

			}else if(!character.animation.isPlaying){
				_resetMovingBoy ();
				character.animation.Play ("run", 1);
			}
			
		} else if (getDistanceToPlayer () <= maxAttackRange && getDistanceToPlayer () > minAttackRange) {
			_resetMovingBoy ();
			// Mid range picks atk1 or atk3 at even odds, and Damage_2302 is set to the matching
			// multiplier at the same time.
			int _c = UnityEngine.Random.Range (0, 2);
			character.animation.Play (_c == 0 ? "atk1" : "atk3", 1);
			this.GetComponent<Damage_2302> ().SetDamgeSkillType (_c == 0 ? SkillType.SKILL_A_1 : SkillType.SKILL_A_3);
		} else {
			_resetMovingBoy ();
			// Close range always uses atk2, which Damage_2302 scales by rateDamge[1].
			character.animation.Play ("atk2", 1);
			this.GetComponent<Damage_2302> ().SetDamgeSkillType (SkillType.SKILL_A_2);
		}
	}


	private float getDistanceToPlayer(){
		return Vector2.Distance (new Vector2(Player.transform.position.x, Player.transform.position.y),new Vector2(this.transform.position.x, this.transform.position.y));
	}

	private void activeCollider(int _active){
		for (int i = 0; i < atkCollider.Length; i++) {
			// Frame data of 1 enables every attack collider; any other value disables them all.
			atkCollider [i].enabled = _active == 1 ? true : false;
		}
	}

	private void onAnimationEnterFrame(string type, EventObject eventObject)
	{
		// The frame event name selects the action, and any other name is ignored.
		if (eventObject.actionData.name.Equals ("activeCollider")) {
			activeCollider (eventObject.actionData.data.GetInt (0));
		} else if (eventObject.actionData.name.Equals ("setSound")) {
			setSound (eventObject.actionData.data.GetString (0));
		}

	}


	private void setSound(string _sound){
		// The sound name comes straight from the animation's frame data.
		GetComponent<SoundPlayerManager>().playSound(_sound);
	}
}
