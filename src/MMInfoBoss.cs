/*
 * Shows a boss's avatar, name and health as seven stacked bar segments with a remaining-count
 * label. SetInitBoss subscribes to the health object's change event and draws once. Each later
 * change recomputes which segments show and how wide the partly emptied one is.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MMInfoBoss : MonoBehaviour {

    int NUMBER_HPBOSS = 7;

    public Image imgAvatar;
    public Text txtName;
    public Text txtNumberHpBoss;

    public List<Image> listHpBoss;

    private MMHPPlayer mmHpPlayer;

	// Use this for initialization
	void Start ()
    {
		
	}

    // Update is called once per frame
    void Update()
    {

    }

    public void InitInfoBoss(int idBoss, string name)
    {
        txtName.text = name;
        SetAvatar(idBoss);
    }

    public void SetAvatar(int idPlayer)
    {
        imgAvatar.overrideSprite = Resources.Load<Sprite>("avatar/hp_" + idPlayer);
    }

    public void SetInitBoss (MMHPPlayer _mmHpPlayer)
    {
        mmHpPlayer = _mmHpPlayer;
        mmHpPlayer.OnMMHpPlayerChangeHP += HandleMMHpPlayerChangeHP;
        HandleMMHpPlayerChangeHP();

    }

    public void HandleMMHpPlayerChangeHP ()
    {
        UpdateChangeHpBoss(mmHpPlayer.GetHP(), mmHpPlayer.MAXHP);
        
    }

    public void UpdateChangeHpBoss (float currHP, float maxHP)
    {
        if (currHP == maxHP)
        {
            txtNumberHpBoss.text = "x" + NUMBER_HPBOSS;
        }
        else if (currHP == 0)
        {
            // At zero every segment is hidden, GameScreen is told the boss died, and this panel is
            // deactivated; listHpBoss needs at least seven images.
            for (int i = 0; i < NUMBER_HPBOSS; i++)
            {
                listHpBoss[i].gameObject.SetActive(false);
            }
            GameScreen.Instance.SetBoss_Die();
            txtNumberHpBoss.text = "";
            this.gameObject.SetActive(false);

        }
        else
        {
            float hpPerSegment = maxHP / NUMBER_HPBOSS;
            // Example: maxHP 700 and currHP 250 give 100 per segment, and 250 / 100 = 2, plus 1,
            // gives x3.
            int segmentsLeft = (int)(currHP / hpPerSegment) + 1;
            txtNumberHpBoss.text = "x" + segmentsLeft;

            for (int i = 0; i < NUMBER_HPBOSS; i++)
            {
                if (i < (NUMBER_HPBOSS - segmentsLeft))
                {
                    listHpBoss[i].gameObject.SetActive(false);
                }
                else
                {
                    listHpBoss[i].gameObject.SetActive(true);
                    if (i == (NUMBER_HPBOSS - segmentsLeft))
                    {
                        // Continuing the example: segments 0 to 3 are hidden, and segment 4 holds
                        // 250 - 200 = 50, which gives width 50 × 196 / 100 = 98. Segments 5 and 6
                        // stay shown with their current size.
                        float currHP_ofboss = currHP - (segmentsLeft - 1) * hpPerSegment;

                        float scaleX = (currHP_ofboss * 196) / hpPerSegment;
                        listHpBoss[i].rectTransform.sizeDelta = new Vector2(scaleX, listHpBoss[i].rectTransform.sizeDelta.y);
                    }
                }
            }
        }
    }
}
