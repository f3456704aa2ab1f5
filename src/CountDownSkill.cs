/*
 * Tracks two timers for one skill: a combo window that counts taps, and a re-use cooldown that
 * starts when the window ends. actionCd records a tap, and updateCd must be called each frame to
 * advance both timers. endActionCd closes the window and may start the cooldown.
 */
using UnityEngine;

[System.Serializable]
public class CountDownSkill
{
    public string nameSkill;
    public float timeCountDown;
    public float timeCountDownReSkill;
    public float countDownTime;
    public int indexCombo;
    public int maxIndexCombo;

    bool activeCd = false;
    public bool activeCdReSkill = false;

    public float countDownTimeReSkill;

    public int idChieuNow = -1;

    public void updateCd()
    {
        if (activeCd)
        {
            // With timeCountDown at zero this test fails at once, so the window can then only
            // close through maxIndexCombo.
            if (countDownTime < timeCountDown)
            {
                countDownTime += Time.deltaTime;
                if (countDownTime >= timeCountDown)
                {
                    endActionCd();
                }
            }
        }

        if (activeCdReSkill)
        {
            if (countDownTimeReSkill < timeCountDownReSkill)
            {
                countDownTimeReSkill += Time.deltaTime;
                if (countDownTimeReSkill >= timeCountDownReSkill)
                {
                    this.activeCdReSkill = false;
                }
            }
        }
    }

    public void actionCd(int idChieu)
    {
        this.countDownTimeReSkill = 0;
        this.idChieuNow = idChieu;
        if (activeCd)
        {
            indexCombo += 1;
            countDownTime = 0;
        }
        else
        {
            activeCd = true;
            indexCombo += 1;
            countDownTime = 0;
        }

        // Example: with maxIndexCombo 3 the third call reaches 3 and closes the window at once;
        // with maxIndexCombo 0 the first call does.
        if (indexCombo >= maxIndexCombo)
        {
            endActionCd();
        }
    }

    public void endActionCd()
    {
        activeCd = false;
        indexCombo = 0;
        countDownTime = 0;
        idChieuNow = -1;

        // A skill with no combo window or no re-use cooldown never enters cooldown.
        if (timeCountDown != 0 && timeCountDownReSkill > 0)
        {
            activeCdReSkill = true;

        }
        countDownTimeReSkill = 0f;
    }

}
