/*
 * Drives one quest row. UpdateData reads the row's name format and max level from the Quest sheet
 * and hides surplus stars. Refresh then loads the reward and target for the current Level.
 * CheckNew compares live AppData progress with that target and enables the reward button, and
 * Reward pays coins and advances Level. Level lives in AppData.QuestLevel rather than on this
 * component. Row 1 works with double progress shown with metric prefixes, and the other rows use
 * int.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SA.GoogleDoc;

public class UIQuestListItem : UIListItem
{
    const int ROW_OFFSET = 1;

    public Text txtName;
    public Text txtCount;
    public Text txtReward;
    public Text txtUpgrade;
    public Button btnUpgrade;
    public GameObject imgNew;
    public Transform tmStars;
    public GameObject btnGo;

    int Level { get { return AppData.QuestLevel[Index]; } set { AppData.QuestLevel[Index] = value; } }
    int reward;
    float count;
	Image[] stars;

	public const int SHARE = 13;
	public const int REVIEW = 14;

	object curValue;
	string nameFormat;
	int maxLevel;

    public override void UpdateData(int index)
    {
        base.UpdateData(index);

		// Needs at least five star images under tmStars, because the loop below can index stars up
		// to 4.
		stars = tmStars.GetComponentsInChildren<Image>();

        nameFormat = GoogleDocsLocalization.Instance.Get(API.GetValue<string>("Quest", Index+1, 2));
		maxLevel = API.GetValue<int>("Quest", Index + 1, 3);
        txtUpgrade.text = GoogleDocsLocalization.Instance.Get("get_reward");

		for (int i = maxLevel; i < 5; i++)
			stars[i].gameObject.SetActive(false);
		
		Refresh();

		btnGo.SetActive(Index == REVIEW);
    }

	void Refresh()
	{
		// Sheet columns pair up per level: at Level 2 the reward comes from column 10 and the
		// target from column 9, and from Level 5 upward the target stays on column 13.
		reward = API.GetValue<int>("Quest", Index+1, 6 + Level * 2);
		count = API.GetValue<float>("Quest", Index+1, 5 + (Level >= 5 ? 4 : Level) * 2);

		if (Index == 1)
			txtName.text = string.Format(nameFormat, SoldeFen.Utils.ToMetricPrefixString(count));
		else
			txtName.text = string.Format(nameFormat, count);

		txtReward.text = reward.ToString("N0");

		for (int i = 0; i < Level; i++)
			stars[i].overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasUI", "star_gold");

	}

    public void Reward()
    {
        SoundManager.Instance.Play("upgrade");

        // Pays the reward that Refresh loaded for the level being completed, before Level
        // advances.
        AppData.Coin += reward;

		IgaworksManager.Retention("Quest", "Reward");
		IgaworksManager.FirstTimeExperience("Quest", "Reward");

		Level++;

		count = API.GetValue<float>("Quest", Index + 1, 5 + 2 * (Level >= 5 ? 4 : Level));

		for (int i = 0; i < Level; i++)
			stars[i].overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasUI", "star_gold");

		if (Index == 1)
			txtName.text = string.Format(nameFormat, SoldeFen.Utils.ToMetricPrefixString(count));
		else
			txtName.text = string.Format(nameFormat, count);

		// Runs after Level++ so the panel-wide check compares progress against the new target.
		bool result = QuestPanel.Instance.CheckNew();

		GamePanel.Instance.imgQuestNew[0].SetActive(result);
		GamePanel.Instance.imgQuestNew[1].SetActive(result);

		Refresh();
    }

    public bool CheckNew()
    {
        switch (Index)
        {
            case 0:
				return CheckNew(AppData.DateCount);
            case 1:
				return CheckNew(AppData.TotalDatePoint);
            case 2:
				return CheckNew(AppData.Level + 1);
            case 3:
				return CheckNew(AppData.Level);
            case 4:
				return CheckNew(AppData.GiftLevelUp);
            case 5:
				return CheckNew(AppData.NoteCount);
			case 10:
				return CheckNew(AppData.TotalGem);
            case 11:
				return CheckNew(AppData.SpecCount);
			case 12:
				return CheckNew(AppData.Rebirth);
			case SHARE:
				return CheckNew(AppData.Share);
			case REVIEW:
				return CheckNew(AppData.Review);

            default:
				// The remaining indices, such as 6 to 9, map to skill counts 1 to 4.
				return CheckNew(AppData.GetSkillCount(Index - 5));
        }
    }

	public bool CheckNew(object value)
	{
		bool result = false;

		curValue = value;

		if (Index == 1)
		{
			// Unboxing needs the exact boxed type: a double here and an int below, otherwise it
			// throws InvalidCastException.
			double curCount = (double)value;
			if (Level >= maxLevel)
				txtCount.text = SoldeFen.Utils.ToMetricPrefixString(curCount);
			else
			{
				txtCount.text = string.Format("{0}/{1}", SoldeFen.Utils.ToMetricPrefixString(curCount), SoldeFen.Utils.ToMetricPrefixString(count));
				result = curCount >= count;
			}
		}
		else
		{
			int curCount = (int)value;
			if (Level >= maxLevel)
				txtCount.text = string.Format("{0:N0}", curCount);
			else
			{
				txtCount.text = string.Format("{0:N0}/{1:N0}", curCount, (int)count);
				result = curCount >= (int)count;

				// The review row keeps its go button visible only until the review target is met.
				if (Index == REVIEW)
					btnGo.SetActive(!result);
			}
		}

		Check(result);

		// This equals result, because Check has just assigned it.
		return btnUpgrade.interactable;
	}

	bool Check(bool result)
	{
		// At max level result stays false, so the button hides and the new marker clears.
		if (Level >= maxLevel)
			btnUpgrade.gameObject.SetActive(false);

		btnUpgrade.interactable = result;
		imgNew.SetActive(result);

		return result;
	}

	public void OnBtnGo()
	{
		if (Index == REVIEW)
		{
			Application.OpenURL(AppData.MarketURI);
			AppData.Review++;
			// Re-evaluates progress after the increment, which can mark the quest claimable and
			// hide btnGo.
			CheckNew();
		}
	}
}
