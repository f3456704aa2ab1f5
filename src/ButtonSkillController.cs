/*
 * Runs a cooldown skill button with a multi-cast window. One activation grants CountActive casts,
 * and each further cast must come within TimeDelayActive seconds. When the casts run out or the
 * window lapses, the TimeDelaySkill cooldown begins. Update ticks both timers down. btnAvaiable is
 * the ready flag: it is cleared when a cooldown starts and set again when the cooldown ends, at
 * which point the glow is shown. GameScreen is told through SetResetSkill each time a cooldown
 * starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSkillController : MonoBehaviour
{
    public SkillType buttonSkillType;
    public Button buttonSkill;
    public Image iconSkill;
    public Image iconDelayActive;
    public Image iconDelaySkill;
    public Text txtDelaySkill;
	/// <summary>
	/// These defaults are replaced by InitSkill.
	/// </summary>
	public float TimeDelaySkill = 20.0f;
	public int CountActive = 1;
	public float TimeDelayActive = 1.0f;

	protected bool _isTimeDelaySkill;
	protected float _timeDelaySkill;
	public float _timeDelayActive;
	/// <summary>
	/// Casts left in the current window; 0 means the next cast opens a new window.
	/// </summary>
	public int _countActive;
	public bool _isDelayActive;
	public GameObject activeSkillEffect;

    bool btnAvaiable = true;

    void Start()
    {
        SetEnableSkill();
    }

    // Update is called once per frame
    void Update()
    {
		// The cooldown counts down from TimeDelaySkill; EndTimeDelaySkill runs on the first frame
		// at or below zero.
		if (_isTimeDelaySkill) {
			if (_timeDelaySkill > 0) {
				_timeDelaySkill -= Time.deltaTime;
				UpdateTimeDelaySkill ();
			} else {
				EndTimeDelaySkill ();
			}
		}

		// When the window lapses the cooldown starts, even if casts remain.
		if (_isDelayActive) {
			if (_timeDelayActive > 0) {
				_timeDelayActive -= Time.deltaTime;
				UpdateTimeDelayActive ();
			} else {
				EndTimeDelayActive ();
				SetStartTimeDelaySkill ();
			}
		}
    }

	public void InitSkill(int idPlayer, float _timeSkill, float _timeDelay, int _countActive){
        SetIconSkill(idPlayer);

        TimeDelaySkill = _timeSkill;
        TimeDelayActive = _timeDelay;
        CountActive = _countActive;
    }

    public void SetDisableSkill()
    {
        btnAvaiable = false;
    }

    public void SetEnableSkill()
    {
        btnAvaiable = true;
    }

	public void SetStartTimeDelaySkill(){

		SetDisableSkill ();
		_timeDelaySkill = TimeDelaySkill;
		if (txtDelaySkill != null) {
			// The first text shows the raw duration; Update then shows it to one decimal place.
			txtDelaySkill.text = "" + _timeDelaySkill;
			txtDelaySkill.gameObject.SetActive (true);
		}
		iconDelaySkill.gameObject.SetActive (true);
		iconDelaySkill.fillAmount = 1.0f;
		_isTimeDelaySkill = true;

		GameScreen.Instance.SetResetSkill (buttonSkillType);
	}

	public void UpdateTimeDelaySkill(){
		if (txtDelaySkill != null)
		{
			txtDelaySkill.text = "" + _timeDelaySkill.ToString("0.0");
		}
		// The fill drains from 1 to 0 over the cooldown.
		iconDelaySkill.fillAmount = _timeDelaySkill / TimeDelaySkill;
	}

	public void EndTimeDelaySkill(){
		_isTimeDelaySkill = false;
		if (txtDelaySkill != null) {
			txtDelaySkill.gameObject.SetActive (false);
		}
		iconDelaySkill.gameObject.SetActive (false);
		SetEnableSkill ();
		ShowActiveSkillEffect ();
	}

	/// <summary>
	/// With CountActive 3, the first cast sets 3 and SetStartTimeDelayActive drops it to 2 and
	/// opens the window. The second cast drops it to 1 and restarts the window. The third drops it
	/// to 0 and starts the cooldown at once. With CountActive 1, the first cast goes straight to
	/// cooldown.
	/// </summary>
	public void SetStartUseSkill(){
		_countActive = CountActive;
		SetStartTimeDelayActive ();
	}

	public void SetStartTimeDelayActive(){
		if (_countActive > 0) {
			_isDelayActive = false;
			iconDelayActive.gameObject.SetActive (false);
			_countActive--;
			if (_countActive == 0) {
				EndTimeDelayActive ();
				SetStartTimeDelaySkill ();
			}else{
				_isDelayActive = true;
				_timeDelayActive = TimeDelayActive;
				iconDelayActive.fillAmount = 1.0f;
				iconDelayActive.gameObject.SetActive (true);
			}
		}
	}

	public void UpdateTimeDelayActive(){
		iconDelayActive.fillAmount = _timeDelayActive / TimeDelayActive;
	}

	public void EndTimeDelayActive(){
		_isDelayActive = false;
		// Zeroing the count drops any casts left, so the next cast opens a fresh window.
		_countActive = 0;
		iconDelayActive.gameObject.SetActive (false);
	}


	public void TouchSkill(){
		// Both checks are read before UpdateCountClick, and the click is counted whether or not
		// the skill fires.
		bool inUse = ButtonController.Instance.CheckSkillInUse (buttonSkillType);
		bool activeSkill = GetSkillActive ();
		GameScreen.Instance.UpdateCountClick (buttonSkillType);
		if (inUse && activeSkill) {
			ButtonController.Instance.TouchSkill (buttonSkillType);

			if (_countActive == 0) {
				SetStartUseSkill ();
			} else {
				SetStartTimeDelayActive ();
			}
		}
	}

	/// <summary>
	/// Fires without the usability and ready checks that TouchSkill makes.
	/// </summary>
	public void CDActiveSkill(){
		ButtonController.Instance.TouchSkill (buttonSkillType);
		if (_countActive == 0) {
			SetStartUseSkill ();
		} else {
			SetStartTimeDelayActive ();
		}
	}

	public bool GetSkillActive(){
		return btnAvaiable;
	}


	public void ShowActiveSkillEffect ()
	{
		activeSkillEffect.SetActive (true);
	}
	public void SetDiableInteractable(){
		buttonSkill.interactable = false;
	}
	public void SetEnableInteractable(){
		buttonSkill.interactable = true;
	}

    public void SetIconSkill(int idPlayer)
    {
        string sk = "q";
        if(buttonSkillType == SkillType.SKILL_Q)
        {
            sk = "q";
        }else if (buttonSkillType == SkillType.SKILL_W)
        {
            sk = "w";
        }else if (buttonSkillType == SkillType.SKILL_E)
        {
            sk = "e";
        }
        else if (buttonSkillType == SkillType.SKILL_R)
        {
            sk = "r";
        }
        iconSkill.sprite = Resources.Load<Sprite>("iconSkill/" + idPlayer + "_" + sk);
        iconSkill.SetNativeSize();
    }

    /// <summary>
    /// Needs both the ready flag and an interactable button, so SetDiableInteractable can block the
    /// skill without touching the cooldown.
    /// </summary>
    public bool GetButtonSkill_Avaiable()
    {
        if (btnAvaiable && buttonSkill.interactable)
        {
            return true;
        }
        return false;
    }
}
