/*
 * Shows one page of a chapter map and starts it when chosen. SetPage picks the card sprite from
 * unlock state, boss flag and whether the index is 10, lights stars, and enables clicks only for
 * unlocked pages. SetCurrentPlay marks the page being played, labels it and shows its level
 * requirement. ChoicePage checks the player's level against that requirement for the current
 * difficulty, then stores level and map in Config and opens character selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageGame : MonoBehaviour
{

    public Image image;
    public Sprite unlockNoBoss;
    public Sprite unlockHasBoss;
    public Sprite unlockHasBigBoss;
    public Sprite lockHasBoss;
    public Sprite lockHasBigBoss;
    public GameObject[] star;
    public GameObject currentPage;
    public Text label;
    public Text level;
    private Page page;
    private bool canClick;
    public GameObject selectCharacter;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetPage(Page _page)
    {
        page = _page;
        if (page.unlock)
        {
            if (page.index == 10)
            {
                image.overrideSprite = unlockHasBigBoss;
            }
            else
            {
                if (page.hasBoss)
                {
                    image.overrideSprite = unlockHasBoss;
                }
                else
                {
                    image.overrideSprite = unlockNoBoss;
                }
            }

            image.SetNativeSize();

            // Turns on page.star stars from the start of the array, so star needs at least that
            // many entries.
            for (int i = 0; i < page.star; i++)
            {
                star[i].SetActive(true);
            }

            canClick = true;
        }
        else
        {
            if (page.index == 10)
            {
                image.overrideSprite = lockHasBigBoss;
            }
            else
            {
                // A locked page without a boss keeps whatever sprite the Image already had.
                if (page.hasBoss)
                {
                    image.overrideSprite = lockHasBoss;
                }
            }
            image.SetNativeSize();
        }
    }

    /// <summary>
    /// Needs SetPage to have run, since it reads page; it shows unlocked sprites whatever
    /// page.unlock says.
    /// </summary>
    public void SetCurrentPlay(int chapterIndex)
    {
        if (page.index == 10)
        {
            image.overrideSprite = unlockHasBigBoss;
        }
        else
        {
            if (page.hasBoss)
            {
                image.overrideSprite = unlockHasBoss;
            }
            else
            {
                image.overrideSprite = unlockNoBoss;
            }
        }

        image.SetNativeSize();

        // chapterIndex 2 with page.index 3 gives "Page 2-3".
        label.text = "Page " + chapterIndex + "-" + page.index;

        // levelUnlock holds one requirement per difficulty; the level text is only set when the
        // current one is above 0.
        int levelUnlock = page.levelUnlock[Config.GetCurrentIndexDifficult()];
        if (levelUnlock > 0)
        {
            level.text = "Lv." + levelUnlock;
        }

        currentPage.SetActive(true);
        canClick = true;

    }

    public void ChoicePage()
    {
        if (canClick)
        {
            int levelUnlock = page.levelUnlock[Config.GetCurrentIndexDifficult()];

            if (Config.GetLevelPlayer() < levelUnlock)
            {
                ThongBao.Instance.ShowInfo(string.Format(LanguageManager.GetText("UnlockChapter"), levelUnlock));
            }
            else
            {
                MMTutorial.Instance.FinishCur_Touch();
                // CURRENT_LEVEL is one less than the page index, so page 3 stores level 2 and map
                // 3.
                Config.CURRENT_LEVEL = page.index - 1;
                Config.CURRENT_MAP = page.index;

                GameObject mm_slectCharacter = Instantiate(selectCharacter);
            }
        }
    }
}
