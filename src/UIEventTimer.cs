/*
 * Event countdown kept in AppData.EventTime. Each TimeManager timer tick lowers it by one and
 * shows it as minutes, seconds and a bar. Show refills it to INTERVAL if it ran out, and the
 * object hides itself when the countdown reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEventTimer : MonoBehaviour
{
    public static UIEventTimer Instance { get; private set; }

    public Slider barTimer;
    public Text txtTimer;
    
    public bool Visible { get { return gameObject.activeInHierarchy; } }

    public const int INTERVAL = 60 * 100;

    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

	void Start()
	{
		// Registered on first activation, because Awake deactivates the object and Unity runs
		// Start only once it is active.
		TimeManager.Instance.AddTimerHandler(delegate(long time) {
			
			AppData.EventTime--;
            int timeRemain = AppData.EventTime;
            if(timeRemain <= 0)
			{
				gameObject.SetActive(false);
				return;
			}

            txtTimer.text = string.Format("{0}:{1:00}", TimeManager.GetMinute(timeRemain, true), TimeManager.GetSecond(timeRemain));
            // The bar shows the fraction left: 3000 of 6000 gives 0.5.
            barTimer.value = 1f * timeRemain / INTERVAL;
		});
	}

    public bool Show()
    {
        if(gameObject.activeInHierarchy)
            return false;

        if(AppData.EventTime <= 0)
            AppData.EventTime = INTERVAL;
        
        gameObject.SetActive(true);
        return true;
    }

    public void OnClick()
    {
        EventPopup.Instance.Show();
    }
}
