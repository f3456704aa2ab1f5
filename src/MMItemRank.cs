/*
 * Fills one row of a ranking list from either a general leaderboard entry or a PvP entry. Both
 * fill methods follow the same steps: they print the rank, colour it by rank, fill the level, name
 * and points texts, and load an avatar sprite from Resources.
 */
using UnityEngine;
using UnityEngine.UI;

public class MMItemRank : MonoBehaviour {
    public Text txtIndex;
    public Text txtLevel;
    public Text txtName;
    public Text txtCombatPoint;
    public Image imgAvatar;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Colours the rank text: ranks 1, 2 and 3 each get their own colour and every rank above 3
    /// shares a fourth. A rank of 0 or below keeps whatever colour the text already had.
    /// </summary>
    public void SetInfoRank(int indexRank, LeaderBoardEntry leaderBoardEntry){

        txtIndex.text = string.Empty + indexRank;
        if(indexRank == 1){
            txtIndex.color = new Color(255/255f, 190/255f, 0f, 1f);
        }
        else if(indexRank == 2){
            txtIndex.color = new Color(0, 155f/255f, 1f, 1f);
        }
        else if(indexRank == 3){
            txtIndex.color = new Color(0, 1f, 0f, 1f);
        }
        else if(indexRank > 3){
            txtIndex.color = new Color(0, 1f, 1f, 1f);
        }



        txtLevel.text = "Lv." + leaderBoardEntry.uLevel;
        txtName.text = string.Empty + leaderBoardEntry.name;
        txtCombatPoint.text = string.Empty+ leaderBoardEntry.combatPoint;


        // If no sprite is found at "avatar/hp_" plus the hero id, the row keeps its previous
        // override sprite.
        Sprite avatar = Resources.Load<Sprite>("avatar/hp_" + leaderBoardEntry.currHeroID);
        if (avatar != null)
        {
            imgAvatar.overrideSprite = avatar;
        }
    }

    /// <summary>
    /// Same layout as SetInfoRank. The level comes from Config.GetPvPUserLevel, the points column
    /// shows rankPoint, and the avatar uses the user's heroDefaultId. PvPPopup.InitListPvP calls
    /// this with a 1-based position.
    /// </summary>
    public void SetInfoRankPvP(int indexRank, InfoPvpEntry infoPvpEntry)
    {

        txtIndex.text = string.Empty + indexRank;
        if (indexRank == 1)
        {
            txtIndex.color = new Color(255 / 255f, 190 / 255f, 0f, 1f);
        }
        else if (indexRank == 2)
        {
            txtIndex.color = new Color(0, 155f / 255f, 1f, 1f);
        }
        else if (indexRank == 3)
        {
            txtIndex.color = new Color(0, 1f, 0f, 1f);
        }
        else if (indexRank > 3)
        {
            txtIndex.color = new Color(0, 1f, 1f, 1f);
        }



        txtLevel.text = "Lv." + Config.GetPvPUserLevel(infoPvpEntry.user);
        txtName.text = string.Empty + infoPvpEntry.user.username;
        txtCombatPoint.text = string.Empty + infoPvpEntry.rankPoint;


        Sprite avatar = Resources.Load<Sprite>("avatar/hp_"+infoPvpEntry.user.heroDefaultId);
        if (avatar != null)
        {
            imgAvatar.overrideSprite = avatar;
        }
    }
}
