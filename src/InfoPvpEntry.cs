using UnityEngine;

/// <summary>
/// One player of the PvP list: stored under "PvP" as {uid, rankPoint, userJson}.
/// </summary>
public class InfoPvpEntry
{
    public string uid;
    public long rankPoint;
    public User user;
    public string userJson;

    public InfoPvpEntry(string uid, long rankPoint, User user)
    {
        this.uid = uid;
        this.rankPoint = rankPoint;
        this.user = user;
        this.userJson = JsonUtility.ToJson(user);
    }
}
