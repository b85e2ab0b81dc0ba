/*
 * Builds one quest cell per AppData.QuestCount in Awake, and on each Show asks every cell whether
 * it has something new.
 */
using UnityEngine;

public class QuestPanel : ListPanel<UIQuestListItem>
{
	public static QuestPanel Instance { get; private set; }

	public override int NumberOfCells()
	{
		return AppData.QuestCount;
	}

	protected override void Awake()
	{
		base.Awake();

		Instance = this;
		UpdateData();
	}

	public override void Show()
	{
		base.Show();

        CheckNew();
	}

	public void UpdateData()
	{
		Create(AppData.QuestCount);
	}

	public bool CheckNew(int index, object value)
    {
        return cells[index].CheckNew(value);
    }

    /// <summary>
    /// Polls every cell without stopping at the first true, so each item runs its own check.
    /// Returns true if any item does.
    /// </summary>
    public bool CheckNew()
    {
        bool isNew = false;
        foreach (UIQuestListItem item in cells)
        {
            if (item.CheckNew())
            {
                isNew = true;
            }
        }

        return isNew;
    }
}
