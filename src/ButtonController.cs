/*
 * Turns on-screen button presses into game actions: most touch handlers first check that
 * ConfigGame.stateGame is STATE_PLAYING and then forward to the GameScreen singleton. A static
 * Instance gives other code access to the controller that woke most recently. The run buttons keep
 * runningDriection at -1, 0 or 1 and move the joystick image to match. Two presses of the same run
 * button within 0.25 seconds also act as a press of the F skill button. Skill queries read the
 * assigned skill button components, and the jumping handlers disable and re-enable the Q, W and E
 * buttons through a shared flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonController : MonoBehaviour
{
    public static ButtonController Instance { get { return instance; } }
    private static ButtonController instance;

    public Image btnJoytick;
    /// <summary>
    /// Holds -1 while left is held, 1 while right is held and 0 when idle; each release handler
    /// resets it only when it matches its own side.
    /// </summary>
    private int runningDriection = 0;

    private float timeClickRight;
    private float timeClickLeft;
    /// <summary>
    /// Window in seconds, compared against differences of Time.time, for turning two presses of one
    /// run button into the F skill.
    /// </summary>
    readonly float DoubleClick_Time = 0.25f;
    public ButtonSkillController buttonSkill_W;
    public ButtonSkillController buttonSkill_Q;
    public ButtonSkillController buttonSkill_E;

    public ButtonSkill3Controller buttonSkill_R;
    public ButtonSkill2Controller buttonSkill_F;
    /// <summary>
    /// True only between SetDisableSkill_Jumping2 and the next SetEnableSkill_Jumping, so each
    /// disable is undone at most once.
    /// </summary>
    bool isDiable_PlayerJumping;

    private void Awake()
    {
        // A newer controller wins: the previous one's whole GameObject is destroyed before
        // instance is pointed at this one.
        if (instance != null)
        {
            Destroy(instance.gameObject);
        }
        instance = this;
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void TouchFirstRunLeft()
    {
        if (ConfigGame.stateGame == ConfigGame.STATE_PLAYING)
        {
            runningDriection = -1;
            // Shifts the joystick knob 45 units left of centre to show the held direction; the
            // matching release puts it back at zero.
            btnJoytick.transform.localPosition = new Vector3(-45f, 0f, 0f);

            GameScreen.Instance.SetParameterRunning();

            // Example: a press at Time.time 10.00 after one at 9.80 gives a gap of 0.20, which is
            // under 0.25, so F fires; after one at 9.70 the gap is 0.30 and it does not.
            if (Time.time - timeClickLeft < DoubleClick_Time)
            {
                buttonSkill_F.TouchSkill();
            }
            // Stored after the check, so each press is compared with the previous left press
            // rather than with itself.
            timeClickLeft = Time.time;


            // The direction-specific GameScreen handler runs only while RUN is reported in use;
            // SetParameterRunning above runs either way.
            if (GameScreen.Instance.CheckSkillInUse(SkillType.RUN))
            {
                GameScreen.Instance.TouchFirstRunLeft();
            }
        }
    }
    public void TouchReleaseRunLeft()
    {
        if (ConfigGame.stateGame == ConfigGame.STATE_PLAYING)
        {
            // Undoes the run only if left is still the active direction; if right was pressed in
            // the meantime, this release leaves that run in place.
            if (runningDriection == -1)
            {
                GameScreen.Instance.TouchResetRunning();
                btnJoytick.transform.localPosition = new Vector3(0f, 0f, 0f);
                runningDriection = 0;
            }

            // runningDriection is tested after the reset above, so this fires when the left run
            // was just ended or when no direction was held.
            if (GameScreen.Instance.CheckSkillInUse(SkillType.RUN) && runningDriection == 0)
            {
                GameScreen.Instance.TouchReleaseRunLeft();
            }
        }
    }
    public void TouchPressedRunLeft()
    {

    }

    /// <summary>
    /// Mirror of TouchFirstRunLeft with direction 1, a +45 joystick offset and its own double-press
    /// timer, so alternating left and right presses never trigger F.
    /// </summary>
    public void TouchFirstRunRight()
    {
        if (ConfigGame.stateGame == ConfigGame.STATE_PLAYING)
        {
            runningDriection = 1;
            btnJoytick.transform.localPosition = new Vector3(45f, 0f, 0f);

            GameScreen.Instance.SetParameterRunning();
            if (Time.time - timeClickRight < DoubleClick_Time)
            {
                buttonSkill_F.TouchSkill();
            }

            timeClickRight = Time.time;

            if (GameScreen.Instance.CheckSkillInUse(SkillType.RUN))
            {
                GameScreen.Instance.TouchFirstRunRight();
            }
        }
    }
    /// <summary>
    /// Mirror of TouchReleaseRunLeft for direction 1.
    /// </summary>
    public void TouchReleaseRunRight()
    {
        if (ConfigGame.stateGame == ConfigGame.STATE_PLAYING)
        {
            if (runningDriection == 1)
            {
                GameScreen.Instance.TouchResetRunning();
                btnJoytick.transform.localPosition = new Vector3(0f, 0f, 0f);
                runningDriection = 0;
            }

            if (GameScreen.Instance.CheckSkillInUse(SkillType.RUN) && runningDriection == 0)
            {
                GameScreen.Instance.TouchReleaseRunRight();
            }
        }
    }
    public int GetRunningDirection()
    {
        return runningDriection;
    }
    public void TouchPressedRunRight()
    {

    }

    #region TouchAttack 
    /// <summary>
    /// A first touch of A both starts the attack and tells GameScreen the button is held;
    /// TouchRelease_A ends the hold.
    /// </summary>
    public void TouchFirst_A()
    {
        if (ConfigGame.stateGame == ConfigGame.STATE_PLAYING)
        {
            GameScreen.Instance.Touch_Attack_A();
            GameScreen.Instance.Touch_Pressed_A();
        }
    }
    public void TouchPressed_A()
    {
    }
    public void TouchRelease_A()
    {
        if (ConfigGame.stateGame == ConfigGame.STATE_PLAYING)
        {
            GameScreen.Instance.Touch_Release_A();
        }
    }

    public void Touch_A()
    {
        if (ConfigGame.stateGame == ConfigGame.STATE_PLAYING)
        {
            GameScreen.Instance.Touch_Attack_A();
        }
    }

    public void Touch_W()
    {
        if (ConfigGame.stateGame == ConfigGame.STATE_PLAYING)
        {
            GameScreen.Instance.Touch_Attack_W();
        }
    }

    public void Touch_Q()
    {
        if (ConfigGame.stateGame == ConfigGame.STATE_PLAYING)
        {
            GameScreen.Instance.Touch_Attack_Q();
        }
    }

    public void Touch_E()
    {
        if (ConfigGame.stateGame == ConfigGame.STATE_PLAYING)
        {
            GameScreen.Instance.Touch_Attack_E();
        }
    }
    public void Touch_R()
    {
        if (ConfigGame.stateGame == ConfigGame.STATE_PLAYING)
        {
            GameScreen.Instance.Touch_Attack_R();
        }
    }
    /// <summary>
    /// Passes the points straight to the R skill button with no playing-state check, so it works in
    /// any state.
    /// </summary>
    public void AddPoint_R(int _addPoint)
    {
        buttonSkill_R.AddPoint(_addPoint);
    }
    public void Touch_Jump()
    {
        if (ConfigGame.stateGame == ConfigGame.STATE_PLAYING)
        {
            GameScreen.Instance.Touch_Jump();
        }
    }
    public void Touch_F()
    {
        if (ConfigGame.stateGame == ConfigGame.STATE_PLAYING)
        {
            GameScreen.Instance.Touch_Attack_F();
        }
    }
    #endregion
    /// <summary>
    /// Maps a skill type to its handler, with SKILL_NONE meaning the plain A attack; any type not
    /// listed here does nothing.
    /// </summary>
    public void TouchSkill(SkillType _buttonTypeSkill)
    {
        if (ConfigGame.stateGame == ConfigGame.STATE_PLAYING)
        {
            if (_buttonTypeSkill == SkillType.SKILL_NONE)// => Touch Attack
            {
                Touch_A();
            }
            else if (_buttonTypeSkill == SkillType.SKILL_Q)
            {
                Touch_Q();
            }
            else if (_buttonTypeSkill == SkillType.SKILL_W)
            {
                Touch_W();
            }
            else if (_buttonTypeSkill == SkillType.SKILL_E)
            {
                Touch_E();
            }
            else if (_buttonTypeSkill == SkillType.SKILL_R)
            {
                Touch_R();
            }
            else if (_buttonTypeSkill == SkillType.SKILL_F)
            {
                Touch_F();
            }
            else if (_buttonTypeSkill == SkillType.SKILL_JUMP)
            {
                Touch_Jump();
            }
        }
    }
    /// <summary>
    /// Only Q, W and E are looked up; any other type, or an unassigned button, gives false.
    /// </summary>
    public bool GetActiveSkill(SkillType _buttonTypeSkill)
    {
        if (_buttonTypeSkill == SkillType.SKILL_Q)
        {
            if (buttonSkill_Q != null)
            {
                return buttonSkill_Q.GetSkillActive();
            }
        }
        else if (_buttonTypeSkill == SkillType.SKILL_W)
        {
            if (buttonSkill_W != null)
            {
                return buttonSkill_W.GetSkillActive();
            }
        }
        else if (_buttonTypeSkill == SkillType.SKILL_E)
        {
            if (buttonSkill_E != null)
            {
                return buttonSkill_E.GetSkillActive();
            }
        }
        return false;
    }

    public bool CheckSkillInUse(SkillType _buttonTypeSkill)
    {
        return GameScreen.Instance.CheckSkillInUse(_buttonTypeSkill);
    }

    public void SetDisableSkill_Jumping()
    {
        // Unity's Invoke calls SetDisableSkill_Jumping2 by name after 0.1 seconds, so renaming
        // that method breaks this call without a compile error.
        Invoke("SetDisableSkill_Jumping2", 0.1f);
    }
    public void SetDisableSkill_Jumping2()
    {
        buttonSkill_Q.SetDiableInteractable();
        buttonSkill_W.SetDiableInteractable();
        buttonSkill_E.SetDiableInteractable();
        isDiable_PlayerJumping = true;
    }
    public void SetEnableSkill_Jumping()
    {
        // If this runs within the 0.1 second delay, the flag is still false, so nothing is enabled
        // and the pending disable still applies afterwards.
        if (isDiable_PlayerJumping)
        {
            buttonSkill_Q.SetEnableInteractable();
            buttonSkill_W.SetEnableInteractable();
            buttonSkill_E.SetEnableInteractable();
            isDiable_PlayerJumping = false;

        }
    }


    public void SetTouchPressed_Q()
    {

    }
    public void SetTouchRelease_Q()
    {
    }
    /// <summary>
    /// Only W forwards press and release to GameScreen; the Q and E versions are empty.
    /// </summary>
    public void SetTouchPressed_W()
    {
        GameScreen.Instance.SetTouchPressed_W();
    }
    public void SetTouchRelease_W()
    {
        GameScreen.Instance.SetTouchRelease_W();
    }
    public void SetTouchPressed_E()
    {

    }
    public void SetTouchRelease_E()
    {

    }
    /// <summary>
    /// Unlike GetActiveSkill, this also covers R and F, and returns true when the type is not
    /// listed or its button is unassigned.
    /// </summary>
    public bool checkSkillActive(SkillType skillType)
    {
        if (skillType == SkillType.SKILL_Q)
        {
            if (buttonSkill_Q != null)
            {
                return buttonSkill_Q.GetButtonSkill_Avaiable();
            }
        }
        else if (skillType == SkillType.SKILL_W)
        {
            if (buttonSkill_W != null)
            {
                return buttonSkill_W.GetButtonSkill_Avaiable();
            }
        }
        else if (skillType == SkillType.SKILL_E)
        {
            if (buttonSkill_E != null)
            {
                return buttonSkill_E.GetButtonSkill_Avaiable();
            }
        }
        else if (skillType == SkillType.SKILL_R)
        {
            if (buttonSkill_R != null)
            {
                return buttonSkill_R.GetButtonSkill_Avaiable();
            }
        }
        else if (skillType == SkillType.SKILL_F)
        {
            if (buttonSkill_F != null)
            {
                return buttonSkill_F.GetButtonSkill_Avaiable();
            }
        }
        return true;
    }
}
