using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the new level for SHOW_TIME seconds, then hides itself.
/// </summary>
public class NextLevelPanel : BasePanel
{
	const float SHOW_TIME = 1.5f;

	public static NextLevelPanel Instance { get; private set; }

	public Text txtLevel;

	float remain;

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	public override void Show()
	{
		txtLevel.text = (AppData.Level + 1).ToString();
		remain = SHOW_TIME;
		base.Show();
	}

	protected override void Update()
	{
		base.Update();
		if (remain > 0 && (remain -= Time.deltaTime) <= 0)
			Hide();
	}
}
