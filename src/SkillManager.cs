using UnityEngine;

/// <summary>
/// Skill state: active flags 0-4 for the skill buttons and 5 for the shop's Obsession, which
/// times itself. Also runs the auto touch while AppData.AutoTouchTime >= 0.
/// </summary>
public class SkillManager : MonoBehaviour
{
	public static string[] SKILL_NAME = { "skill_touch", "skill_heart", "skill_present", "skill_hurry", "skill_passion", "skill_kiss", "skill_rebirth" };
	public static int[] SKILL_LEVEL_LIMIT = { 0, 10, 25, 50, 75, 100, 150 };
	public static float[] SkillCooltime = { 60, 180, 300, 600, 900 };
	public static float[] SkillDuration = { 1, 30, 30, 30, 30 };
	public static UISkillButton[] btnSkill = new UISkillButton[5];

	const float OBSESSION_DURATION = 300f;
	const float AUTO_TOUCH_INTERVAL = 0.2f;

	public static SkillManager Instance { get; private set; }

	bool[] activated = new bool[6];
	float obsession;
	float autoTouch;

	void Awake()
	{
		Instance = this;
	}

	public bool IsActivated(int index)
	{
		return activated[index];
	}

	public void Skill(int index)
	{
		btnSkill[index].Skill();
	}

	public void SkillStart(int index)
	{
		activated[index] = true;
		switch (index)
		{
		case 0:
			EffectManager.Instance.Effect(EffectManager.eType.SkillDamage);
			break;
		case 1:
			EffectManager.Instance.Effect(EffectManager.eType.SkillGift);
			break;
		case 3:
			// Tap damage rises while it runs; the HUD's TAP shows it.
			GamePanel.Instance.UpdateInfo();
			break;
		case 4:
			EffectManager.Instance.Effect(EffectManager.eType.SkillKiss);
			break;
		case 5:
			obsession = OBSESSION_DURATION;
			break;
		}
	}

	public void SkillEnd(int index)
	{
		activated[index] = false;
		if (index == 1)
			EffectManager.Instance.EffectEnd(EffectManager.eType.SkillGift);
		else if (index == 3)
			GamePanel.Instance.UpdateInfo();
	}

	void Update()
	{
		float dt = Time.deltaTime;

		// A running skill's button counts its duration down and calls SkillEnd when it is over.
		for (int i = 0; i < btnSkill.Length; i++)
		{
			if (btnSkill[i] != null && activated[i])
				btnSkill[i].UpdateDuration(dt);
		}

		if (activated[5] && (obsession -= dt) <= 0)
			SkillEnd(5);

		// Auto touch: AUTO_TOUCH_INTERVAL taps a second while time is left; below 0 it rests at -1.
		if (AppData.AutoTouchTime >= 0 && GamePanel.Instance.Visible)
		{
			float time = AppData.AutoTouchTime - dt;
			for (autoTouch += dt; autoTouch >= AUTO_TOUCH_INTERVAL; autoTouch -= AUTO_TOUCH_INTERVAL)
				GirlManager.Instance.Current.Attack.Attack();
			AppData.AutoTouchTime = time < 0 ? -1 : time;
		}
	}
}
