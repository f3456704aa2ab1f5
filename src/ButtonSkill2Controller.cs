/*
 * Runs a charge-based skill button that holds up to Max_Count_Active uses, spends one per
 * activation and refills one use every TimeReload seconds. InitSkill sets both limits and starts
 * with full charges. The reload timer runs in Update only while isTimeReload is set. It starts on
 * the first spend and stops once the charges are full again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSkill2Controller : MonoBehaviour
{

	public Button buttonSkill;
	public SkillType buttonSkillType = SkillType.SKILL_F;
	public Image iconReload;

	public Text txtCounActive;
	[HideInInspector]
	public float TimeReload = 5.0f;
	public int count_Active;
	[HideInInspector]
	public int Max_Count_Active = 3;


	protected float _timeReload;
	protected bool isTimeReload;


	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		// _timeReload climbs from 0 and drives the fill icon; each time it passes TimeReload one
		// charge returns and the timer restarts. For example, with 2 of 3 charges spent, two full
		// periods refill the button.
		if (isTimeReload) {
			_timeReload += Time.deltaTime;
			UpdateTimeReload ();
			if (_timeReload > TimeReload) {
				count_Active++;
				UpdateCountActive ();
				if (count_Active == Max_Count_Active) {
					EndTimeReload ();
				} else {
					SetStartTimeReload ();
				}
			}
		}
	}

	public void InitSkill (float _timeReload, int _countActive)
	{
		TimeReload = _timeReload;
		Max_Count_Active = _countActive;
		count_Active = Max_Count_Active;
		UpdateCountActive ();
	}

	public void TouchSkill ()
	{
		GameScreen.Instance.UpdateCountClick (buttonSkillType);
		// A charge is spent only if ButtonController reports the skill usable and a charge
		// remains.
		if (ButtonController.Instance.CheckSkillInUse (buttonSkillType) && count_Active > 0) {
			ButtonController.Instance.TouchSkill (buttonSkillType);
			count_Active--;
			UpdateCountActive ();
			// The timer starts only when it is not already running, so spending during a reload
			// keeps the progress made so far.
			if (!isTimeReload) {
				isTimeReload = true;
				SetStartTimeReload ();
			}
		}
	}

	/// <summary>
	/// Fires without the usability check that TouchSkill makes.
	/// </summary>
	public void CDActiveSkill ()
	{
		if (count_Active > 0) {
			ButtonController.Instance.TouchSkill (buttonSkillType);
			count_Active--;
			UpdateCountActive ();
			if (!isTimeReload) {
				isTimeReload = true;
				SetStartTimeReload ();
			}
		}
	}

	public void SetStartTimeReload ()
	{
		_timeReload = 0;
		iconReload.gameObject.SetActive (true);
	}

	public void UpdateCountActive ()
	{
		txtCounActive.text = "" + count_Active;
	}

	public void UpdateTimeReload ()
	{
		iconReload.fillAmount = _timeReload / TimeReload;
	}

	public void EndTimeReload ()
	{
		isTimeReload = false;
		iconReload.gameObject.SetActive (false);
	}


	public bool GetButtonSkill_Avaiable ()
	{
		if (count_Active > 0) {
			return true;
		}
		return false;
	}
}
