using SA.GoogleDoc;

/// <summary>
/// One row of the Real sheet (row index + 2): name key, image index, max level (0 = none), effect
/// X and Y at level 1 and per level, and the description keys that format {0} with the value.
/// </summary>
public class RealGirlData
{
	public static int Count;

	public int Index { get; private set; }
	public string Name { get { return GoogleDocsLocalization.Instance.Get(name); } }
	public int ImageIndex { get; private set; }
	public int MaxLevel { get; private set; }

	public float EffectX { get { return GetX(AppData.SpecLevel[Index]); } }
	public float EffectY { get { return GetY(AppData.SpecLevel[Index]); } }
	public string EffectXDesc { get { return string.Format(GoogleDocsLocalization.Instance.Get(descX), EffectX); } }
	public string EffectYDesc { get { return string.Format(GoogleDocsLocalization.Instance.Get(descY), EffectY); } }
	public string EffectNextXDesc { get { return string.Format(GoogleDocsLocalization.Instance.Get(descX), GetX(AppData.SpecLevel[Index] + 1)); } }
	public string EffectNextYDesc { get { return string.Format(GoogleDocsLocalization.Instance.Get(descY), GetY(AppData.SpecLevel[Index] + 1)); } }

	/// <summary>
	/// The owned slot holding this spec, -1 if none.
	/// </summary>
	public int SlotIndex
	{
		get
		{
			for (int i = 0; i < AppData.SpecCount; i++)
			{
				if (AppData.SpecSlot[i] == Index)
					return i;
			}
			return -1;
		}
	}

	/// <summary>
	/// Gems paid for the slot; valid only while the spec owns a slot.
	/// </summary>
	public int Spent { get { return SpecPanel.PRICE[SlotIndex]; } }

	string name;
	float x, perX, y, perY;
	string descX, descY;

	public void InitWithDocs(int index)
	{
		Index = index;
		int row = index + 2;
		name = API.GetValue<string>(AppData.DOCS_REAL, row, 1, 0);
		ImageIndex = API.GetValue<int>(AppData.DOCS_REAL, row, 2, 0);
		MaxLevel = API.GetValue<int>(AppData.DOCS_REAL, row, 3, 0);
		x = API.GetValue<float>(AppData.DOCS_REAL, row, 4, 0);
		perX = API.GetValue<float>(AppData.DOCS_REAL, row, 5, 0);
		y = API.GetValue<float>(AppData.DOCS_REAL, row, 6, 0);
		perY = API.GetValue<float>(AppData.DOCS_REAL, row, 7, 0);
		descX = API.GetValue<string>(AppData.DOCS_REAL, row, 8, 0);
		descY = API.GetValue<string>(AppData.DOCS_REAL, row, 9, 0);
	}

	float GetX(int level)
	{
		return level == 0 ? 0 : x + perX * (level - 1);
	}

	float GetY(int level)
	{
		return level == 0 ? 0 : y + perY * (level - 1);
	}
}
