/// <summary>
/// One player of the leaderboard list stored under "LeaderBoard".
/// </summary>
public class LeaderBoardEntry
{
    public string uid;
    public long combatPoint;
    public string name;
    public long currHeroID;
    public long uLevel;

    public LeaderBoardEntry(string uid, long combatPoint, string name, long currHeroID, long uLevel)
    {
        this.uid = uid;
        this.combatPoint = combatPoint;
        this.name = name;
        this.currHeroID = currHeroID;
        this.uLevel = uLevel;
    }
}
