/*
 * Drives the enemy HP bar, the stage counter and the boss countdown. Awake registers the
 * key_stage_count handler, which refreshes the counter text here and on SpyPanel and resets the
 * timer to BossTime during a boss. While the game panel is visible, Update counts the timer down.
 * At zero it calls OnBtnBoss, which ends the boss with Gone(false) and reruns the handler. Name
 * fills the name texts for three ranges of index.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHP : MonoBehaviour
{
    private const float BOSS_TIME_LIMIT = 30f;

    public static UIHP Instance { get; private set; }

    public Slider barHP;
    public Text txtName;
    public Text txtHP;
    public Button btnStageCount;
    public Text txtStageCount;
    public Text txtTimer;
    public Slider barTimer;

    public GameObject hand;
    public Text txtBossInfo;

    public GameObject objName;
    public Text txtRealName;

    /// <summary>
    /// The base 30 seconds is raised by the girl's EffectX as a percentage; e.g. EffectX 20 gives
    /// 30 × 1.2 = 36 seconds.
    /// </summary>
    public float BossTime { get { return BOSS_TIME_LIMIT * (1 + GirlManager.Instance.GetRealGirl(AppData.Real.BossTime).EffectX * 0.01f); } }

    private float time;

    public float Value
    {
        get { return barHP.value; }
        set
        {
            barHP.value = value;
            // The HP text is taken from the current girl's CurrentHP, not from the value assigned
            // to the bar.
            txtHP.text = SoldeFen.Utils.ToMetricPrefixString(GirlManager.Instance.Current.CurrentHP);
        }
    }

    private void Awake()
    {
        Instance = this;

        UserDataManager.AddValueChangedHandler("key_stage_count", new UserDataManager.OnValueChanged(OnStageCountChangedHandler));
    }

	private void Start()
	{
        AppData.StageCount = AppData.StageCount;
	}

	private void Update()
    {
        if (!GamePanel.Instance.Visible)
            return;

        // boss timer
        if (GirlManager.Instance.IsBoss && !GirlManager.Instance.IsBossFailed && time > 0)
        {
            txtTimer.text = string.Format("{0:0.0}", time);
            time -= Time.deltaTime;

            // The fraction remaining drives both bars; e.g. 9 of 36 seconds gives 0.25.
            float value = time / BossTime;
            SpyPanel.Instance.barBossTimer.value = value;
            barTimer.value = value;

            if (time <= 0)
            {
                txtTimer.text = string.Empty;
                barTimer.gameObject.SetActive(false);
                SpyPanel.Instance.barBossTimer.gameObject.SetActive(false);

                // OnBtnBoss ends the boss and reruns the stage handler, which resets time for the
                // new state.
                OnBtnBoss();
                UIMessage.Instance.ShowLocalizedText("boss_failed");

                // The hand hint appears only on the first boss failure, since TUTORIAL_BOSS_FAILED is
                // set right after.
                if (!AppData.GetTutorial(AppData.TUTORIAL_BOSS_FAILED))
                {
                    hand.SetActive(true);
                    AppData.SetTutorial(AppData.TUTORIAL_BOSS_FAILED, true);
                }
            }
        }
    }

    public void Name(int index)
    {
        // Indexes below OriginalGirlCount get localized names and boss info from Girls sheet row
        // index + 2. The next RealGirlData.Count indexes take the name from GetRealGirlByImage,
        // and all higher indexes get the man_name text.
        if (index < AppData.OriginalGirlCount)
        {
            txtName.text = GoogleDocsLocalization.Instance.Get(string.Format("girl_{0:00}", index));
            txtBossInfo.text = string.Format(GoogleDocsLocalization.Instance.Get("boss_info"),
                GoogleDocsLocalization.Instance.Get(SA.GoogleDoc.API.GetValue<string>("Girls", index + 2, 8, 0)),
                SA.GoogleDoc.API.GetValue<string>("Girls", index + 2, 3, 0),
                GoogleDocsLocalization.Instance.Get(SA.GoogleDoc.API.GetValue<string>("Girls", index + 2, 7, 0)));
            txtRealName.text = string.Empty;
        }
        else if (index < AppData.OriginalGirlCount + RealGirlData.Count)
        {
            txtRealName.text = GirlManager.Instance.GetRealGirlByImage(index - AppData.OriginalGirlCount).Name;
        }
        else
        {
            txtRealName.text = GoogleDocsLocalization.Instance.Get("man_name");
        }

        objName.SetActive(index < AppData.OriginalGirlCount);
    }

    public void OnBtnBoss()
    {
        if (!GirlManager.Instance.IsBoss)
            return;

        GirlManager.Instance.Gone(false);
        // The handler ignores its argument; the call only recomputes the counter and timer.
        OnStageCountChangedHandler(0);
        
        hand.SetActive(false);
    }

    private void OnStageCountChangedHandler(object value)
    {
        // During a boss the text is a localized label chosen by whether the boss failed; otherwise
        // it reads stage/BossIndex, e.g. 3/10.
        txtStageCount.text = GirlManager.Instance.IsBoss ? 
            GoogleDocsLocalization.Instance.Get(GirlManager.Instance.IsBossFailed ? "btn_boss_on" : "btn_boss_off") : string.Format("{0}/{1}", AppData.StageCount, GirlManager.Instance.BossIndex);
        btnStageCount.interactable = GirlManager.Instance.IsBoss;
        SpyPanel.Instance.txtCount.text = GirlManager.Instance.IsBoss && !GirlManager.Instance.IsBossFailed ? "BOSS" : string.Format("{0}/{1}", AppData.StageCount, GirlManager.Instance.BossIndex);

        // time is BossTime only during a boss; zero keeps Update's countdown from running.
        time = GirlManager.Instance.IsBoss ? BossTime : 0;

        txtTimer.text = string.Empty;
        barTimer.gameObject.SetActive(GirlManager.Instance.IsBoss && !GirlManager.Instance.IsBossFailed);
        SpyPanel.Instance.barBossTimer.gameObject.SetActive(barTimer.gameObject.activeInHierarchy);
        barTimer.value = 1f;
    }
}
