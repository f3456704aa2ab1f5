/*
 * Builds the hero selection popup and keeps its gold, gem and energy labels current. Start fills
 * the level labels and greys out locked heroes. It then moves unlocked toggles ahead of locked
 * ones and lays them out in that order. Finally it checks the toggle whose name matches
 * Config.CURRENT_HERO, scrolls to it and calls choiceHero. When the user picks another tab,
 * ChangeTab stores the new hero id and calls choiceHero again. Update copies the energy text from
 * EnergyCount on every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BasicPopup : MonoBehaviour
{
	public BetterToggleGroup selectHeroTab;
    public ScrollRect scrollListHero;
	private InfoCharacter infoCurrentCharacter;

	public Text gold;
	public Text gem;
    public Text energy;
    public Text energyNextTime;

    public Text[] listLevelHero;

    public System.Action choiceHero;

    public List<Toggle> listToggleHero = new List<Toggle>();

    public List<Image> listImageHero = new List<Image>();

    public Material gray;

    // Use this for initialization
    void Start()
    {
        string heroId = "" + Config.CURRENT_HERO;

        UpdateBalance();

        for (int i = 0; i < listLevelHero.Length; i++)
        {
            // Each level label's object name is parsed as the hero id, so these names must be
            // integers.
            listLevelHero[i].text = "" + Config.GetLevelHero(int.Parse(listLevelHero[i].name));
        }

        // The loop starts at 1, so the first toggle is never checked or greyed. The others are
        // enabled and shown normally when unlocked, or disabled and given the gray material when
        // locked, using listImageHero at the same index.
        for (int i = 1; i < listToggleHero.Count; i++)
        {
            Toggle _toggle = listToggleHero[i];

            if (Config.GetHeroUnlock(_toggle.name))
            {
                _toggle.enabled = true;

                listImageHero[i].material = null;
            }
            else
            {
                _toggle.enabled = false;

                listImageHero[i].material = gray;
            }
        }

        // Moves unlocked heroes up the list. At each locked slot i, the first unlocked toggle
        // found after it is pulled into slot i, so [A, locked, unlocked] becomes [A, unlocked,
        // locked]. The last slot is skipped because nothing can follow it.
        for (int i = 1; i < listToggleHero.Count; i++)
        {
            Toggle _toggle = listToggleHero[i];

            if (Config.GetHeroUnlock(_toggle.name) == false && i != listToggleHero.Count - 1)
            {
                for (int j = i + 1; j < listToggleHero.Count; j++)
                {
                    if (Config.GetHeroUnlock(listToggleHero[j].name))
                    {
                        Toggle _toggleNext = listToggleHero[j];

                        listToggleHero.RemoveAt(j);

                        listToggleHero.Insert(i, _toggleNext);

                        break;
                    }
                }
            }
        }
        for (int i = 0; i < listToggleHero.Count; i++)
        {
            Toggle _toggle = listToggleHero[i];

            // Stacks the toggles 170 units apart, starting at y=271. For example, i=2 gives 271 -
            // 340 = -69.
            _toggle.transform.localPosition = new Vector3(0, 271 - i * 170, 0);

            if (_toggle.name.Equals(heroId))
            {
                _toggle.isOn = true;

                if (i == 0)
                {
                    scrollListHero.verticalNormalizedPosition = 1;
                }
                else
                {
                    // Scrolls toward the selected hero. With i=2 and 6 children under the group,
                    // the position is 1 - 3/6 = 0.5.
                    scrollListHero.verticalNormalizedPosition = 1 - (i + 1) / (float)selectHeroTab.transform.childCount;
                }
            }
        }

        if(choiceHero != null)
        {
            choiceHero();
        }
    }

	void Update()
	{
        //energy
        energy.text = EnergyCount.Instance.countTimeInfo;
        energyNextTime.text = EnergyCount.Instance.nextTimeInfo;
    }

    
    public void ChangeTab()
    {
        // The active toggle's name is taken as the hero id. Unlike Start, this calls choiceHero
        // without a null check, so it expects choiceHero to be assigned.
        Config.CURRENT_HERO = int.Parse(selectHeroTab.Active().name);

        choiceHero();
    }

	/// <summary>
	/// Asks any Story1Screen in the scene to refresh its avatar and ends the current tutorial touch
	/// step, then destroys the popup.
	/// </summary>
	public void Close()
	{
       //Story1Screen
        Story1Screen _sc = FindObjectOfType<Story1Screen>();

        if(_sc != null)
        {
            _sc.SetAvatar();
        }

        MMTutorial.Instance.FinishCur_Touch();

        Destroy(gameObject);
    }
	
	public void UpdateBalance()
	{
		gold.text = "" + Config.GOLD;
		gem.text = "" + Config.GEM;
	}
    
	public void ComingSoon()
	{
		ThongBao.Instance.ShowInfo (LanguageManager.GetText("ComingSoon"));
	}
	
	public void AddGold()
	{	
		ShopPopup.Instance.ShowGoldTab();
	}
	
	public void AddGem()
	{
		ShopPopup.Instance.ShowGemTab();
	}

    public void AddEnergy()
    {
		EnergyCount.Instance.BuyEnergy();
	}
	
	public void Setting()
	{
		Instantiate(Resources.Load("Popup/SettingPopup"));
	}
}
