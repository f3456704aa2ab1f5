using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Hero list (Story1Screen.TouchHeros): one ItemSelectCharacter row per hero, locked heroes shown
/// locked; a row's detail button opens the detail popup. From a stage tile (PageGame.ChoicePage) its Play
/// button starts the stage for 5 energy plus the difficulty index, as the result popups' replay does.
/// </summary>
public class SelectCharacterPopup : MonoBehaviour
{
    private static SelectCharacterPopup instance;
    public static SelectCharacterPopup Instance { get { return instance; } }

    public SelectCharacterDetailPopup detailPopup;
    ItemSelectCharacter[] listItem;

    void Awake()
    {
        instance = this;
        listItem = GetComponentsInChildren<ItemSelectCharacter>(true);
    }

    void Start()
    {
        InitInfo();
    }

    public void InitInfo()
    {
        for (int i = 0; i < listItem.Length; i++)
        {
            listItem[i].InitInfo();
        }
    }

    public void TouchShowDetailHeroPopup(MMInfoCharacter mmInfoCharacter)
    {
        detailPopup.gameObject.SetActive(true);
        detailPopup.InitInfo(mmInfoCharacter);
    }

    public void TouchPlay()
    {
        int cost = 5 + Config.GetCurrentIndexDifficult();
        if (EnergyCount.energy < cost)
        {
            ThongBao.Instance.ShowInfo(LanguageManager.GetText("NotEnoughEnergy"));
            return;
        }
        EnergyCount.Instance.MinusEnergy(cost);
        SceneManager.LoadScene("LoadingGame");
    }

    public void TouchClose()
    {
        Config.isSelectHeros = false;
        Story1Screen.Instance.SetAvatar();
        Destroy(gameObject);
    }
}
