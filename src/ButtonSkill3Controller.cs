/*
 * Runs a point-based skill button: every MAX_POINT points is one stored activation, and up to
 * Max_Count_Active activations can be banked. InitSkill sets the icon and the points per
 * activation, zeroes the points and starts a once-per-second timer that adds talent points while
 * the game is playing. Each use subtracts MAX_POINT. UpdateCurrPoint recomputes the stored count,
 * moves the fill bar and raises HandleChangeR_Point with the new totals.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSkill3Controller : MonoBehaviour
{
	public GameObject iconActive;
	public Image iconSkill;
	public Image iconSkill2;

	public int MAX_POINT;
	public float currPoint;
	public Image objCurrPoint;
	public int count_Active;
	public SkillType buttonSkillType = SkillType.SKILL_R;
	public int Max_Count_Active = 3;
	public float talent_Add_Point_R;

	public GameObject activeSkillEffect;

	#region MM Delegate

	/// <summary>
	/// Listeners get the current points, the points per activation and the stored activations.
	/// </summary>
	public delegate void MMButtonR_ChangePoint (float currPoint, int MAXPOINT, int count_Active);

	#endregion

	#region EVENT

	public event MMButtonR_ChangePoint HandleChangeR_Point;

	#endregion

	void Start ()
	{
		currPoint = 0;
		iconActive.SetActive (false);
	}

	// Update is called once per frame
	void Update ()
	{

	}

	public void InitSkill (int idPlayer, int _maxPoint, float _talent_Add_Point_R)
	{
		SetIconSkill (idPlayer);

		MAX_POINT = _maxPoint;
		talent_Add_Point_R = _talent_Add_Point_R;

		currPoint = 0;
		iconActive.SetActive (false);

		// InvokeRepeating finds the method by its name string, so renaming Talent_AddPoint_R stops
		// the timer.
		InvokeRepeating ("Talent_AddPoint_R", 1.0f, 1.0f);
	}


	public void AddPoint (float _addPoint)
	{
		// Points are capped at Max_Count_Active × MAX_POINT; for example, with a cap of 3 × 100,
		// adding 50 at 280 stops at 300.
		if (currPoint < Max_Count_Active * MAX_POINT) {
			currPoint += _addPoint;
			if (currPoint >= Max_Count_Active * MAX_POINT) {
				currPoint = Max_Count_Active * MAX_POINT;
			}

			if (currPoint >= MAX_POINT) {
				iconActive.SetActive (true);
				// count_Active still holds the old count here because UpdateCurrPoint recomputes
				// it afterwards, so the glow plays only when a new whole activation is reached.
				// For example, going from 180 to 210 points with MAX_POINT 100 gives 2 > 1.
				if ((int)(currPoint / MAX_POINT) > count_Active) {
					ShowActiveSkillEffect ();
				}
			}
			UpdateCurrPoint ();
		}
	}


	public void UpdateCurrPoint ()
	{
		if (currPoint < MAX_POINT) {
			// The bar slides from y = −100 when empty to 0 when one activation is ready; for
			// example, 40 of 100 points puts it at −60. Once an activation is stored, the bar
			// stays at 0.
			float newY = -100 + currPoint * 100 / MAX_POINT;
			if (newY > 0)
				newY = 0;
			
			objCurrPoint.rectTransform.anchoredPosition = new Vector2 (objCurrPoint.rectTransform.anchoredPosition.x, newY);
		} else {
			objCurrPoint.rectTransform.anchoredPosition = new Vector2 (objCurrPoint.rectTransform.anchoredPosition.x, 0);
		}

		// The count is always derived from the points, so it replaces the decrement made in
		// ResetCurrPoint.
		count_Active = (int)(currPoint / MAX_POINT);

		if (HandleChangeR_Point != null) {
			HandleChangeR_Point (currPoint, MAX_POINT, count_Active);
		}
	}

	public void ResetCurrPoint ()
	{
		// Spends one activation's worth of points; if another activation remains, the icon stays
		// on and the glow replays.
		currPoint -= MAX_POINT;
		count_Active--;
		UpdateCurrPoint ();

		if (currPoint < MAX_POINT) {
			iconActive.SetActive (false);
		} else {
			iconActive.SetActive (true);
			ShowActiveSkillEffect ();
		}
	}

	public void TouchSkill ()
	{
		GameScreen.Instance.UpdateCountClick (buttonSkillType);
		// iconActive doubles as the ready flag; CDActiveSkill fires without checking it or the
		// usability check.
		if (ButtonController.Instance.CheckSkillInUse (buttonSkillType) && iconActive.activeSelf) {
			ButtonController.Instance.TouchSkill (buttonSkillType);
			ResetCurrPoint ();
		}
	}

	public void CDActiveSkill ()
	{
		ButtonController.Instance.TouchSkill (buttonSkillType);
		ResetCurrPoint ();
	}

	// Shows the glow effect on the button when the skill can be activated
	public void ShowActiveSkillEffect ()
	{
		activeSkillEffect.SetActive (true);
	}

	public void SetIconSkill (int idPlayer)
	{
		// The skill type picks the letter in the sprite path iconSkill/{idPlayer}_{letter}; any
		// other type falls back to "q".
		string sk = "q";
		if (buttonSkillType == SkillType.SKILL_Q) {
			sk = "q";
		} else if (buttonSkillType == SkillType.SKILL_W) {
			sk = "w";
		} else if (buttonSkillType == SkillType.SKILL_E) {
			sk = "e";
		} else if (buttonSkillType == SkillType.SKILL_R) {
			sk = "r";
		}
		iconSkill.sprite = Resources.Load<Sprite> ("iconSkill/" + idPlayer + "_" + sk);
		iconSkill2.sprite = Resources.Load<Sprite> ("iconSkill/" + idPlayer + "_" + sk);
		iconSkill.SetNativeSize ();
		iconSkill2.SetNativeSize ();
	}

	public void Talent_AddPoint_R ()
	{
		if (ConfigGame.stateGame == GameState.PLAYING && talent_Add_Point_R > 0) {
			AddPoint (talent_Add_Point_R);
		}
	}

	public bool GetButtonSkill_Avaiable ()
	{
		if (iconActive.activeSelf) {
			return true;
		}
		return false;
	}
}
