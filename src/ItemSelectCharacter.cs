/*
 * Shows one hero as an item in a character selection list, using the MMInfoCharacter component on
 * the same GameObject. Start fills in the name with level, combat points, stars and type icon.
 * InitInfo shows the lock and selection state, and SetSelectCharacter makes this hero the current
 * one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemSelectCharacter : MonoBehaviour
{
    public string idHero;
    public Text txtName;
    public GameObject lockObj;
    public GameObject unlockObj;
    public GameObject selectObj;
    [HideInInspector]
    public MMInfoCharacter mmInfoCharacter;
    public Text txtAttack;
    public Image iconType;
    public List<Image> listStars = new List<Image>();
    public List<Sprite> listSpriteType = new List<Sprite>();

    private void Awake()
    {
        // Start, InitInfo and the touch methods all read this without a null check.
        mmInfoCharacter = GetComponent<MMInfoCharacter>();
    }
    // Start is called before the first frame update
    void Start()
    {
        txtName.text = "" + mmInfoCharacter.infoCharacter.GetName();
        int level = Config.GetLevelHero(mmInfoCharacter.infoCharacter.id);
        // A stored level below 1, such as 0, is shown as Lv.1.
        if (level < 1)
        {
            level = 1;
        }
        txtName.text = "" + mmInfoCharacter.infoCharacter.GetName() + " Lv." + level;
        txtAttack.text = "" + Config.GetCombatPointHero(mmInfoCharacter.infoCharacter.id);

        // With 5 star images and star = 3, images 0 to 2 are shown and 3 to 4 hidden.
        for (int i = 0; i < listStars.Count; i++)
        {
            if (i < mmInfoCharacter.infoCharacter.star)
            {
                listStars[i].gameObject.SetActive(true);
            }
            else
            {
                listStars[i].gameObject.SetActive(false);
            }
        }

        // The type value indexes listSpriteType directly, so the list needs a sprite for every
        // type value.
        iconType.sprite = listSpriteType[mmInfoCharacter.infoCharacter.type];
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void InitInfo()
    {
        if (Config.GetHeroUnlock("" + mmInfoCharacter.infoCharacter.id))
        {
            unlockObj.SetActive(true);
            lockObj.SetActive(false);
        }
        else
        {
            unlockObj.SetActive(false);
            lockObj.SetActive(true);
        }

        if (Config.CURRENT_HERO == mmInfoCharacter.infoCharacter.id)
        {
            selectObj.SetActive(true);
        }
        else
        {
            selectObj.SetActive(false);
        }
    }

    public void TouchShowDetailHero()
    {
        SelectCharacterPopup.Instance.TouchShowDetailHeroPopup(mmInfoCharacter);
    }

    /// <summary>
    /// The current hero is set first so that the popup refresh and SetAvatar both read the new
    /// choice.
    /// </summary>
    public void SetSelectCharacter()
    {
        Config.CURRENT_HERO = mmInfoCharacter.infoCharacter.id;
        SelectCharacterPopup.Instance.InitInfo();
        Story1Screen.Instance.SetAvatar();
    }
}
