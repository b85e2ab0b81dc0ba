using UnityEngine;

/// <summary>
/// The dice bonus button on the HUD: shown when TimeManager.IsBonus; a roll of 1-6 gives that many
/// percent of the girl's bonus love points.
/// </summary>
public class UIBonus : MonoBehaviour
{
	public static UIBonus Instance { get; private set; }

	void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);
	}

	public void Show()
	{
		gameObject.SetActive(TimeManager.IsBonus);
	}

	public void OnClick()
	{
		int dice = Random.Range(1, 7);
		SoundManager.Instance.Play("dice");
		GamePanel.Instance.EffectBonus(DataManager.Girl.Bonus * 0.01 * dice);
		UserDataManager.BonusTime = TimeManager.CurrentTime;
		AppData.BonusCount++;
		gameObject.SetActive(false);
	}
}
