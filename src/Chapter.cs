using System;

/// <summary>
/// A campaign chapter (data/Chapter/&lt;n&gt;.json; progress saved per difficulty in PlayerPrefs
/// difficult + "Chapter" + n): its stages and the stars needed for each of its three boxes.
/// </summary>
[Serializable]
public class Chapter
{
    public int index;
    public Page[] listPage;
    public int maxLootBox1, maxLootBox2, maxLootBox3;
}
