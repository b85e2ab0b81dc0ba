/*
 * Rebirth confirmation popup that shows the gem reward for restarting: a level bonus plus a gift
 * bonus, doubled on payout, beside a scrollable table of the level bonus for every tenth level
 * from 70 to 4000. Show computes and caches both bonuses, and OnBtnOK pays out those cached
 * values, so Show must run before the button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class RebirthPopup : BasePopup
{
    public Text txtLevelBonus;
    public Text txtGiftBonus;
    public Text txtTotalBonus;
    public Text txtTotal;
    public Text[] txtNextLevel;
    public Text[] txtNextLevelBonus;

    public Text txtRebirthBonus;
    public Text txtDateDays;
    public ScrollRect tableBonus;

    public static RebirthPopup Instance { get; private set;}
	
	
    protected override void Awake()
    {
        base.Awake();

        Instance = this;
    }

    protected override void Start()
    {
        base.Start();

        int minDate = 0;
        string dates = string.Empty;
        string bonuses = string.Empty;
        dates = "70";
        bonuses = CalculateBonus(70).ToString("N0");
        // Builds one text column per side so the two Text fields line up row for row: 70 first,
        // then 80 to 4000 in steps of 10.
        for(int i=80; i<=4000; i+=10)
        {
            dates = string.Format("{0}\n{1:N0}", dates, i);
            bonuses = string.Format("{0}\n{1:N0}", bonuses, CalculateBonus(i));
        }

        txtDateDays.text = dates;
        txtRebirthBonus.text = bonuses;

    }

    int levelBonus = 0;
    int giftBonus = 0;

    public override void Show()
    {
        base.Show();

        // 보너스 계산
        levelBonus = CalculateBonus(AppData.Level + 1);
        // One bonus per thousand of GiftLevelUp, scaled by the same multiplier as the level bonus
        // and truncated: 2500 with no extra effect gives 2.
        giftBonus = (int)(AppData.GiftLevelUp / 1000f * (1f + GirlManager.Instance.GetRealGirlEffect(AppData.Real.SalvageBonus)));

        txtLevelBonus.text = levelBonus.ToString("N0");
        txtGiftBonus.text = giftBonus.ToString("N0");
        txtTotalBonus.text = (levelBonus + giftBonus).ToString("N0");

        // x2 보너스
        txtTotal.text = ((levelBonus + giftBonus) * 2).ToString("N0");

        int curLevel = (AppData.Level + 1);
        for(int i=0; i<2; ++i)
        {
            // Shows the next two multiples of ten above the current level: curLevel 73 gives 80
            // and 90.
            txtNextLevel[i].text = string.Format(GoogleDocsLocalization.Instance.Get("rebirth_next_level_bonus")
                , ((curLevel / 10) + i + 1) * 10);
            txtNextLevelBonus[i].text = CalculateBonus(((curLevel / 10) + i + 1) * 10).ToString("N0");
        }

        tableBonus.verticalNormalizedPosition = 1f - (curLevel - 80f) / (4000 - 70);
    }

    public override void OnBtnOK ()
    {
        base.OnBtnOK ();

        AppData.Gem += (int)((float)(levelBonus + giftBonus) * 2);
        ++AppData.Rebirth;

        GamePanel.Instance.Restart();
        RebirthPanel.Instance.Show();
    }

    private int CalculateBonus(int date)
    {
        // Rounds the level down to a multiple of ten, subtracts 49, clamps at zero, divides by 20,
        // raises to 1.7 and scales by 1 plus the effect: level 75 gives 21 / 20 = 1.05, about
        // 1.09, which truncates to 1 with no effect.
        return (int)(Mathf.Pow((Mathf.Max(0f, date - date % 10 - (30f + 19))) / 20f, 1.7f) * (1f + GirlManager.Instance.GetRealGirlEffect(AppData.Real.SalvageBonus)));
    }
}
