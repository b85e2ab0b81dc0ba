/*
 * A row of the skill upgrade list, where Index selects the skill and Level reads and writes
 * AppData.SkillLevel for it. Refresh shows the description and the prices for 1, 10 and 100
 * levels. It allows upgrades only once skill 0's level reaches SKILL_LEVEL_LIMIT[Index] and the
 * previous skill is unlocked. Upgrade spends AppData.DatePoint. For skill 0, holding the main
 * button longer than half a second reveals the 10x and 100x buttons, and the OnPointUp timer hides
 * them 2 seconds later. Row 6 only opens the rebirth popup.
 */
using System.Collections;
using SoldeFen;
using UnityEngine;
using UnityEngine.UI;

public class UISkillListItem : UIListItem
{
	private const int SKILL_REBIRTH = 6;

	public Image imgIcon;
	public Text txtName;
	public Text txtLevel;
	public Text txtDesc;
	public Text[] txtPrice;
	public Text txtEffect;
	public Button[] btnUpgrade;
	public ParticleEmitter[] particles;
	public GameObject imgNew;
	public GameObject imgLight;
	private double price10;
	private double price100;
	private bool isDown;
	private float downTime;
	private float closeTime;

	private int Level
	{
		get
		{
			return AppData.SkillLevel[Index];
		}
		set
		{
			AppData.SkillLevel[Index] = value;
		}
	}

	private double Price
	{
		get
		{
			return DataManager.Skill.Price(Index);
		}
	}

	/// <summary>
	/// The bulk buttons appear after a 0.5-second hold, except where the summed price overflowed to
	/// infinity. closeTime counts down only while the button is not held.
	/// </summary>
	protected void Update()
	{
		if (isDown)
		{
			downTime += Time.deltaTime;
			if (downTime > 0.5f)
			{
				btnUpgrade[1].gameObject.SetActive(!double.IsPositiveInfinity(price10));
				btnUpgrade[2].gameObject.SetActive(!double.IsPositiveInfinity(price100));
			}
		}
		else if (closeTime > 0f)
		{
			closeTime -= Time.deltaTime;
			if (closeTime <= 0f)
			{
				btnUpgrade[1].gameObject.SetActive(false);
				btnUpgrade[2].gameObject.SetActive(false);
			}
		}
	}

	public override void UpdateData(int index)
	{
		base.UpdateData(index);
		imgIcon.overrideSprite = SkillPanel.Instance.skills[index];
		imgLight.SetActive(index == SKILL_REBIRTH);
		UpdateName();
		Refresh();
		// CheckNew unboxes its argument as a double, so callers must pass a boxed double.
		CheckNew(AppData.DatePoint);
	}

	public void UpdateName()
	{
		string text = GoogleDocsLocalization.Instance.Get(SkillManager.SKILL_NAME[Index]);
		// For skill 0 in Korean after at least one rebirth, the man's name is prefixed.
		txtName.text = ((Index == 0 && GoogleDocsLocalization.Instance.IsKorean && AppData.Rebirth > 0) ? string.Format("{0}, {1}", GoogleDocsLocalization.Instance.Get(string.Format("man_name_{0:00}", AppData.ManName)), text) : text);
	}

