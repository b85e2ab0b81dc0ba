/*
 * Runs the sequence of girls the player meets. girlRandom holds the candidates, and slot 0 holds
 * the girl on screen, so choosing a girl means swapping her into slot 0. Start gives every girl a
 * running index, adds the unlocked real girls and the first man, then shows the boss or restores
 * the last girl shown. When the shown girl leaves, OnGone pays the reward, advances the stage and
 * level counters, and brings on the boss or a random girl, again with OnGone as her callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class GirlManager : MonoBehaviour
{
	private const int BOSS_INDEX = 10;

	public Transform tmGirls;
	public Transform tmRealGirls;
	public Transform tmMans;

	private Girl[] girls;
	private List<Girl> girlRandom;
	private Girl[] realGirls;
	private Girl[] mans;

	private RealGirlData[] realGirlData;

	private bool initGirlData;

	public static GirlManager Instance { get; private set; }

	public Girl Current { get { return girlRandom[0]; } }
	public int StageCount { get; private set; }
	public int Point { get; private set; }
	public bool IsBoss { get { return AppData.StageCount == BossIndex; } }
	public bool IsBossFailed { get; private set; }

	/// <summary>
	/// Each SpecLevel[Real.StageCount] point brings the boss one stage earlier. For example,
	/// SpecLevel[Real.StageCount] = 2 puts the boss at stage 8.
	/// </summary>
	public int BossIndex { get { return BOSS_INDEX - AppData.SpecLevel[AppData.Real.StageCount]; } }

	void Awake()
	{
		Instance = this;

		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		girls = tmGirls.GetComponentsInChildren<Girl>(true);
		realGirls = tmRealGirls.GetComponentsInChildren<Girl>(true);
		mans = tmMans.GetComponentsInChildren<Girl>(true);

		girlRandom = new List<Girl>(girls);
	}

	void Start()
	{
		// One index runs across all three groups. With N girls, girls get 0..N-1, real girls come
		// next, then men. The saved "key_last_girl" value uses these numbers.
		int index = 0;
		foreach (var girl in girls)
		{
			girl.Init(index++);
		}
		foreach (var realGirl in realGirls)
		{
			realGirl.InitReal(index++);
		}

		foreach (var man in mans)
		{
			man.Init(index++);
		}

		InitRealGirl();

		if (AppData.StageCount == BossIndex)
		{
			ShowBoss();
		}
		else
		{
			index = UserDataManager.GetInt("key_last_girl", 0);
			Debug.Log(index);
			if (index != 0)
			{
				// Saved values below 18 are used directly as list positions. Larger ones are
				// looked up by Index from position 18 on, and 50 or more is read as the first man.
				if (index >= 18)
				{
					if (index >= 50)
					{
						index = mans[0].Index;
					}

					for (int loop = 18; loop < girlRandom.Count; loop++)
					{
						if (girlRandom[loop].Index == index)
						{
							index = loop;
							break;
						}
					}
				}
				Girl girl = girlRandom[index];
				girlRandom[index] = girlRandom[0];
				girlRandom[0] = girl;
			}

			girlRandom[0].Appear(AppData.Level, OnGone);
		}
	}
	
	public void Restart()
	{
		IsBossFailed = false;

		girlRandom[0].Disappear();
		// Sorting by Index restores the starting order, and the saved girl is reset to 0, so play
		// begins again from the lowest-index girl.
		girlRandom.Sort((a, b) =>
		{
			return a.Index.CompareTo(b.Index);
		});
		UserDataManager.SetInt("key_last_girl", 0);

		girlRandom[0].Appear(AppData.Level, OnGone);
	}

	public void InitRealGirl()
	{
		// The flag makes sure real girls and the man are added to girlRandom only once, whichever
		// caller gets here first.
		if (initGirlData) return;

		RealGirlData.Count = SA.GoogleDoc.API.GetValue<int>("Common", 8, 3, 0);

		realGirlData = new RealGirlData[RealGirlData.Count];
		for (int loop = 0; loop < RealGirlData.Count; loop++)
		{
			realGirlData[loop] = new RealGirlData();
			realGirlData[loop].InitWithDocs(loop);
		}

		for (int loop = 0; loop < AppData.RealGirlCount; loop++)
		{
			if (AppData.RealShow[loop] == 1)
			{
				NewRealGirl(loop);
			}
		}

		// The first man joins the random candidates after the unlocked real girls.
		girlRandom.Add(mans[0]);
		initGirlData = true;
	}

	public void Gone(bool success)
	{
		Current.Attack.Gone(success);
	}

	void OnGone(bool success)
	{
		girlRandom[0].Disappear();
		if (success)
		{
			HeartPool.Instance.Spawn(IsBoss && !IsBossFailed ? DataManager.Girl.BossReward : DataManager.Girl.Reward);
			if (IsBoss && !IsBossFailed)
			{
				if (AppData.GetGirlClear(girlRandom[0].Index) == 0)
				{
					AppData.SetGirlClear(girlRandom[0].Index, 1);
					ProposalPanel.Instance.UpdateCell(girlRandom[0].Index);
				}
				IgaworksManager.Retention("Game", "Boss");
				IgaworksManager.FirstTimeExperience("Game", "Boss");
			}

			// While a boss failure is pending, a success still counts a date but does not advance
			// StageCount.
			if (!IsBossFailed)
			{
				AppData.StageCount++;
			}
			AppData.DateCount++;
			AppData.AddGirlMeet(girlRandom[0].Index);
		}
		else if (IsBoss)
		{
			// Only a boss failure toggles this, rather than sets it. While the flag is on, a success
			// gives the normal reward and does not advance StageCount. A second failure clears the
			// flag so the boss can show again.
			IsBossFailed = !IsBossFailed;
		}

		if (AppData.StageCount == BossIndex && !IsBossFailed)
		{
			ShowBoss();
		}
		else
		{
			// Example with BossIndex 10: a boss success raises StageCount to 11, which is above
			// 10, so the stage resets to 0 and the level goes up. Levels stop rising at 3999.
			if (AppData.StageCount > BossIndex && !IsBossFailed)
			{
				AppData.StageCount = 0;
				if (AppData.Level < 3999)
				{
					AppData.Level++;

					if (AppData.Level >= 69)
					{
						if (AppData.PlayTime70 > 0)
						{
							// From level 69 on, PlayTime70High keeps the lowest positive
							// PlayTime70 seen. A value of 0 means no record yet.
							if (AppData.PlayTime70High == 0 || AppData.PlayTime70 < AppData.PlayTime70High)
							{
								AppData.PlayTime70High = AppData.PlayTime70;
							}
						}
					}

					NextLevelPanel.Instance.Show();
				}
			}

			// The upper bound is exclusive and the lower bound skips 0, so the girl who just left
			// is never picked straight away.
			int random = UnityEngine.Random.Range(1, girlRandom.Count);
			Girl newGirl = girlRandom[random];
			girlRandom[random] = girlRandom[0];
			girlRandom[0] = newGirl;

			newGirl.Appear(AppData.Level, OnGone);
			UserDataManager.SetInt("key_last_girl", newGirl.Index);
		}
	}

	public void ShowBoss()
	{
		SoundManager.Instance.Play("laugh{0:00}", 0, 8);
		BossEffect.Instance.Show();

		// The boss is picked by level modulo the girl count. For example, level 23 with 18 girls
		// gives girls[5].
		int level = AppData.Level % girls.Length;
		Girl boss = girls[level];
		for (int loop = 0; loop < girlRandom.Count; loop++)
		{
			if (girlRandom[loop] == boss)
			{
				girlRandom[loop] = girlRandom[0];
				girlRandom[0] = boss;
				break;
			}
		}

		boss.Appear(AppData.Level, OnGone);
		UserDataManager.SetInt("key_last_girl", boss.Index);
	}

	public Girl GetGirl(int index)
	{
		if (index < 0 || index >= girls.Length) return null;
		return girls[index];
	}

	public RealGirlData GetRealGirl(int index)
	{
		if (!initGirlData) InitRealGirl();

		if (index < 0 || index >= realGirlData.Length) return null;
		return realGirlData[index];
	}

	public RealGirlData GetRealGirlByImage(int index)
	{
		if (!initGirlData) InitRealGirl();

		if (index < 0 || index >= realGirlData.Length) return null;
		for (int loop = 0; loop < realGirlData.Length; loop++)
		{
			// The match is made on ImageIndex. If nothing matches, the entry at position index is
			// returned instead.
			if (realGirlData[loop].ImageIndex == index) return realGirlData[loop];
		}

		return realGirlData[index];
	}

	public float GetRealGirlEffect(int index)
	{
		RealGirlData realGirl = GetRealGirl(index);
		// EffectX is a percent, so 25 becomes 0.25. A missing real girl contributes 0.
		float effect = realGirl != null ? realGirl.EffectX * 0.01f : 0;
		// For LovePoint only, EffectX percent of real girl 20 + n is added for each n in 0..11
		// where SpecLevel[20 + n] is 1.
		if (index == AppData.Real.LovePoint)
		{
			for (int loop = 0; loop < 12; loop++)
			{
				if (AppData.SpecLevel[20 + loop] == 1)
				{
					effect += GetRealGirl(20 + loop).EffectX * 0.01f;
				}
			}
		}
		return effect;
	}

	public void NewRealGirl(int index)
	{
		girlRandom.Add(realGirls[index]);
	}

	public void RemoveRealGirl(int index)
	{
		Girl realGirl = realGirls[index];
		// If the removed real girl is on screen, her attack is ended as a failure before she
		// leaves the candidate list.
		if (realGirl == girlRandom[0])
		{
			Gone(false);
		}
		girlRandom.Remove(realGirl);
	}
}
