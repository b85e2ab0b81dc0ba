/*
 * Shows date points, a date number taken from the level, a live HH:mm clock and a random
 * background. Awake subscribes to user-data changes, Start registers the clock with TimeManager,
 * and Show fills in the points and picks the background.
 */
using UnityEngine;
using UnityEngine.UI;
using SoldeFen;

public class SpyPanel : BasePanel
{
    public static SpyPanel Instance { get; private set; }
    public Image imgBackground;
    public Slider barHP;
    public Slider barBossTimer;
    public Text txtLP;
    public Text txtDate;
    public Text txtCount;
    public Text txtWatch;
    public GameObject imgNote;
    public GameObject objExplain;

    protected override void Awake ()
    {
        base.Awake ();
        Instance = this;
        // Points are redrawn only while visible; Show sets them again on opening, which catches
        // changes made while hidden.
        UserDataManager.AddValueChangedHandler ("key_date_point", OnLovePointChangeHandler);
        UserDataManager.AddValueChangedHandler ("key_level", (value) => {
            // The displayed date is one more than the stored level.
            txtDate.text = (AppData.Level+1).ToString ();
        });
    }

    protected override void Start ()
    {
        base.Start ();
        TimeManager.Instance.AddTimerHandler ((time) => {
            txtWatch.text = System.DateTime.Now.ToString ("HH:mm");
        });
    }

    public override void Show ()
    {
		AdsManager.Instance.ShowBottom ();
        Show (true);
        txtLP.text = Utils.ToMetricPrefixString (AppData.DatePoint);
		// The integer Random.Range excludes its upper bound, so any background index can be
		// picked.
		imgBackground.overrideSprite = BackgroundManager.Instance.backgrounds [UnityEngine.Random.Range (0, BackgroundManager.Instance.backgrounds.Length)];
        objExplain.SetActive (true);
    }

    public override void Hide ()
    {
        Hide (true);
    }

    void OnLovePointChangeHandler (object value)
    {
        // The stored value must be a boxed double, or this cast throws.
        double dp = (double)value;
        if (Visible) {
            txtLP.text = Utils.ToMetricPrefixString (dp);
        }
    }

    public void OnBtnNote ()
    {
        Hide ();
        GamePanel.Instance.OnBtnNote ();
    }
}
