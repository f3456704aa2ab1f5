/*
 * Runs a popup that regenerates tower tickets over time, lets reward items be claimed, and starts
 * a tower run. Start restores the ticket count from Config and the regeneration timestamp (Unix
 * seconds stored as a string in PlayerPrefs). It then loads InfoTower, fills the item views and
 * starts the timer if one is needed. While lastCount is non-zero, Update turns elapsed time into
 * whole tickets up to maxTicket and shows the time left. TouchPlay spends a ticket and 10 energy,
 * then loads the LoadingGame scene; a rewarded ad can add a ticket.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TowerPopup : MonoBehaviour
{
    /// <summary>
    /// Single live instance; any later copy destroys its own GameObject in Awake.
    /// </summary>
    private static TowerPopup instance;
    #region PUBLIC_VAR

    #endregion

    #region PRIVATE_VAR
    public Text txtTicket;
    public Text txtTicketTime;
    public List<ItemTower> listItemTowers = new List<ItemTower>();

    InfoTower infoTower;

    /// <summary>
    /// PlayerPrefs key for the last regeneration time. The value "0" means no timer is running.
    /// </summary>
    const string TOWER_TICKET_LASTTIME = "Tower_Ticket_LastTime";
    /// <summary>
    /// Unix seconds at which the current regeneration period started, or 0 when tickets are not
    /// regenerating.
    /// </summary>
    long lastCount;

    int currTicket;
    #endregion

    #region ACTION
    public static TowerPopup Instance
    {
        get
        {
            return instance;
        }
    }
    #endregion
    #region MONOBEHAVIOR_METHOD

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        lastCount = long.Parse(PlayerPrefs.GetString(TOWER_TICKET_LASTTIME, "0"));
        currTicket = Config.GetTicketTower();

        infoTower = Config.GetInfoTower();
        InitListTower();

        Debug.Log("ShowInfoTicketShowInfoTicketShowInfoTicket");
        ShowInfoTicket();

        ShowGetFreeTicket();
    }

    // Update is called once per frame
    void Update()
    {
        // Does nothing while no timer runs, which happens at full tickets or before ShowInfoTicket
        // starts one.
        if (lastCount != 0)
        {
            long currentGMTTimeInSeconds = (long)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;

            long subCount = currentGMTTimeInSeconds - lastCount;

            if (subCount >= infoTower.timeTicket)
            {
                // Whole periods elapsed. For example, with timeTicket 600 and 1350 seconds passed,
                // 2 tickets are earned and 150 seconds remain.
                int numTicket = (int)(subCount / infoTower.timeTicket);

                // Reaching the cap stops the timer. A count already above maxTicket (from an ad)
                // is kept rather than lowered.
                if (currTicket + numTicket >= infoTower.maxTicket)
                {
                    if (currTicket < infoTower.maxTicket)
                    {
                        currTicket = infoTower.maxTicket;
                    }
                    txtTicket.text = currTicket + "/" + infoTower.maxTicket;

                    Config.SetTicketTower(currTicket);

                    lastCount = 0;

                    PlayerPrefs.SetString(TOWER_TICKET_LASTTIME, "0");

                    subCount = 0;
                }
                else
                {
                    currTicket += numTicket;
                    txtTicket.text = currTicket + "/" + infoTower.maxTicket;

                    Config.SetTicketTower(currTicket);

                    // The clock advances by whole periods, so a partial period carries over.
                    lastCount += numTicket * infoTower.timeTicket;

                    PlayerPrefs.SetString(TOWER_TICKET_LASTTIME, lastCount + string.Empty);
                }


                PlayerPrefs.Save();
            }

          


            // The countdown is blank when the timer has just been cleared or the count is at or
            // above the cap.
            if (subCount == 0 || currTicket >= infoTower.maxTicket)
            {
                txtTicketTime.text = string.Empty;
            }
            else
            {
                // Seconds left in the current period. With timeTicket 600 and subCount 150 this
                // gives 449, shown as "07:29".
                long timeSub = infoTower.timeTicket - 1 - subCount;

                if (timeSub < 0)
                {
                    timeSub = 0;
                }
                else
                {
                    txtTicketTime.text = (timeSub / 60).ToString(("00")) + ":" + ((timeSub % 60).ToString("00"));
                }
            }

        }
    }

    /// <summary>
    /// Pairs each item view with infoTower.towers by index, so towers needs at least as many
    /// entries as listItemTowers.
    /// </summary>
    public void InitListTower()
    {
        for (int i = 0; i< listItemTowers.Count; i++)
        {
            listItemTowers[i].SetInitInfo(infoTower.towers[i]);
        }
    }

    public void TouchClose()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    ///  Type 1 => Gold; 
    ///  Type 2 => Steel;
    ///  Type 3 => Gem;
    ///  Type 4 => Rare Chest;
    ///  Type 5 => Hero EXP;
    ///  Type 6 => Epic Chest;
    /// </summary>
    public void TouchClaim(InfoItemTower infoItemTower)
    {
        // Gold and gem refresh the balance on Story1Screen; steel, chests and hero EXP do not.
        // Types outside 1 to 6 are ignored.
        if (infoItemTower.type == 1)
        {
            Config.GOLD += infoItemTower.value;

            Story1Screen.Instance.UpdateBalance();
        }
        else if (infoItemTower.type == 2)
        {
            Config.STEEL += infoItemTower.value;
        }
        else if (infoItemTower.type == 3)
        {
            Config.GEM += infoItemTower.value;

            Story1Screen.Instance.UpdateBalance();
        }
        else if (infoItemTower.type == 4)
        {
            Config.OpenOrangeChest();
        }
        else if (infoItemTower.type == 5)
        {
            Config.AddToCurrentHeroEXP(infoItemTower.value);
            Config.SaveCurrentHeroEXP();
        }
        else if (infoItemTower.type == 6)
        {
            Config.OpenPurpleChest();
        }

    }


    /// <summary>
    /// Checks run in a fixed order: every item claimed, then at least one ticket, then 10 energy.
    /// The first check that fails shows its localized message and nothing else changes.
    /// </summary>
    public void TouchPlay()
    {
        if (CheckClaimAllTower())
        {
            if (currTicket > 0)
            {
                if (EnergyCount.energy >= 10)
                {
                    EnergyCount.Instance.MinusEnergy(10);
                    Config.CURRENT_CHAPTER = 0;
                    Config.CURRENT_LEVEL = 2000;
                    Config.CURRENT_MAP = 2000;

                    Config.CURRENT_DIFFICULT = Config.CURRENT_DIFFICULT_NORMAL;
                    // The ticket is removed both from the Config store and from the local count
                    // shown in the popup.
                    Config.SetTicketTower(Config.GetTicketTower() - 1);

                    currTicket = currTicket - 1;

                    txtTicket.text = currTicket + "/" + infoTower.maxTicket;

                    long currentGMTTimeInSeconds = (long)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;

                    // Spending a ticket restarts the regeneration period from now.
                    lastCount = currentGMTTimeInSeconds;

                    // Claims are cleared so the next run requires claiming every item again.
                    ResetClaimAllTower();

                    Config.SetTower(0);

                    SceneManager.LoadScene("LoadingGame");
                }
                else
                {
                    ThongBao.Instance.ShowInfo(LanguageManager.GetText("NotEnoughEnergy"));
                }
            }
            else
            {
                ThongBao.Instance.ShowInfo(LanguageManager.GetText("NotEnoughTicket"));
            }
        }
        else
        {
            ThongBao.Instance.ShowInfo(LanguageManager.GetText("YouNeedClaim"));
        }
        
        
       
    }

    /// <summary>
    /// At exactly maxTicket, this clears the timer and countdown. Otherwise, if no timer runs yet,
    /// it starts one from the current time and saves it.
    /// </summary>
    public void ShowInfoTicket()
    {
        txtTicket.text = currTicket + "/" + infoTower.maxTicket;

        Debug.Log("currTicket::" + currTicket);

        if (currTicket == infoTower.maxTicket)
        {
            lastCount = 0;

            PlayerPrefs.SetString(TOWER_TICKET_LASTTIME, "0");
            PlayerPrefs.Save();

            txtTicketTime.text = string.Empty;
        }
        else if (lastCount == 0)
        {
            lastCount = (long)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;

            PlayerPrefs.SetString(TOWER_TICKET_LASTTIME, lastCount + string.Empty);
            PlayerPrefs.Save();
        }

        

    }

    /// <summary>
    /// True only when every item view reports its item claimed; an empty list counts as all
    /// claimed.
    /// </summary>
    public bool CheckClaimAllTower()
    {
        for (int i = 0 ; i < listItemTowers.Count; i++)
        {
            if (!listItemTowers[i].CheckClaimItem())
            {
                return false;
            }
        }
        return true;
    }

    public void ResetClaimAllTower()
    {
        for (int i = 0; i < listItemTowers.Count; i++)
        {
            listItemTowers[i].ResetClaim();
        }
    }

    public Button btnFreeTicket;
    public void ShowGetFreeTicket()
    {
        // The free-ticket button is usable only below 3 tickets and while a rewarded video is
        // loaded. This is rechecked at Start and after each reward.
        if (currTicket >= 3 || !AdsManager.Instance.IsRewardedVideoLoaded())
        {
            btnFreeTicket.interactable = false;
        }
        else
        {
            btnFreeTicket.interactable = true;
        }
    }

    public void TouchGetFreeTicket()
    {
        AdsManager.Instance.ShowRewardedAds();
    }

    /// <summary>
    /// Adds one ticket without checking maxTicket, saves it and refreshes the button state.
    /// </summary>
    public void RewardAds_Receive()
    {
        currTicket += 1;

        Config.SetTicketTower(currTicket);
        txtTicket.text = currTicket + "/" + infoTower.maxTicket;

        ShowGetFreeTicket();
    }

    #endregion

}