	public override void Refresh()
	{
		txtDesc.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (Index == SKILL_REBIRTH) ? 63 : 33);
		// A still-locked skill, at Level 0, previews the damage of level 1.
		txtDesc.text = ((Index == SKILL_REBIRTH) ? GoogleDocsLocalization.Instance.Get("skill_rebirth_desc") : string.Format(GoogleDocsLocalization.Instance.Get(string.Format("{0}_desc", SkillManager.SKILL_NAME[Index])), DataManager.Skill.GetDamage(Index, AppData.SkillLevel[Index] + ((Level <= 0) ? 1 : 0)).ToMetricPrefixString()));
		// The row stays hidden until the previous skill has at least one level.
		base.gameObject.SetActive(Index == 0 || AppData.SkillLevel[Index - 1] > 0);
		if (AppData.SkillLevel[0] >= SkillManager.SKILL_LEVEL_LIMIT[Index])
		{
			txtPrice[0].text = ((Price == 0.0) ? string.Empty : Price.ToMetricPrefixString());
			double bulkPrice = 0.0;
			int level = Level;
			// Starting at level 3, for example, price10 sums the prices of levels 3 to 12. The
			// next loop continues from that total, so price100 covers levels 3 to 102.
			for (int i = 0; i < 10; i++)
			{
				bulkPrice += DataManager.Skill.GetPrice(Index, level + i);
			}
			price10 = bulkPrice;
			txtPrice[1].text = bulkPrice.ToMetricPrefixString();
			btnUpgrade[1].interactable = bulkPrice <= AppData.DatePoint;
			for (int j = 10; j < 100; j++)
			{
				bulkPrice += DataManager.Skill.GetPrice(Index, level + j);
			}
			price100 = bulkPrice;
			txtPrice[2].text = bulkPrice.ToMetricPrefixString();
			btnUpgrade[2].interactable = bulkPrice <= AppData.DatePoint;
			if (Level > 0)
			{
				// Shows the gain in damage from the next level over the current damage.
				txtEffect.text = string.Format("+{0}", (DataManager.Skill.GetDamage(Index, Level + 1) - DataManager.Skill.Damage(Index)).ToMetricPrefixString());
				txtEffect.font = GamePanel.Instance.fonts[1];
				txtLevel.text = ((Index == 0 && AppData.Rebirth > 0) ? string.Format(GoogleDocsLocalization.Instance.Get("skill_level_rebirth"), Level, AppData.Rebirth) : string.Format("Lv.{0}", Level));
				if (Index > 0)
				{
					GamePanel.Instance.btnSkill[Index - 1].SetActive(true);
				}
			}
			else
			{
				txtLevel.text = string.Empty;
				txtEffect.text = ((Index == SKILL_REBIRTH) ? GoogleDocsLocalization.Instance.Get("rebirth") : GoogleDocsLocalization.Instance.Get("unlock"));
				txtEffect.font = GamePanel.Instance.fonts[0];
			}
			// The rebirth row is always clickable, since it only opens a popup.
			btnUpgrade[0].interactable = Index == SKILL_REBIRTH || ((Index == 0 || AppData.SkillLevel[Index - 1] > 0) && AppData.DatePoint >= Price);
		}
		else
		{
			txtLevel.text = string.Empty;
			txtPrice[0].text = string.Empty;
			txtPrice[1].text = string.Empty;
			txtPrice[2].text = string.Empty;
			txtEffect.text = string.Format(GoogleDocsLocalization.Instance.Get("skill_level_limit"), SkillManager.SKILL_LEVEL_LIMIT[Index]);
			btnUpgrade[0].interactable = false;
		}
	}

	public void Upgrade()
	{
		if (Index == SKILL_REBIRTH)
		{
			RebirthPopup.Instance.Show();
			return;
		}
		// A release after a long hold counts as opening the bulk buttons, not as a single upgrade.
		if (!(downTime > 0.5f) && !(Price > AppData.DatePoint))
		{
			SoundManager.Instance.Play("upgrade");
			StartCoroutine(AnimUpgrade());
			GamePanel.Instance.btnMenu[0].GetComponent<UIMenuButton>().New(false);
			imgNew.SetActive(false);
			double price = Price;
			Level++;
			AppData.DatePoint -= price;
			UpdateData(Index);
			// The first level makes the next row visible, so it is redrawn.
			if (Level == 1)
			{
				SkillPanel.Instance.UpdateCell(Index + 1);
			}
			if (AppData.Rebirth == 0 && SkillPanel.Instance.hand.gameObject.activeInHierarchy)
			{
				SkillPanel.Instance.EndTutorial();
			}
			GamePanel.Instance.UpdateInfo();
			if (Index == 0)
			{
				// Exact equality is enough here because a single upgrade cannot skip past a limit.
				for (int i = 1; i < SkillManager.SKILL_LEVEL_LIMIT.Length; i++)
				{
					if (Level == SkillManager.SKILL_LEVEL_LIMIT[i])
					{
						SkillPanel.Instance.UpdateCell(i);
					}
				}
			}
			else if (AppData.Rebirth == 0 && Index == 1 && Level == 1)
			{
				// The tutorial hand that UISkillButton 0 hides when pressed.
				GamePanel.Instance.hands[4].SetActive(true);
			}
		}
	}

	public void Upgrade(int level)
	{
		closeTime = 2f;
		// Any level other than 10 is charged price100.
		double price = ((level == 10) ? price10 : price100);
		if (!(price > AppData.DatePoint))
		{
			SoundManager.Instance.Play("upgrade");
			StartCoroutine(AnimUpgrade());
			GamePanel.Instance.btnMenu[0].GetComponent<UIMenuButton>().New(false);
			imgNew.SetActive(false);
			Level += level;
			AppData.DatePoint -= price;
			UpdateData(Index);
			GamePanel.Instance.UpdateInfo();
			if (Index == 0)
			{
				for (int i = 1; i < SkillManager.SKILL_LEVEL_LIMIT.Length; i++)
				{
					// This uses >= because a jump of 10 or 100 levels can pass a limit rather than
					// land on it.
					if (Level >= SkillManager.SKILL_LEVEL_LIMIT[i])
					{
						SkillPanel.Instance.UpdateCell(i);
					}
				}
			}
		}
	}

	private IEnumerator AnimUpgrade()
	{
		foreach (ParticleEmitter particle in particles)
		{
			// A burst of 2 particles, then 0.2 seconds of continuous emission.
			particle.Emit(2);
			particle.emit = true;
		}
		yield return new WaitForSeconds(0.2f);
		foreach (ParticleEmitter particle in particles)
		{
			particle.emit = false;
		}
	}

	public bool CheckNew(object point)
	{
		if (AppData.SkillLevel[0] >= SkillManager.SKILL_LEVEL_LIMIT[Index])
		{
			btnUpgrade[0].interactable = Index == SKILL_REBIRTH || ((Index == 0 || AppData.SkillLevel[Index - 1] > 0) && (double)point >= Price);
		}
		else
		{
			btnUpgrade[0].interactable = false;
		}
		// Only rows other than skill 0 mark themselves new, and they also flag the menu button.
		// The result reports whether the row is affordable and unlocked.
		if (Index != 0 && AppData.SkillLevel[Index - 1] > 0 && AppData.SkillLevel[0] >= SkillManager.SKILL_LEVEL_LIMIT[Index] && (double)point >= Price)
		{
			imgNew.SetActive(true);
			GamePanel.Instance.btnMenu[0].GetComponent<UIMenuButton>().New(true);
			return true;
		}
		imgNew.SetActive(false);
		return false;
	}

	public void OnPointDown()
	{
		// Only skill 0 arms the hold, and only while its main button is clickable and Level is not
		// 1.
		if (!btnUpgrade[0].interactable || Index != 0 || Level == 1)
		{
			return;
		}
		isDown = true;
		downTime = 0f;
		btnUpgrade[1].interactable = !double.IsPositiveInfinity(price10) && price10 <= AppData.DatePoint;
		btnUpgrade[2].interactable = !double.IsPositiveInfinity(price100) && price100 <= AppData.DatePoint;
	}

	public void OnPointUp()
	{
		isDown = false;
		// Starts the 2-second countdown that hides the bulk buttons.
		closeTime = 2f;
	}
}
