/*
 * An on-screen skill button that tracks two timers: a cooldown, where curCooltime counts up to
 * Cooltime, and an active duration, where curDuration counts up to duration. Awake registers the
 * button in SkillManager.btnSkill. Start restores the cooldown from the saved AppData.SkillTime
 * and re-syncs it after every TimeManager sync. Update advances the cooldown each frame, while
 * UpdateDuration advances the active time when called with a dt. Pressing the button when it is
 * ready runs Skill, which starts the effect and restarts the cooldown. ResetCooltime lets the shop
 * finish a cooldown early.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISkillButton : MonoBehaviour
{
	public int index;
	public Image[] imgSkill;
	public Slider gaugeCooltime;
	public Slider gaugeDuration;
	public Text txtCooltime;
	private float curCooltime;
	private float duration;
	private float curDuration;
	private float pausedTime;

	/// <summary>
	/// The base cooldown shrinks by the girl effect's fraction; for example, a base of 60 with an
	/// effect of 0.25 gives 45.
	/// </summary>
	private float Cooltime
	{
		get
		{
			return SkillManager.SkillCooltime[index] * (1f - GirlManager.Instance.GetRealGirlEffect(AppData.Real.SkillCooltime[index]));
		}
	}

	/// <summary>
	/// The base duration grows by the girl effect's fraction; for example, a base of 15 with an
	/// effect of 0.2 gives 18.
	/// </summary>
	private float Duration
	{
		get
		{
			return SkillManager.SkillDuration[index] * (1f + GirlManager.Instance.GetRealGirlEffect(AppData.Real.SkillDuration[index]));
		}
	}

	private void Awake()
	{
		gaugeCooltime.value = 1f;
		gaugeDuration.value = 1f;
		txtCooltime.text = string.Empty;
		// The shop's OnTimer reads btnSkill[0] through btnSkill[4], so those buttons have to
		// register here.
		SkillManager.btnSkill[index] = this;
	}

	private void Start()
	{
		for (int i = 0; i < imgSkill.Length; i++)
		{
			// Button index n shows skill n+1, matching the skill list row that enables
			// btnSkill[Index - 1].
			imgSkill[i].overrideSprite = SkillPanel.Instance.skills[index + 1];
		}
		TimeManager.Instance.AfterEverySync(CheckCooltime);
		CheckCooltime(UserDataManager.LastPlayedTime);
		// Setting curDuration equal to duration means no skill is active at start.
		curDuration = (duration = Duration);
		gameObject.SetActive(AppData.SkillLevel[index + 1] > 0);
	}

	/// <summary>
	/// elapsed is the time since the skill's last saved use. It only ever raises curCooltime; for
	/// example, a use at 1000 and a sync at 1030 give 30.
	/// </summary>
	private void CheckCooltime(long time)
	{
		long elapsed = time - AppData.SkillTime[index];
		if (curCooltime < elapsed)
		{
			curCooltime = elapsed;
		}
		UpdateCooltime();
	}

	/// <summary>
	/// While the game panel is hidden, the duration does not advance. Under one second left, the
	/// text shows one decimal such as "0.4". Otherwise it is formatted as minutes:seconds with
	/// TimeManager.
	/// </summary>
	public float UpdateDuration(float dt)
	{
		if (!GamePanel.Instance.Visible)
		{
			return curDuration;
		}
		if (curDuration < duration)
		{
			curDuration += dt;
			if (curDuration >= duration)
			{
				gaugeDuration.value = 1f;
				// Reaching the full duration ends the skill and switches the text back to red for
				// the cooldown.
				SkillManager.Instance.SkillEnd(index);
				txtCooltime.color = Color.red;
			}
			else
			{
				gaugeDuration.value = 1f - curDuration / duration;
			}
			long remainSeconds = (long)(duration - curDuration);
			txtCooltime.text = ((!(duration <= curDuration)) ? (remainSeconds == 0L ? string.Format("{0:0.0}", duration - curDuration) : string.Format("{0}:{1:00}", TimeManager.GetMinute(remainSeconds, false), TimeManager.GetSecond(remainSeconds))) : string.Empty);
		}
		return curDuration;
	}

	private void Update()
	{
		float deltaTime = Time.deltaTime;
		// Stops once ready; a negative count is treated as ready at once.
		if (!(curCooltime < Cooltime))
		{
			return;
		}
		if (curCooltime < 0f)
		{
			curCooltime = Cooltime;
			return;
		}
		curCooltime += deltaTime;
		UpdateCooltime();
	}

	/// <summary>
	/// While no skill is active, the duration gauge mirrors the cooldown gauge. The cooldown text
	/// is only written then, so it never overwrites the blue duration countdown.
	/// </summary>
	private void UpdateCooltime()
	{
		gaugeCooltime.value = curCooltime / Cooltime;
		if (curDuration >= duration)
		{
			gaugeDuration.value = gaugeCooltime.value;
		}
		long remainSeconds = (long)(Cooltime - curCooltime);
		if (curDuration >= duration)
		{
			txtCooltime.text = ((!(Cooltime <= curCooltime)) ? (remainSeconds == 0L ? string.Format("{0:0.0}", Cooltime - curCooltime) : string.Format("{0}:{1:00}", TimeManager.GetMinute(remainSeconds, false), TimeManager.GetSecond(remainSeconds))) : string.Empty);
		}
	}

	public void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			pausedTime = Time.realtimeSinceStartup;
		}
		else if (curCooltime > 0f && curCooltime < Cooltime)
		{
			// Adds the real time spent paused, but only to a cooldown that is already running.
			curCooltime += Time.realtimeSinceStartup - pausedTime;
			UpdateCooltime();
		}
	}

	/// <summary>
	/// Presses are ignored until the cooldown is full. For button 0, the tutorial hand hides
	/// whether or not Skill succeeds.
	/// </summary>
	public void OnBtnSkill()
	{
		if (!(curCooltime < Cooltime))
		{
			Debug.Log(curCooltime);
			if (Skill())
			{
				curCooltime = 0f;
				AppData.SkillTime[index] = TimeManager.CurrentTime;
				AppData.AddSkillCount(index);
				// Replaces the fixed 15 seconds set in Skill with the girl-boosted duration.
				duration = Duration;
				IgaworksManager.Retention("Skill", "Use");
				IgaworksManager.FirstTimeExperience("Skill", "Use");
			}
			if (index == 0)
			{
				GamePanel.Instance.hands[4].SetActive(false);
			}
		}
	}

	public bool Skill()
	{
		// Refuses while an effect is still running, so a press cannot restart it.
		if (curDuration < duration)
		{
			return false;
		}
		curDuration = 0f;
		duration = 15f;
		SkillManager.Instance.SkillStart(index);
		txtCooltime.color = Color.blue;
		if (index > 0)
		{
			SoundManager.Instance.Play(string.Format("skill{0}", index));
		}
		return true;
	}

	public void ResetCooltime()
	{
		if (curCooltime < Cooltime)
		{
			// Sets the count just short of full so the next Update adds a frame and redraws the
			// gauge and text. Back-dating SkillTime by Cooltime keeps a later CheckCooltime from
			// lowering the count.
			curCooltime = Cooltime - 0.001f;
		}
		AppData.SkillTime[index] = TimeManager.CurrentTime - (long)Cooltime;
	}
}
