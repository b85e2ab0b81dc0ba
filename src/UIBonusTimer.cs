/*
 * A ten-minute play timer that starts on Show and, once it is full, lets the player click for ten
 * coin drops. Each frame Update recomputes the remaining time from timeStart, updates the
 * countdown text and bar, announces each new minute value and shows a one-time tip past the
 * halfway point.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBonusTimer : MonoBehaviour
{
    public static UIBonusTimer Instance { get; private set; }

    public Slider barTimer;
    public Text txtTimer;
    public GameObject objHand;

	float timeStart;
    bool showTip;
    int lastMinute;

    public bool Visible { get { return gameObject.activeInHierarchy; } }

    public const float INTERVAL = 600;

    void Awake()
    {
        Instance = this;
        timeStart = Time.time;
        gameObject.SetActive(false);
        showTip = true;
    }

    public void Show()
    {
        if(gameObject.activeInHierarchy)
            return;

        gameObject.SetActive(true);
        timeStart = Time.time;
        objHand.SetActive(false);

		// 시간 계산
		float remainTime = INTERVAL - (Time.time - timeStart);
		long t = (long)(remainTime);
		// Seeds the last minute so the first Update does not announce the starting minute.
		lastMinute = ( TimeManager.GetMinute(t, false));
    }

    void Update()
    {       
        float remainTime = INTERVAL - (Time.time - timeStart);
        long t = (long)(remainTime);
		int minute = TimeManager.GetMinute(t, false);
        // Announces once for each change of the minute value, and a value of zero is never
        // announced; every other frame clears the notice.
        if(lastMinute != minute && minute > 0)
        {
            lastMinute = minute;
            UIMessage.Instance.Show(GoogleDocsLocalization.Instance.Format(
                    "first_play_reward", 
                    lastMinute+1),
                3
            );
            UINotice.Instance.ShowLocalizedText(GoogleDocsLocalization.Instance.Format(
                "first_play_reward", 
                lastMinute+1));
        }
        else
        {
            UINotice.Instance.Show(string.Empty);
        }
        
        // Empty once time is up. With under one whole second left it shows tenths; otherwise it
        // shows minutes and two-digit seconds.
        txtTimer.text = remainTime <= 0f 
            ? string.Empty
            : (t == 0 ? string.Format("{0:0.0}", remainTime) : string.Format("{0}:{1:00}", minute, TimeManager.GetSecond(t)));

        // Fills from 0 to 1 as the interval passes, and the hand appears once the bar is full.
        barTimer.value = 1f - remainTime / INTERVAL;

        if(objHand.activeInHierarchy == false && barTimer.value == 1f)
            objHand.SetActive(true);
            
        if(showTip && barTimer.value > 0.5f)
        {
            UIMessage.Instance.ShowLocalizedText("time_bonus_desc", 3);
            showTip = false;
        }
    }

    public void OnClick()
    {
        // Clicks before the whole interval has passed are ignored.
        if(Time.time - timeStart > INTERVAL)
        {
            gameObject.SetActive(false);
            objHand.SetActive(false);
			for(int i=0;i<10;++i)
				HeartPool.Instance.Spawn(typeof(UICoin));
            AppData.SetTutorial(AppData.TUTORIAL_FIRST_TIME_BONUS, true);
            UIMessage.Instance.ShowLocalizedText("time_bonus_after_message", 3);
            UINotice.Instance.Show(string.Empty);
            GamePanel.Instance.hands[7].SetActive(true);
        }
    }
}
