/*
 * One day cell of a 28-day attendance calendar. Init picks the day's reward from its number, marks
 * claimed days and returns whether this cell can be claimed now; OnBtnAttendance grants the
 * reward, plays the stamp animation and advances the saved streak.
 */
using UnityEngine;
using UnityEngine.UI;
using SoldeFen;
using System.Collections;

public class UIAttendanceItem : MonoBehaviour
{
	public Image imgIcon;
	public Text txtDate;
	public Text txtCount;
	public Image imgClear;
	public GameObject imgSpacial;
	
	Image imgBackground;
	Button btnAttendance;
	UITweenScale tweenScale;

	int date;
	int count;
	enum eReward
	{
		Coin,
		Ticket,
		Diamond,
		Bikini,
	};
	eReward reward;

	public bool Init(int date)
	{
		bool result = false;
		imgBackground = GetComponent<Image>();
		btnAttendance = GetComponent<Button>();
		tweenScale = GetComponent<UITweenScale>();
		this.date = date;
		txtDate.text = date.ToString();
		// Every fourth day is a special reward, and weekday counts those days, so day 12 gives 3.
		int weekday = date / 4;
		if(date % 4 == 0)
		{
			imgSpacial.SetActive(true);	
			// Day 4 gives 10 tickets. Days 8, 16 and 24 give a bikini, or 10 gems once every
			// bikini is owned. Other special days give weekday * 4 - 5 gems: day 12 gives 7 and
			// day 28 gives 23.
			switch(weekday)
			{
				case 1:
				imgIcon.overrideSprite = SpriteManager.Instance["ticket"];
				imgIcon.SetNativeSize();
				imgIcon.transform.localScale = Vector3.one * 0.75f;
				count = 10;
				txtCount.text = count.ToString();
				txtCount.color = Color.white;
				reward = eReward.Ticket;
 				break;
				case 2:
				case 4:
				case 6:
				if(AppData.CheckBikiniAll())
				{
					imgIcon.overrideSprite = SpriteManager.Instance["gem"];
					imgIcon.SetNativeSize();
					imgIcon.transform.localScale = Vector3.one * 0.7f;
					count = 10;
					txtCount.text = count.ToString();
					txtCount.color = Color.cyan;
					reward = eReward.Diamond;
				}
				else
				{
					imgIcon.overrideSprite = SpriteManager.Instance["bikini"];
					imgIcon.SetNativeSize();
					imgIcon.transform.localScale = Vector3.one * 0.6f;
					txtCount.text = "BIKINI";
            		txtCount.fontSize = 28;
					txtCount.color = Color.yellow;
					reward = eReward.Bikini;
				}
				break;
				default:
				imgIcon.overrideSprite = SpriteManager.Instance["gem"];
				imgIcon.SetNativeSize();
				imgIcon.transform.localScale = Vector3.one * 0.7f;
				count = weekday * 4 - 5;
				txtCount.text = count.ToString();
				txtCount.color = Color.cyan;
				reward = eReward.Diamond;
				break;
			}
		}
		else
		{
			// Ordinary days give coins that rise with the number of ordinary days up to this one:
			// day 1 gives (2 * 1 - 1) * 10 = 10, and day 5 gives (2 * 4 - 1) * 10 = 70.
			count = (2 * (date - weekday) - 1) * 10;
			txtCount.text = count.ToString();
			reward = eReward.Coin;
			imgSpacial.SetActive(false);
		}
		// Claimable only if nothing was claimed yet on the current date and the saved streak stops
		// just before this day, so at most one cell can be active.
		result = (AppData.BonusLastDate < AttendancePopup.CurrentDate && AppData.BonusDays == date - 1);
		imgClear.gameObject.SetActive(AppData.BonusDays > date - 1);
		btnAttendance.interactable = result;
		tweenScale.enabled = result;
		return result;
	}

	public void OnBtnAttendance()
	{
		if(btnAttendance.interactable == false)
			return;
		
		btnAttendance.interactable = false;
		tweenScale.enabled = false;
		transform.localScale = Vector3.one;
		StartCoroutine(AnimAttendance());
		
		// Stays empty for the bikini, which shows its own message, so only the other rewards use
		// the generic notice below.
		string message = string.Empty;
		switch(reward)
		{
			case eReward.Bikini:
			int bikini = AppData.GetRandomBikini();
			UIMessage.Instance.Show(string.Format(GoogleDocsLocalization.Instance.Get("get_bikini")
			                                               , GoogleDocsLocalization.Instance.Get(string.Format("girl_{0:00}", bikini))), 3f);
			break;
			case eReward.Coin:
			message = "noti_coin_reward";
			AppData.Coin += count;
			break;
			case eReward.Diamond:
			message = "noti_gem_reward";
			AppData.Gem += count;
			break;
			case eReward.Ticket:
			message = "noti_ticket_reward";
			AppData.Ticket += count;
			break;
		}
		
		if(message.Length > 0)
		{
			UIMessage.Instance.Show(string.Format(GoogleDocsLocalization.Instance.Get(message), count), 3f);
		}
		AppData.BonusLastDate = TimeManager.GetDate(TimeManager.CurrentTime, true);
		// The streak wraps after 28 claims, so 27 becomes 0 and the calendar starts over.
		AppData.BonusDays = (AppData.BonusDays + 1)%28;
	}


	IEnumerator AnimAttendance()
	{
		float time = 0f;
		float duration = 0.3f;
		imgClear.gameObject.SetActive(true);
		imgClear.canvasRenderer.SetAlpha(0f);
		imgClear.CrossFadeAlpha(1f, duration, false);
		while(time < duration)
		{
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime;
			// A quarter sine eases the stamp down from 1.5 times its size to normal over 0.3
			// seconds.
			float t = Mathf.Sin(time / duration * 0.5f * Mathf.PI);
			imgClear.transform.localScale = Vector3.one * Mathf.Lerp(1.5f, 1f, t);
		}
		imgClear.transform.localScale = Vector3.one;
	}
}
