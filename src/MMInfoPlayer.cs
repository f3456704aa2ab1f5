/*
 * Binds a player's health, R-skill points, avatar, name and level to a panel. InitInfo subscribes
 * to health changes and, for the local player, to the R button's point event. Other players use
 * the pvp fields here, fed through PVP_Add_Point_R. Both point sources end in HandleChangeR_Point,
 * which sizes the bar and tints the charge icons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MMInfoPlayer : MonoBehaviour
{
    public Image imgHP;
    public Image imgAvatar;
    public Image imgR;

    public List<Image> listActive_R;
    private InfoCharacter infoCharacter;
    private MMHPPlayer mmHpPlayer;

    public Text txtName;
    public Text txtLevel;


    public float pvp_CurrRPoint;
    public int pvp_MAX_POINT;

    void Start()
    {
        // Hidden at start; InitInfo shows the panel at its end.
        this.gameObject.SetActive(false);

    }

    public void InitInfo(MMInfoCharacter _infoCharacter, MMHPPlayer _mmHpPlayer, bool isLocalPlayer, string namePLayer, int levelHero)
    {
        this.infoCharacter = _infoCharacter.infoCharacter;
        this.mmHpPlayer = _mmHpPlayer;
        mmHpPlayer.OnMMHpPlayerChangeHP += HandleMMHpPlayerChangeHP;
        HandleMMHpPlayerChangeHP();

        if (isLocalPlayer)
        {
            ButtonController.Instance.buttonSkill_R.HandleChangeR_Point += HandleChangeR_Point;
        }
        else
        {
            pvp_CurrRPoint = 0;
            pvp_MAX_POINT = 100;
            HandleChangeR_Point(0, 100, 0);
        }
        SetAvatar(infoCharacter.id);

        txtName.text = namePLayer;
        txtLevel.text = "Lv." + levelHero;

        this.gameObject.SetActive(true);
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void SetAvatar(int idPlayer)
    {
        imgAvatar.overrideSprite = Resources.Load<Sprite>("avatar/hp_" + idPlayer);
    }

    public void HandleMMHpPlayerChangeHP()
    {

        // Bar width scales linearly to 200 at full health.
        float scaleX = (mmHpPlayer.GetHP() * 200) / mmHpPlayer.MAXHP;
        imgHP.rectTransform.sizeDelta = new Vector2(scaleX, imgHP.rectTransform.sizeDelta.y);
    }

    public void HandleChangeR_Point(float currPoint, int MAX_POINT, int countActive)
    {
        {
            // Only the part above the last full charge fills the bar, so 250 of 100 gives width
            // 100. A positive exact multiple such as 200 shows a full bar instead of an empty one.
            // MAX_POINT must be non-zero.
            float scaleX = (currPoint % MAX_POINT * 200) / MAX_POINT;
            if ((currPoint % MAX_POINT) == 0 && currPoint > 0)
            {
                scaleX = 200;
            }
            imgR.rectTransform.sizeDelta = new Vector2(scaleX, imgR.rectTransform.sizeDelta.y);

            for (int i = 0; i < listActive_R.Count; i++)
            {
                // The first countActive icons are white and the rest dark grey.
                if (i < countActive)
                {
                    listActive_R[i].color = new Color(1, 1, 1, 1);
                }
                else
                {
                    listActive_R[i].color = new Color(49f / 255, 49f / 255, 49f / 255, 1);
                }
            }

        }
    }

    public void PVP_Add_Point_R(float addPointR)
    {
        pvp_CurrRPoint += addPointR;
        PVP_Update_Point_R();
    }

    public void PVP_Update_Point_R()
    {
        // Full charges are whole multiples of the maximum; for example, 250 / 100 floors to 2.
        int countActiveR = Mathf.FloorToInt(pvp_CurrRPoint / pvp_MAX_POINT);
        HandleChangeR_Point(pvp_CurrRPoint, pvp_MAX_POINT, countActiveR);
    }
}
