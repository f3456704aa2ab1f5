/*
 * Shows the offer to multiply a win reward. WinPopup calls InitInfo with the reward type, the
 * multiplier, which action "no" should continue with, and the base value. The popup then shows
 * value × multiplier with a gold or steel sprite. OK hides the popup and starts WinPopup's
 * rewarded ad. No continues to SetNext or SetReplay, and Close only hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class XRewardPopup : MonoBehaviour
{
    private static XRewardPopup instance;
    public static XRewardPopup Instance { get => instance; }

    /// <summary>
    /// The BTN_ values choose the TouchNo branch and the TYPE_ values choose the text and sprite.
    /// The two pairs share numbers but are never compared to each other.
    /// </summary>
    public const int BTN_NO_TOUCH_NEXT = 0;
    public const int BTN_NO_TOUCH_REPLAY = 1;
    public const int TYPE_REWARD_GOLD = 0;
    public const int TYPE_REWARD_STEEL = 1;

    public int typeBtnNO;

    public Text txtMessage;
    public Sprite spriteGold;
    public Sprite spriteSteel;
    public Text txtValue;
    public Image iconValue;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(instance.gameObject);
        }
        instance = this;
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void InitInfo(int _typeReward, int _xReward, int _typeBtnNO, int _value)
    {
        typeBtnNO = _typeBtnNO;

        // A type other than the two constants leaves the text and sprite unchanged. A base of 100
        // with multiplier 3 shows "300".
        if (_typeReward == TYPE_REWARD_GOLD)
        {
            Debug.Log("AAAAAAAA:" + _value * _xReward);
            txtMessage.text = string.Format(LanguageManager.GetText("txtxRewardPopupMessage"), _xReward);
            txtValue.text = string.Empty + _value * _xReward;
            iconValue.sprite = spriteGold;
        }
        else if(_typeReward == TYPE_REWARD_STEEL)
        {
            txtMessage.text = string.Format(LanguageManager.GetText("txtxRewardPopupMessage2"), _xReward);
            txtValue.text = string.Empty + _value * _xReward;
            iconValue.sprite = spriteSteel;
        }
    }

    public void TouchClose()
    {
        gameObject.SetActive(false);
    }

    public void TouchOk()
    {
        // The popup hides before the ad is requested.
        gameObject.SetActive(false);
        WinPopup.Instance.TouchRewardAds();
    }
    public void TouchNo()
    {
        // The popup is not hidden here, because both SetNext and SetReplay load a new scene on
        // every path.
        if (typeBtnNO == BTN_NO_TOUCH_NEXT)
        {
            WinPopup.Instance.SetNext();
        }
        else if (typeBtnNO == BTN_NO_TOUCH_REPLAY)
        {
            WinPopup.Instance.SetReplay();
        }
    }
}
