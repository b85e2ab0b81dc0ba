using System.Collections;
using UnityEngine;

/// <summary>
/// At the first start, plays the talk bubbles one after another (talks[i] says "intro_talk_NN" with
/// NN = i), then sets TUTORIAL_INTRO and hides. Later starts leave it hidden.
/// </summary>
public class IntroPanel : BasePanel
{
	public static IntroPanel Instance { get; private set; }

	public UIIntroTalkItem[] talks;

	int current;

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		foreach (UIIntroTalkItem talk in talks)
			talk.gameObject.SetActive(false);

		if (!AppData.GetTutorial(AppData.TUTORIAL_INTRO))
		{
			Show(true);
			current = -1;
			OnTalkEnd();
		}
	}

	public void OnTalkEnd()
	{
		if (++current < talks.Length)
		{
			talks[current].gameObject.SetActive(true);
			talks[current].Talk(GoogleDocsLocalization.Instance.Get(string.Format("intro_talk_{0:00}", current)));
		}
		else
		{
			StartCoroutine(AnimEnd());
		}
	}

	IEnumerator AnimEnd()
	{
		// Leaves the last line on screen for a moment.
		yield return new WaitForSeconds(1f);
		AppData.SetTutorial(AppData.TUTORIAL_INTRO, true);
		Hide();
	}
}
