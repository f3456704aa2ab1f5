/*
 * Shows one tutorial dialogue line: a speaker portrait picked by the line's id and the message
 * typed out by MMTypeWriter. The typewriter's finished event sets isTouchNext. Until then a tap
 * only goes through TouchSkipHoiThoai, which advances MMTutorial right away. After the text
 * finishes, TouchNextHoiThoai advances it too.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class MMTutorial_HoiThoai : MonoBehaviour
{
    public MMTypeWriter mmTypeWriter;
    public Image iconPlayer;
    public Sprite yindao_1001;
    public Sprite yindao_1002;
    public Sprite yindao_chefu;
    public Sprite yindan_qianlaoban;
    public Sprite yindao_zhaohuanshi;
    public Sprite yindao_1002_jidong;
    public Sprite yindao_2001;
    public Sprite yindao_2005;
    public Sprite yindao_2010;
    public Sprite yindao_2015;
    public Sprite yindao_maoxianren;
    public Sprite yindao_qianlaoban;
    public Sprite yindao_wuda;

    /// <summary>
    /// Becomes true only when the current message has finished typing. It is reset to false for
    /// each new line.
    /// </summary>
    bool isTouchNext;

    // Use this for initialization
    void Start ()
    {
        // Subscribes once, so each message that completes unlocks tapping to continue.
        mmTypeWriter.OnTypeWriter_Finished += OnTypeWriter_Finished;
        isTouchNext = false;
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void SetInfoTutorial_HoiThoai(InfoTutorial_HoiThoai _hoithoai)
    {
        // Picks the portrait whose field name equals the id string. An id with no match keeps the
        // previous sprite.
        if (_hoithoai.id.Equals("yindao_1001"))
        {
            iconPlayer.sprite = yindao_1001;
        }
        else if (_hoithoai.id.Equals("yindao_1002"))
        {
            iconPlayer.sprite = yindao_1002;
        }
        else if (_hoithoai.id.Equals("yindao_chefu"))
        {
            iconPlayer.sprite = yindao_chefu;
        }
        else if (_hoithoai.id.Equals("yindan_qianlaoban"))
        {
            iconPlayer.sprite = yindan_qianlaoban;
        }
        else if (_hoithoai.id.Equals("yindao_zhaohuanshi"))
        {
            iconPlayer.sprite = yindao_zhaohuanshi;
        }
        else if (_hoithoai.id.Equals("yindao_1002_jidong"))
        {
            iconPlayer.sprite = yindao_1002_jidong;
        }
        else if (_hoithoai.id.Equals("yindao_2001"))
        {
            iconPlayer.sprite = yindao_2001;
        }
        else if (_hoithoai.id.Equals("yindao_2005"))
        {
            iconPlayer.sprite = yindao_2005;
        }
        else if (_hoithoai.id.Equals("yindao_2010"))
        {
            iconPlayer.sprite = yindao_2010;
        }
        else if (_hoithoai.id.Equals("yindao_2015"))
        {
            iconPlayer.sprite = yindao_2015;
        }
        else if (_hoithoai.id.Equals("yindao_maoxianren"))
        {
            iconPlayer.sprite = yindao_maoxianren;
        }
        else if (_hoithoai.id.Equals("yindao_qianlaoban"))
        {
            iconPlayer.sprite = yindao_qianlaoban;
        }
        else if (_hoithoai.id.Equals("yindao_wuda"))
        {
            iconPlayer.sprite = yindao_wuda;
        }

        // Cleared before the new message starts, so a tap during typing cannot advance past it.
        isTouchNext = false;

        // Resizes the image to the chosen sprite's pixel size, since portraits may differ in size.
        iconPlayer.SetNativeSize();

        mmTypeWriter.SetMessage(_hoithoai.GetMessage());
    }

    public void OnTypeWriter_Finished()
    {
        isTouchNext = true;
    }


    /// <summary>
    /// Ignored while the message is still typing.
    /// </summary>
    public void TouchNextHoiThoai()
    {
        if (isTouchNext)
        {
            MMTutorial.Instance.TouchNextHoiThoai();
        }
    }

    /// <summary>
    /// Advances regardless of typing state.
    /// </summary>
    public void TouchSkipHoiThoai()
    {
        MMTutorial.Instance.TouchNextHoiThoai();
    }
}
