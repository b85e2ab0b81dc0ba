/*
 * Lists skill upgrade cells, whose count comes from the config sheet, and runs the skill part of
 * the tutorial. During a first-life tutorial, Show moves the pointing hand onto the first upgrade
 * button and hides every other cell. EndTutorial removes the hand, refreshes those cells and
 * advances the tutorial stage. Show also records the first skill's level so Hide can tell whether
 * it was upgraded.
 */
using UnityEngine;

public class SkillPanel : ListPanel<UISkillListItem>
{
	public Transform hand;
	public Sprite[] skills;
	public static SkillPanel Instance { get; private set; }

	private int skillCount;
	private int skillLevel;


	/// <summary>
	/// Stays 0 until Start calls UpdateData.
	/// </summary>
	public override int NumberOfCells()
	{
		return skillCount;
	}

	protected override void Awake()
	{
		base.Awake();

		Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		UpdateData();
	}

	public override void Show()
	{
		// The tutorial branch runs only while the main screen's tutorial hand is showing, and the
		// hand is moved only on the first life.
		if (GamePanel.Instance.hands[0].activeInHierarchy)
		{
            GamePanel.Instance.hands[0].SetActive(false);

            if (AppData.Rebirth == 0)
            {
                hand.gameObject.SetActive(true);
                hand.parent = cells[0].btnUpgrade[0].transform;
                hand.GetComponent<UITutorialHand>().Position = new Vector3(-200f, -80f, 0);

                // Cells from index 1 upwards are hidden, leaving only the first skill to upgrade.
                for (int i = 1; i < skillCount; i++)
                {
                    cells[i].gameObject.SetActive(false);
                }
            }
		}

        base.Show();
        CheckNew();

        // A snapshot compared in Hide, so the hint shows only if the first skill's level changed
        // while the panel was open.
        skillLevel = AppData.SkillLevel[0];

        AdsManager.Instance.ShowInterstitial(AdsManager.eInterstitialInterval.Time);
    }

    public override void Hide()
    {
        base.Hide();

        // 능력치 튜토리얼 오픈 (능력치를 업그레이드 했을 경우에만 표시)
        if (skillLevel != AppData.SkillLevel[0] && !AppData.GetTutorial(AppData.TUTORIAL_SKILL_HIDE))
        {
            UIMessage.Instance.ShowLocalizedText("tutorial_skill_hide", 3f);
            UINotice.Instance.ShowLocalizedText("tutorial_skill_hide");
            AppData.SetTutorial(AppData.TUTORIAL_SKILL_HIDE, true);
        }
    }

    public void UpdateData()
	{
        skillCount = SA.GoogleDoc.API.GetValue<int>("Common", 2, 3);

        Create(skillCount);
    }

    // 이름 정보 갱신
    public void UpdateName()
    {
        cells[0].UpdateName();
    }

    // 튜토리얼의 능력치 업그레이드 튜토리얼창 종료
    public void EndTutorial()
    {
        SkillPanel.Instance.hand.gameObject.SetActive(false);

        for (int i = 1; i < skillCount; i++)
        {
            cells[i].Refresh();
        }

        // Stores tutorial stage 2 before telling GamePanel that the tutorial has ended.
        UserDataManager.SetInt("key_tutorial", 2);
        GamePanel.Instance.EndTutorial();
    }

    // 새로운 정보 갱신
    public void Refresh()
    {
        foreach (UISkillListItem item in cells)
        {
            item.Refresh();
        }
    }

    // 능력치 업그레이드 버튼 새로운 정보인지 체크
    public bool CheckNew()
    {

        bool isNew = false;
        // Every cell is checked against the same DatePoint and none are skipped, so each one runs
        // its check. Returns true if any cell reports something new.
        double checkValue = AppData.DatePoint;

        foreach (UISkillListItem item in cells)
        {
            if (item.CheckNew(checkValue))
            {
                isNew = true;
            }
        }

        return isNew;
    }
}
