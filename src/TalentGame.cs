/*
 * Drives one talent button on the talent screen. SetTalent binds a slot index and loads its icon,
 * SetTalentUnlock styles the button from a saved level, and ShowTalent opens TalentPopup in
 * upgrade or locked mode. SetTalent resets level to -1, so SetTalentUnlock must follow it or
 * ShowTalent treats the slot as locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class TalentGame : MonoBehaviour
{
	public Image icon;
	public Image[] lines;
	public Sprite nope;
	public Sprite next;
	public Material gray;
	public GameObject notifi;
	public Text levelLabel;
	/// <summary>
	/// This is the hero level a level-0 talent needs before it can be upgraded. It is also inserted
	/// into the TalentMustLevel message.
	/// </summary>
	public int levelUnlockLimit = 5;
	int index;
	int level;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void SetTalent(int _index)
	{
		index = _index;
		level = -1;

		Sprite sprite = null;
		if (Config.assetBundle != null)
		{
			// A loaded bundle needs the full asset path including .png. Otherwise Resources.Load
			// takes a path relative to a Resources folder, without the extension.
			sprite = Config.assetBundle.LoadAsset<Sprite>("Assets/Kungfu/Bundle/Resources/data/Talent/" + Config.CURRENT_HERO + "/icon_" + index + ".png");
		}
		else
		{
			sprite = Resources.Load<Sprite>("data/Talent/" + Config.CURRENT_HERO + "/icon_" + index);
		}
		icon.overrideSprite = sprite;
		icon.SetNativeSize();
		for (int i = 0; i < lines.Length; i++)
		{
			lines[i].overrideSprite = nope;
		}
		icon.material = gray;
		levelLabel.color = Color.gray;
	}

	public void SetTalentUnlock(int _level)
	{
		level = _level;

		// There are three states. Below 0 is locked, 0 can be learned once the hero reaches
		// levelUnlockLimit, and above 0 is learned. Level 10 and above turns the label yellow.
		if (level <= -1)
		{
			for (int i = 0; i < lines.Length; i++)
			{
				lines[i].overrideSprite = nope;
			}
			icon.material = gray;
			levelLabel.color = Color.gray;
			levelLabel.text = "0/10";
		}
		else
		{
			if (level == 0)
			{
				for (int i = 0; i < lines.Length; i++)
				{
					lines[i].overrideSprite = nope;
				}
				if (Config.GetLevelHero() >= levelUnlockLimit)
				{
					icon.material = null;
					levelLabel.color = Color.green;
				}
				else
				{
					icon.material = gray;
					levelLabel.color = Color.gray;
				}
				levelLabel.text = "0/10";
			}
			else
			{
				for (int i = 0; i < lines.Length; i++)
				{
					lines[i].overrideSprite = next;
				}
				icon.material = null;

				if (level < 10)
				{
					levelLabel.color = Color.green;
				}
				else
				{
					levelLabel.color = Color.yellow;
				}

				levelLabel.text = level + "/10";
			}
		}
	}

	public void ShowTalent()
	{
		if (level <= -1)
		{
			TalentPopup.Instance.ChoiceTalentCanNotUpgrade(index, LanguageManager.GetText("TalentNeed"));
		}
		else
		{
			if (level == 0)
			{
				if (Config.GetLevelHero() >= levelUnlockLimit)
				{
					TalentPopup.Instance.ChoiceTalentCanUpgrade(index);
				}
				else
				{
					TalentPopup.Instance.ChoiceTalentCanNotUpgrade(index, string.Format(LanguageManager.GetText("TalentMustLevel"), levelUnlockLimit));
				}
				levelLabel.text = "0/10";
			}
			else
			{
				TalentPopup.Instance.ChoiceTalentCanUpgrade(index);
			}
		}
	}
}
