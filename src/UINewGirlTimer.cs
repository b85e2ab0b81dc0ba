/*
 * A countdown bar, hidden in Awake. On each timer tick it compares INTERVAL with
 * UpdatePlayTime151026, and when the difference reaches zero it calls SetGirlClear(30, 2) and
 * hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINewGirlTimer : MonoBehaviour
{
    public const int INTERVAL = 4140;
    
    public static UINewGirlTimer Instance { get; private set; }

    public Slider barTimer;
    public Text txtTimer;

    public bool Visible { get { return gameObject.activeInHierarchy; } }

    private void Awake()
    {
        Instance = this;

        gameObject.SetActive(false);
    }

    private void Start()
    {
        TimeManager.Instance.AddTimerHandler(delegate(long time)
        {
            long value = INTERVAL - AppData.UpdatePlayTime151026;
            if (value <= 0)
            {
                AppData.SetGirlClear(30, 2);
                gameObject.SetActive(false);
            }
            else
            {
                txtTimer.text = string.Format("{0}:{1:00}", TimeManager.GetMinute(value, true), TimeManager.GetSecond(value));
                // The bar fills as the remainder shrinks; e.g. 2070 remaining gives 1 − 2070/4140
                // = 0.5.
                barTimer.value = 1 - value / (float)INTERVAL;
            }
        });
    }

    public void OnBtnClicked()
    {
        UIMessage.Instance.ShowLocalizedText("message_69mins_bonus");
    }
}
