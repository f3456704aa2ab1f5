/*
 * Runs one playable hero in a 2D fighter, for either a human or an opponent, from input calls or
 * its own AI. An integer state, written to the Animator on every change, gates each action. Update
 * builds velocity from run input, a decaying knockback push and gravity, and it handles landing.
 * LateUpdate then moves the hero through Controller2D, first by the change in the animated body
 * offset and then by velocity. TakeDamge scales damage by talents, subtracts HP, ends the match at
 * zero HP and picks a hit or knock-up state. The spawn methods create projectiles at the hero's
 * position.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player_1006 : MonoBehaviour, ICanTakeDamage, IPlayerController, IAI_PlayerController
{
	/// <summary>
	/// 
	/// AI
	/// 
	/// </summary>

	public bool isAuto;

	/// <summary>
	/// 
	/// Move
	/// 
	/// </summary>
	protected Controller2D controller;
	public bool isRunning;
	/// <summary>
	/// The only field setState writes. States 0–5 cover ground movement and jumps, 6–10 the
	/// normal-attack chain, 11–18 skills and 19 the air attack. Values from 20 up are hit
	/// reactions, with 24 knocked up, 25 landing from it and 26 waking.
	/// </summary>
	private int state;
	/// <summary>
	/// 
	/// Jump
	/// 
	/// </summary>
	private int countJump;

	/// <summary>
	/// 
	/// Body
	/// </summary>
	private Rigidbody2D targetRigid;
	/// <summary>
	/// Its position is the spawn point for the A1, Q, W and jump-attack bullets.
	/// </summary>
	public GameObject bulletContain;
	public GameObject bullet_A_1, bullet_A_5;
	/// <summary>
	/// shoot_W indexes this array by _card, so it needs an entry for every card value that
	/// setStateSkill_W can store.
	/// </summary>
	public GameObject[] W_bullets;


	private _2dxFX_Color obj_role;

	public MMInfoTalent mmInfoTalent;
	[HideInInspector]
	public MMHPPlayer mmHpPlayer;
	[HideInInspector]
	public MMInfoCharacter mmInfoCharacter;

	/// <summary>
	/// The health bar is mirrored to match the hero's facing. Update copies the hero's localScale
	/// to it every frame.
	/// </summary>
	public GameObject hpGroup;

	public void Awake()
	{
		this.controller = GetComponent<Controller2D>();
		obj_role = GetComponentInChildren<_2dxFX_Color>();
		// The colour effect is enabled and then disabled at once, so it starts switched off.
		obj_role.enabled = true;
		obj_role.enabled = false;

		mmInfoTalent = GetComponent<MMInfoTalent>();
		/// Thông tin nhân vật.

		mmInfoCharacter = GetComponent<MMInfoCharacter>();
		mmHpPlayer = GetComponent<MMHPPlayer>();
		///Đặt lại level nhân vật
		if (mmInfoCharacter.characterID.Equals(Config.CURRENT_HERO + ""))
		{
			// IDs are compared as text. A match with the current hero takes the saved hero level,
			// and a match with the opponent takes the opponent's level.
			mmInfoCharacter.SetLevel(Config.GetLevelHero());
			mmHpPlayer.SetLevel(Config.GetLevelHero());
		}
		else if (Config.opponentHero != null && mmInfoCharacter.characterID.Equals(Config.opponentHero.baseId + ""))
		{
			mmInfoCharacter.SetLevel(Config.opponentHero.level);
			mmHpPlayer.SetLevel(Config.opponentHero.level);
		}
		else
		{
			// Any other character starts at level 1. The info and HP components always receive the
			// same level.
			mmInfoCharacter.SetLevel(1);
			mmHpPlayer.SetLevel(1);
		}

		targetRigid = GetComponent<Rigidbody2D>();
	}



	public void Start()
	{
		// The attack-speed talent is a percent, turned into an Animator speed multiplier. For
		// example, 25 gives 25/100 + 1 = 1.25.
		float multi = GetComponent<TalentTree>().Get_Percent_Increase_Attack_Speed() / 100f + 1;
		GetComponent<Animator>().SetFloat("speed", multi);
		moveSpeed = speedRun;

		// These are jump kinematics. With maxJumpHeight 4 and timeToJumpApex 0.4, gravity =
		// -(2*4)/0.16 = -50 and maxJumpVelocity = 50*0.4 = 20.
		gravity = -(2 * maxJumpHeight) / Mathf.Pow(timeToJumpApex, 2);
		maxJumpVelocity = Mathf.Abs(gravity) * timeToJumpApex;
		// With minJumpHeight 1 and gravity -50, this gives sqrt(2*50*1) = 10.
		minJumpVelocity = Mathf.Sqrt(2 * Mathf.Abs(gravity) * minJumpHeight);
		numberOfJumpLeft = numberOfJumpMax;
	}


	/// <summary>
	/// setJump clears this flag, and landing or setGroundContact sets it again. Attack and run
	/// calls read it to choose between air and ground behaviour.
	/// </summary>
	private bool isGroundContact = true;

	private SkillType currentSkill = SkillType.IDLE;
	/// <summary>
	/// 
	/// hieu ung boy han xuong phia duoi
	/// </summary>

	public List<GameObject> listBodyObject = new List<GameObject>();

	[HideInInspector]
	protected Vector3 prevMoveBoyObject = Vector3.zero;
	/// <summary>
	/// LateUpdate moves the root only by the change in this offset since the last frame. It sets
	/// each listBodyObject child to the offset's negative, which cancels the offset the root has
	/// taken on.
	/// </summary>
	public Vector3 moveBodyObject = Vector3.zero;

	private Vector2 input = Vector2.zero;

	private Vector3 velocity = Vector3.zero;

	/// <summary>
	/// A horizontal push from knockback or skill recoil, added on top of run velocity. Update eases
	/// its x back to zero.
	/// </summary>
	private Vector3 velocityAddForce = Vector3.zero;

	public float speedRun = 3f;
	public float speedFlash = 6f;
	/// <summary>
	/// Divides the push to give the smoothing time. A push of 10 fades over about 10/10 = 1 s, and
	/// a push of 5 over 0.5 s.
	/// </summary>
	private float velocityXSpeed = 10;
	protected float moveSpeed;
	private float velocityXSmoothing;
	public float maxJumpHeight;
	public float minJumpHeight;
	public float timeToJumpApex;
	public int numberOfJumpMax;
	protected int numberOfJumpLeft;
	public float gravity;

	[HideInInspector]
	public float maxJumpVelocity;
	[HideInInspector]
	public float minJumpVelocity;

	public void Update()
	{
		if (velocityAddForce.x != 0)
		{
			// Larger pushes fade more slowly. SmoothDamp keeps its rate in velocityXSmoothing
			// between frames.
			var Smooth = Mathf.Abs(velocityAddForce.x / velocityXSpeed);
			velocityAddForce.x = Mathf.SmoothDamp(velocityAddForce.x, 0, ref velocityXSmoothing, Smooth);
		}


		velocity.x = input.x * moveSpeed + velocityAddForce.x;

		// Gravity accumulates every frame. LateUpdate zeroes it when the hero touches a floor or
		// ceiling.
		velocity.y += gravity * Time.deltaTime;

		// The air attack, state 19, holds the hero still and cancels gravity, so the hero hangs in
		// the air.
		if (state == 19)
		{
			velocity.y = 0;
			velocity.x = 0;
		}

		/// Neu dang danh thuong  thi khong duoc di chuyen tren mat dat.
		// Run input is dropped, but a knockback or recoil push still moves the hero.
		if ((isTouchPressA || state >= 6) && state != 19)
		{
			velocity.x = velocityAddForce.x;
		}

		// isJump and isJumpATK are only set in the airborne branch below. So a landing is
		// recognised only after at least one airborne frame in a jump or air-attack state.
		if (controller.collisions.below)
		{
			///Nếu đang nhảy thì khi chạm đất sẽ
			if (isJump || isJumpATK)
			{
				//kiểm tra xem có đánh cú nào trên không k
				//Nếu có thì đặt lại state là đứng trên đất
				if (state == 19 || state == 3
				  || state == 4 || state == 27)
				{

					GameScreen.Instance.SetShowFallDownEffect();

					// State 5 is the landing. This call re-enables the skill buttons that setJump
					// disabled.
					setState(5);


					ButtonController.Instance.SetEnableSkill_Jumping();
					///Reset các biến dung cho Jump
					countJump = 0;
					input = Vector2.zero;

					isJumpATK = false;
					isGroundContact = true;
					isJump = false;
				}
				else if (state == 24)
				{
					// A knocked-up hero landing from a jump goes to state 25 instead of 5.
					setState(25);

					///Reset các biến dung cho Jump
					countJump = 0;
					input = Vector2.zero;

					isJumpATK = false;
					isGroundContact = true;
					isJump = false;
				}
			}
			else if (state == 24 && isfall)
			{
				// Covers a knock-up that did not start with a jump. isfall, set while airborne in
				// state 24, marks it.
				setState(25);

				countJump = 0;


				isfall = false;

				input = Vector2.zero;
				isJumpATK = false;

				isGroundContact = true;
				isJump = false;

			}
		}
		else
		{
			//Kiem tra xem co nhay khi dang danh thuong khong
			if (state == 19)
			{
				isJumpATK = true;
			}
			//Kiem tra xem co nhay hay khong
			else if (state == 3 || state == 4)
			{
				isJump = true;
			}
			if (state == 24)
			{
				isfall = true;
			}
		}

		hpGroup.transform.localScale = this.gameObject.transform.localScale;
	}

	private bool isJump;
	private bool isJumpATK;
	private bool isfall;

	/* API */

	public void setAttack_A()
	{
		//Neu dang ung voi cac trang thai cua attack thi return
		if (state >= 10) return;

		//Neu dang o tren khong.
		if (!isGroundContact)
		{
			// Only one air attack per jump. Update sets isJumpATK while the hero is airborne in
			// state 19, and it stays set until landing.
			if (!isJumpATK)
			{
				//Thi set trang thai danh o tren khong
				setState(19);
			}
		}
		//Neu dang o tren mat dat
		else if (state < 6 || state > 10)
		{
			// State is below 10 here, so only a hero in states 0–5 starts the chain at 6. States
			// 6–9 leave the running chain alone.
			setState(6);
		}
	}
	public void setJump()
	{
		// Neu dang o trang thai danh thuong thi khong the nhay
		if (state >= 10) return;

		// Two jumps are allowed. A count of 0 gives the full jump, 1 gives a lower second jump,
		// and 2 or more is refused until landing resets the count.
		if (countJump > 1) return;

		// Nha nut nhay lan dau tien
		if (countJump == 0)
		{
			//Set trang thai la nhay
			setState(3);


			// Setting the velocity, rather than adding to it, discards any fall speed, so the
			// second jump works mid-fall.
			velocity.y = maxJumpVelocity;
		}
		//Nha nut nhay lan thu 2
		else if (countJump == 1)
		{
			//Set trang thai la nhay lan 2. Khac voi nhay lan dau.
			setState(4);
			velocity.y = minJumpVelocity;
		}
		countJump++;
		isGroundContact = false;


		GameScreen.Instance.SetShowJumpEffect();

		// Skill buttons stay disabled until landing in state 5 re-enables them.
		ButtonController.Instance.SetDisableSkill_Jumping();
	}

	/// <summary>
	/// Each A press adds one. checkNormalCombo advances the chain once this exceeds 1 or A is held,
	/// then resets it to zero.
	/// </summary>
	private int countPressA;

	/// <summary>
	/// Holds 0 or 1, so every second W press triggers the follow-up.
	/// </summary>
	private int countW;

	/// <summary>
	/// While this is set, TakeDamge ignores every hit.
	/// </summary>
	public bool isGod;

	public void SetTouchPressed_A()
	{
		isTouchPressA = true;
		countPressA++;

		if (state >= 10)
			return;

		//Neu dang o tren khong.
		if (!isGroundContact)
		{
			if (!isJumpATK)
			{
				//Thi set trang thai danh o tren khong
				setState(19);
				// Unlike setAttack_A, this marks the air attack at once, so a second tap before
				// the next Update cannot start it again.
				isJumpATK = true;
			}
		}
		//Neu dang o tren mat dat
		else if (state < 6 || state > 10)
		{
			setState(6);
		}


	}
	private void checkCurrentState()
	{
		// States 6 and above are left alone. States 0–5 are decided again from held input: A held
		// resumes the chain, running resumes in the facing direction, and otherwise the hero
		// idles.
		if (state >= 6)
			return;

		if (isTouchPressA)
		{
			setState(6);
		}
		else if (isRunning && !isTouchPressA)
		{
			setState(1);
			if (this.gameObject.transform.localScale.x < 0)
			{
				input = new Vector2(-1, 0);
				moveSpeed = speedRun;

				hpGroup.transform.localScale = new Vector3(-1, 1, 1);
			}
			else
			{
				input = new Vector2(1, 0);
				moveSpeed = speedRun;

				hpGroup.transform.localScale = new Vector3(1, 1, 1);
			}
		}
		else
		{
			setState(0);
		}
	}

	public bool isAnimMove;

	public void setAnimMove(int _isMove)
	{
		// A value of 1 means true, and any other value means false.
		isAnimMove = _isMove == 1 ? true : false;
	}

	private void LateUpdate()
	{
		Vector3 moveBody = Vector3.zero;
		// When the hero faces left, the x change is negated, so an animated forward offset moves
		// the hero forward in either facing.
		if (this.gameObject.transform.localScale.x > 0)
		{
			moveBody = new Vector3(moveBodyObject.x - prevMoveBoyObject.x, moveBodyObject.y - prevMoveBoyObject.y, 0);
		}
		else
		{
			moveBody = new Vector3(-moveBodyObject.x + prevMoveBoyObject.x, moveBodyObject.y - prevMoveBoyObject.y, 0);
		}

		controller.Move(ref moveBody, false);

		for (int i = 0; i < listBodyObject.Count; i++)
		{
			listBodyObject[i].transform.localPosition = new Vector3(-moveBodyObject.x, -moveBodyObject.y, moveBodyObject.z);
		}

		// Stored so the next frame applies only the change, not the whole offset again.
		prevMoveBoyObject = moveBodyObject;


		moveT = velocity * Time.deltaTime;
		controller.Move(ref moveT, input, false);


		// Zeroing vertical speed on contact stops gravity from piling up while grounded or under a
		// ceiling.
		if (controller.collisions.above || controller.collisions.below)
		{
			velocity.y = 0;
		}
	}
	/// <summary>
	/// Clears the stored offset so the next delta is measured from zero. The root is not moved
	/// back.
	/// </summary>
	public void _resetMovingBoy()
	{
		///Reset vi tri nhân vật & boy
		prevMoveBoyObject = Vector3.zero;
		for (int i = 0; i < listBodyObject.Count; i++)
		{
			listBodyObject[i].transform.localPosition = Vector3.zero;
		}
	}
	public Vector3 moveT = Vector3.zero;
	/// <summary>
	/// 
	/// TRIGGER
	/// </summary>
	private bool isOntrigger;
	private void OnTriggerEnter2D(Collider2D coll)
	{

	}

	private void resetJump()
	{
		countJump = 0;
	}
	private void check()
	{
		if (isRunning)
		{
			setState(1);
		}
		else
		{
			setState(0);
		}
	}

	public void setGroundContact()
	{
		isGroundContact = true;
	}

	public void setRunLeft()
	{
		this.gameObject.transform.localScale = new Vector3(-1, 1, 1);

		hpGroup.transform.localScale = new Vector3(-1, 1, 1);

		// Facing flips even during attacks or hits. Movement and state change only in states 0–5
		// with A released.
		if (state >= 24)
			return;

		if (state >= 6)
			return;

		if (isTouchPressA)
			return;
		// In the air the run state is not set, so the jump animation keeps playing while input
		// still steers the hero.
		if (isGroundContact)
		{
			setState(1);
		}

		input = new Vector2(-1, 0);
		moveSpeed = speedRun;
	}
	public void setRunRight()
	{
		this.gameObject.transform.localScale = new Vector3(1, 1, 1);

		hpGroup.transform.localScale = new Vector3(1, 1, 1);

		if (state >= 24)
			return;

		if (state >= 6)
			return;

		if (isTouchPressA)
			return;
		if (isGroundContact)
		{
			setState(1);
		}
		// Mirrors setRunLeft with positive facing and input.
		input = new Vector2(1, 0);
		moveSpeed = speedRun;
	}
	public void setParameterRunning()
	{
		if (state >= 24)
			return;

		if (state >= 6)
			return;

		isRunning = true;
	}

	public void setResetRunning()
	{
		if (state >= 24)
			return;

		if (state >= 6)
			return;
		// The stop animation, state 2, plays only on the ground with A released. Input is cleared
		// either way, so the hero also stops drifting in the air.
		if (isGroundContact && !isTouchPressA)
		{
			setState(2);
		}

		input = Vector2.zero;
		isRunning = false;
	}

	public void setWaitting()
	{

	}

	public void SetTouchRelease_A()
	{
		isTouchPressA = false;
	}

	public void setAttack_Q()
	{
		// Q is refused in states 9–18 except its own state 11. Earlier combo hits, the air attack
		// and hit states do not block it.
		if (state >= 9 && state <= 18 && state != 11)
			return;
		setState(11);
	}

	public void setAttack_W()
	{
		// The first press enters state 12. The second press picks the follow-up from _card: 0
		// gives 16, 1 gives 17, 2 gives 18 and anything else gives 16.
		if (countW == 0)
		{
			setState(12);
			countW++;
		}
		else if (countW == 1)
		{
			countW = 0;
			switch (_card)
			{
				case 0:
					setState(16);
					break;
				case 1:
					setState(17);
					break;
				case 2:
					setState(18);
					break;
				default:
					setState(16);
					break;
			}

		}
	}

	public void setAttack_E()
	{
		if (state >= 9 && state <= 18 && state != 13)
			return;
		setState(13);
	}

	public void setAttack_R()
	{
		if (state >= 9 && state <= 18 && state != 15)
			return;
		setState(15);
	}

	public void setAttack_F()
	{
		// F is stricter than Q, E and R. It is also refused in hit states 24 and above, during
		// jumps (3, 4) and during the air attack (19).
		if (state >= 9 && state <= 18 && state != 14)
			return;
		if (state >= 24)
			return;

		if (state == 3 || state == 4 || state == 19)
			return;
		setState(14);
	}

	public void SetTouchPressed_Q()
	{
	}

	public void SetTouchRelease_Q()
	{

	}

	public void SetTouchPressed_W()
	{
	}

	public void SetTouchRelease_W()
	{
	}

	private void Fall()
	{
		// Invoke finds WakeUp by name, so the hero wakes into state 26 half a second later.
		Invoke("WakeUp", 0.5f);
	}
	private void WakeUp()
	{
		setState(26);
	}
	public void SetTouchPressed_E()
	{
	}

	public void SetTouchRelease_E()
	{

	}

	public bool CheckSkillInUse(SkillType _buttonTypeSkill)
	{
		// Run is always allowed. Jump, Q, W, E and R need states 0–5, idle needs at most 10 and F
		// needs 0–2. W is also allowed in state 12 for its second press, and unknown types give
		// false.
		if (_buttonTypeSkill == SkillType.RUN)
			return true;

		if (_buttonTypeSkill == SkillType.SKILL_JUMP)
		{
			if (state <= 5)
				return true;
		}
		else if (_buttonTypeSkill == SkillType.IDLE)
		{
			if (state <= 10)
				return true;

		}
		else if (_buttonTypeSkill == SkillType.SKILL_Q)
		{
			if (state <= 5)
				return true;
		}
		else if (_buttonTypeSkill == SkillType.SKILL_W)
		{
			if (state <= 5)
				return true;
			else if (state == 12)
				return true;
		}
		else if (_buttonTypeSkill == SkillType.SKILL_E)
		{
			if (state <= 5)
				return true;
		}
		else if (_buttonTypeSkill == SkillType.SKILL_R)
		{
			if (state <= 5)
				return true;
		}
		else if (_buttonTypeSkill == SkillType.SKILL_F)
		{
			if (state <= 2)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Đánh thường & nhaỷ là bỏ qua skill ngay.
	/// </summary>
	/// <returns><c>true</c>, if use skill was checked, <c>false</c> otherwise.</returns>
	private bool CheckUseSkill()
	{
		if (state >= 10)
			return true;

		if (state == 5)
			return true;

		return false;
	}

	public void SetResetSkill(SkillType _buttonTypeSkill)
	{
		//Neu ma skill troi cua W thi reset lai trang thai
		if (_buttonTypeSkill == SkillType.SKILL_W)
		{
			// A W still waiting in state 12 drops back to idle. countW stays at 1 here, so the
			// next W press takes the follow-up branch.
			if (state == 12)
			{
				setState(0);
			}
		}
	}

	public void setIsGod()
	{
		if (!isGod)
		{
			isGod = true;
			GetComponent<Animator>().SetTrigger("isGod");
			// Invulnerability lasts 2 seconds. Calls made while it is active change nothing and do
			// not extend it.
			Invoke("EndIsGod", 2f);
		}
	}

	public void EndIsGod()
	{
		isGod = false;
	}

	public void AddForceBeAttack(Vector2 _addForce)
	{
		// The horizontal part stacks onto the decaying push. The vertical part goes straight into
		// velocity, so a positive y launches the hero.
		velocityAddForce.x += _addForce.x;

		velocity.y += _addForce.y;
	}

	public void TakeDamge(ItemDamage _attackDamge, Vector2 _force, SkillType _skillType, MMInfoCharacter _attackObject)
	{

		if (isGod) return;

		InfoDamage infoDamage = ConfigGame.GetDamageAttack_Character_Player(
		_skillType, _attackDamge, GetComponent<MMDamage>().damage, _attackObject, this.gameObject);
		//Talent khang sat thuong

		if (_attackObject.GetIsBoss())
		{
			float subPercent = mmInfoTalent.GetSub_Percent_Damage_Boss();
			// Resistance is applied and the result rounded up. For example, 37 damage with 20%
			// boss resistance gives ceil(37*0.8) = ceil(29.6) = 30.
			infoDamage.damage = (int)Mathf.Ceil(infoDamage.damage * (1 - subPercent / 100f));

		}
		else
		{
			float subPercent = mmInfoTalent.GetSub_Percent_Damage_Enemy();
			infoDamage.damage = (int)Mathf.Ceil(infoDamage.damage * (1 - subPercent / 100f));

		}


		//Random vi tri


		Vector3 position = Vector3.zero;


		///Xu ly hitbox
		Vector2 area = Vector2.zero;
		if (gameObject.GetComponent<CapsuleCollider2D>())
		{
			area = gameObject.GetComponent<CapsuleCollider2D>().size;
		}
		else if (gameObject.GetComponent<BoxCollider2D>())
		{
			area = gameObject.GetComponent<BoxCollider2D>().size;
		}

		// The popup lands at a random spot within the middle half of the collider width and its
		// full height. With neither a capsule nor a box collider, the area is zero and the popup
		// sits on the hero.
		position.x = this.gameObject.transform.localPosition.x + Random.Range(-area.x / 4, area.x / 4);
		position.y = this.gameObject.transform.localPosition.y + Random.Range(-area.y / 2, area.y / 2);


		SubHPEffect subHP = (SubHPEffect)Instantiate(Resources.Load("Effect/SubHPEffect_HeroHit", typeof(SubHPEffect)), Vector3.zero, Quaternion.identity);
		subHP.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
		subHP.gameObject.transform.localPosition = position;

		subHP.InitSubHP(infoDamage.damage);



		if (GameScreen.Instance.isShowEffect_Effup_Player)
		{
			//SHOW EFFECT UP EFFECT
			Effup_Effup effupEffect = (Effup_Effup)Instantiate(Resources.Load("Effup_effup", typeof(Effup_Effup)), Vector3.zero, Quaternion.identity);
			effupEffect.InitEffup(0);

			effupEffect.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
			effupEffect.gameObject.transform.localPosition = new Vector3(this.gameObject.transform.localPosition.x, this.gameObject.transform.localPosition.y,0);
		}

		mmHpPlayer.SubHP(infoDamage.damage);


		int addPoint = mmInfoCharacter.infoCharacter.addPoint_attack;
		// At zero HP, a hero tagged Player means defeat and any other tag means victory. The
		// method does not return here, so knockback and the hit animation still run.
		if (mmHpPlayer.GetHP() <= 0)
		{
			if (gameObject.tag.Equals("Player"))
			{
				GameScreen.Instance.ShowLosePopup();
			}
			else
			{
				GameScreen.Instance.ShowWinPopup();
			}
		}
		// Every hit that gets past invulnerability passes this character's addPoint_attack to
		// AddPoint_R.
		ButtonController.Instance.AddPoint_R(addPoint);

		GetComponent<Animator>().SetTrigger("beATK");


		// The force is mirrored when the attacker stands to the right, so a positive x always
		// pushes away from the attacker.
		if (transform.position.x < _attackObject.transform.position.x)
		{
			_force.x = _force.x * -1;
		}

		// Flat or downward hits always push. Attack and skill states 6–19 keep playing instead of
		// switching to a hit state.
		if (_force.y <= 0)
		{
			AddForceBeAttack(_force);
			if (state >= 6 && state <= 19)
				return;

			//Anh huong vao` thi do.
			///thay đổi về vị trí
			///Giảm máu. bị đánh lui về vị trí cũ.


			if (_force.x * transform.localScale.x < 0)
			{
				// Integer Random.Range excludes its maximum. A push against the facing, meaning a
				// hit from the front, picks 20 or 21, and otherwise 22 or 23 is picked.
				int _state = Random.Range(20, 22);
				setState(_state);

			}
			else
			{
				int _state = Random.Range(22, 24);

				setState(_state);
			}
		}
		else
		{
			// Upward hits knock the hero up into state 24 with 2 s of invulnerability. States 10,
			// 12, 14 and 15 ignore them entirely, push included.
			if (state == 10
			   || state == 12
			   || state == 14
			   || state == 15
			  )
			{
				return;
			}

			AddForceBeAttack(_force);
			setState(24);


			setIsGod();
		}
	}


	private void setState(int _state)
	{
		this.state = _state;
		// Every change is written to the Animator's integer parameter "state".
		GetComponent<Animator>().SetInteger("state", state);

		if (state == 0)
		{
			currentSkill = SkillType.IDLE;
		}
		else if (state >= 1 && state <= 5)
		{
			currentSkill = SkillType.RUN;
		}
		else if (state >= 6 && state <= 18)
		{

		}
		else
		{
			currentSkill = SkillType.IDLE;
		}
	}

	#region SKILLS
	// attach to attack 
	public GameObject skillRObj;
	public GameObject skillEObj;
	private void useSkillR()
	{
		int scale = this.gameObject.transform.localScale.x <= 0 ? -1 : 1;

		var shadowClone = Instantiate(skillRObj) as GameObject;
		if (transform.tag.Equals("Enemy"))
		{
			// On an enemy-tagged hero, the spawned object and its children are tagged
			// "AttackEnemy".
			Config.AddTagRecursively(shadowClone.transform, "AttackEnemy", 21);
		}
		shadowClone.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, 550);
		shadowClone.transform.localScale = new Vector3(scale, 1, 1);
	}
	private void delete()
	{
		// Unity names instances with a "(Clone)" suffix, so this finds the R object by name. Find
		// returns the first active match.
		var clone = GameObject.Find("ulti_1006(Clone)");
		Destroy(clone);
	}

	private void addForceE()
	{
		int scale = this.gameObject.transform.localScale.x <= 0 ? -1 : 1;
		// A backward recoil. Facing right gives -10, which Update eases to zero over about 1 s.
		velocityAddForce.x = -10 * scale;
	}
	private void useSkillE()
	{
		int scale = this.gameObject.transform.localScale.x <= 0 ? -1 : 1;
		var clone = Instantiate(skillEObj) as GameObject;
		if (transform.tag.Equals("Enemy"))
		{
			Config.AddTagRecursively(clone.transform, "AttackEnemy", 21);
		}
		// Spawned 3.5 units ahead in the facing direction and 2.9 below the hero.
		clone.transform.position = new Vector3(this.transform.position.x + 3.5f * scale, this.transform.position.y - 2.9f, 550);
	}
	private int _card;
	private void setStateSkill_W(int _state)
	{
		// Stores the card that both shoot_W and the W follow-up state in setAttack_W read.
		_card = _state;
	}
	private void shoot_W()
	{
		var bullet = Instantiate(W_bullets[_card]);
		if (transform.tag.Equals("Enemy"))
		{
			Config.AddTagRecursively(bullet.transform, "AttackEnemy", 21);
		}
		bullet.transform.position = new Vector3(bulletContain.transform.position.x, bulletContain.transform.position.y, 510);
		// The bullet is pushed horizontally in the facing direction with no vertical force.
		bullet.transform.GetComponent<Rigidbody2D>().AddForce(new Vector2(this.gameObject.transform.localScale.x <= 0 ? -1000 : 1000, 0));
	}

	public GameObject skillFObject;
	private void skillF()
	{
		currentA5 = Instantiate(skillFObject);
		if (transform.tag.Equals("Enemy"))
		{
			Config.AddTagRecursively(currentA5.transform, "AttackEnemy", 21);
		}
		currentA5.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, 400);
	}


	public void checkNormalCombo()
	{
		if (!isAuto)
		{
			// When A was tapped twice since the last check or is held, the chain advances and
			// loops from 10 back to 6. Otherwise the state is left as it is.
			if (countPressA > 1 || isTouchPressA)
			{
				countPressA = 0;
				if (state == 10)
				{
					setState(6);
				}
				else
				{
					setState(state + 1);
				}
			}
		}
		else
		{
			AI();
		}
	}

	public GameObject Q_bullet;

	private void shoot_Q()
	{
		int scale = this.gameObject.transform.localScale.x <= 0 ? -1 : 1;
		for (int i = 0; i < 3; i++)
		{
			var bullet = Instantiate(Q_bullet);
			if (transform.tag.Equals("Enemy"))
			{
				Config.AddTagRecursively(bullet.transform, "AttackEnemy", 21);
			}
			// Three bullets fan out: i = 0, 1, 2 give vertical offsets of -0.2, 0, +0.2 and upward
			// forces of 300, 0, -300 whichever way the hero faces.
			bullet.transform.position = new Vector3(bulletContain.transform.position.x, bulletContain.transform.position.y - 0.2f * (1 - i), 510);
			bullet.transform.GetComponent<Rigidbody2D>().AddForce(new Vector2(scale * 800, 300 * (1 - i)));
		}
	}

	private void shoot_A1()
	{
		var bullet = Instantiate(bullet_A_1);
		if (transform.tag.Equals("Enemy"))
		{
			Config.AddTagRecursively(bullet.transform, "AttackEnemy", 21);
		}
		bullet.transform.position = new Vector3(bulletContain.transform.position.x, bulletContain.transform.position.y, 510);
		bullet.transform.GetComponent<Rigidbody2D>().AddForce(new Vector2(this.gameObject.transform.localScale.x <= 0 ? -1500 : 1500, 0));
	}
	public float defaultX_bulletA5 = 3.71f;
	private GameObject currentA5;
	private void shoot_A5()
	{
		currentA5 = Instantiate(bullet_A_5);
		if (transform.tag.Equals("Enemy"))
		{
			Config.AddTagRecursively(currentA5.transform, "AttackEnemy", 21);
		}
		int scale = this.gameObject.transform.localScale.x <= 0 ? -1 : 1;
		// Placed defaultX_bulletA5 ahead in the facing direction, and mirrored by flipping the
		// sign of its own x scale.
		currentA5.transform.position = new Vector3(this.transform.position.x + defaultX_bulletA5 * scale, this.transform.position.y - 0.75f, 550);
		currentA5.transform.localScale = new Vector3(currentA5.transform.localScale.x * scale, currentA5.transform.localScale.y, currentA5.transform.localScale.z);
	}
	private void callA5()
	{
		// currentA5 holds whichever of shoot_A5 or skillF ran last. The object needs a
		// Bullet_A_5_1006 component.
		currentA5.GetComponent<Bullet_A_5_1006>().Comeback();
	}

	private void getContactPoint()
	{
	}

	private void shootJumpAttack()
	{
		var bullet = Instantiate(bullet_A_1);
		if (transform.tag.Equals("Enemy"))
		{
			Config.AddTagRecursively(bullet.transform, "AttackEnemy", 21);
		}
		int scale = this.gameObject.transform.localScale.x <= 0 ? -1 : 1;
		bullet.transform.position = new Vector3(bulletContain.transform.position.x, bulletContain.transform.position.y, 510);
		// Fires diagonally down and forward, rotated -36 degrees times the facing.
		bullet.transform.GetComponent<Rigidbody2D>().AddForce(new Vector2(this.gameObject.transform.localScale.x <= 0 ? -1500 : 1500, -1000));
		bullet.transform.localScale = new Vector3(scale, 1, 1);
		bullet.transform.localEulerAngles = new Vector3(0, 0, -36 * scale);
	}
	#endregion
	public bool isTouchPressA;
	/* AUTO AI*/
	void IAI_PlayerController.SetAI_PLayerController(bool _isAI)
	{
		isAuto = _isAI;
	}

	public float rateNormalAtkAI = 0.8f;
	private void AI()
	{
		if (!isAuto)
			return;
		// The AI does nothing in hit states 20 and above.
		if (state >= 20)
			return;

		//Kiem tra xem con quai có trên man chiên sau khong
		// Neu con quai tren man chien sau thi dung lai & cong phu sư danh quai
		if (GameScreen.Instance.enemysTranform.childCount > 0 || Config.online)
		{
			/// Cứ mỗi lần danh thuong sẽ check xem creep nằm bên tay phải hay trái.
			if (!CheckCreepNearestInRightHand())
			{
				// Turns toward the nearest enemy by x. With online play and no enemy children, the
				// check returns false, so the hero turns left.
				setRunLeft();
			}
			else
			{
				setRunRight();
			}

			if (state <= 10)
			{


				// Simulates holding A, so the check that follows always passes.
				isTouchPressA = true;
				if (countPressA > 1 || isTouchPressA)
				{
					countPressA = 0;
					if (state == 10)
					{
						// With rateNormalAtkAI 0.8, a roll up to 80 restarts the chain at 6.
						// Otherwise the first ready skill in the order R, Q, W, E, F is used after
						// dropping to idle. If none is ready, the hero stays in state 10.
						float value_rate = Random.Range(0f, 100f);
						if (value_rate / 100f <= rateNormalAtkAI)
						{
							setState(6);
						}
						else
						{
							if (ButtonController.Instance.checkSkillActive(SkillType.SKILL_R))
							{
								setState(0);
								ButtonController.Instance.buttonSkill_R.TouchSkill();
							}
							else if (ButtonController.Instance.checkSkillActive(SkillType.SKILL_Q))
							{
								setState(0);
								ButtonController.Instance.buttonSkill_Q.TouchSkill();
							}
							else if (ButtonController.Instance.checkSkillActive(SkillType.SKILL_W))
							{
								setState(0);
								ButtonController.Instance.buttonSkill_W.TouchSkill();
								// W needs a second press, which comes 0.25–1.5 s later if the W
								// button is still active.
								Invoke("setSKillWClick", Random.Range(0.25f, 1.5f));
							}
							else if (ButtonController.Instance.checkSkillActive(SkillType.SKILL_E))
							{
								setState(0);
								ButtonController.Instance.buttonSkill_E.TouchSkill();
							}
							else if (ButtonController.Instance.checkSkillActive(SkillType.SKILL_F))
							{
								setState(0);
								ButtonController.Instance.buttonSkill_F.TouchSkill();
							}
						}
					}
					else
					{
						setState(state + 1);
					}
				}
				// In skill states above 10, the AI only steers.
				return;
			}


		}
		else
		{
			// With no enemies left, the hero stops completely on a win and otherwise keeps running
			// right.
			if (ConfigGame.stateGame == ConfigGame.STATE_WIN)
			{
				isTouchPressA = false;
				isRunning = false;

				setState(0);
				input = Vector2.zero;
				velocityAddForce.x = 0;

			}
			else
			{
				isTouchPressA = false;
				setRunRight();
			}
		}
	}
	public void SetShakeCamera()
	{
		GameScreen.Instance.SetShakeCamera();
	}
	private void setSKillWClick()
	{
		if (ButtonController.Instance.checkSkillActive(SkillType.SKILL_W))
		{
			ButtonController.Instance.buttonSkill_W.TouchSkill();
		}
	}
	//Kiem tra xem pet tren man dau co nam ben phai khong
	private bool CheckCreepNearestInRightHand()
	{
		// Nearest is measured by x distance only, and enemies 1000 or more units away are never
		// picked. On ties the earlier child wins, and an enemy at the same x counts as on the
		// right.
		float distance = 1000;
		bool isRightHand = false;
		for (int i = 0; i < GameScreen.Instance.enemysTranform.childCount; i++)
		{

			if (Vector2.Distance(new Vector2(GameScreen.Instance.enemysTranform.GetChild(i).position.x, 0), new Vector2(this.transform.position.x, 0)) < distance)
			{
				distance = Vector2.Distance(new Vector2(GameScreen.Instance.enemysTranform.GetChild(i).position.x, 0), new Vector2(this.transform.position.x, 0));
				if (GameScreen.Instance.enemysTranform.GetChild(i).position.x >= this.transform.position.x)
				{
					isRightHand = true;
				}
				else
				{
					isRightHand = false;
				}
			}
		}
		return isRightHand;
	}
}
