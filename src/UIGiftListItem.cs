/*
 * A list row for one purchasable item. It shows the item's icon, name, level, damage, price and
 * grade, and lets the player buy one level, or ten or a hundred levels after holding the button.
 * UpdateData stores the index and calls Refresh, which reads the level and caches price, price10
 * and price100 for Buy, Upgrade and the hold logic. OnPointDown and OnPointUp set isDown and
 * closeTime. Update uses them to show the bulk buttons after half a second of holding and to hide
 * them two seconds after release. Buy and Upgrade spend DatePoint, raise the level and refresh the
 * row, and on the first purchase they update the next cell.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIGiftListItem : UIListItem
{
    public Image imgIcon;
    public Text txtName;
    public Text txtLevel;
    public Text txtDamage;
    public Text txtGrade;
    public Text[] txtPrice;
    public Text txtEffect;
    public Button[] btnUpgrade;
    public ParticleEmitter[] particles;
    public GameObject imgNew;
    public Image imgGrade;

    /// <summary>
    /// Cost of the next single level, cached by Refresh and checked by Buy and CheckNew.
    /// </summary>
    private double price;
    /// <summary>
    /// Totals cached by Refresh for the ten- and hundred-level buttons; Update and OnPointDown
    /// treat positive infinity as a total that can't be offered.
    /// </summary>
    private double price10;
    private double price100;
    private int level;
    private double damage;
    /// <summary>
    /// downTime counts seconds while the single-level button is held; closeTime counts down after
    /// release until the bulk buttons hide.
    /// </summary>
    private bool isDown;
    private float downTime;
    private float closeTime;

    protected void Update()
    {
        if (isDown)
        {
            downTime += Time.deltaTime;
            // Past half a second of holding, the bulk buttons appear, except one whose total is
            // infinite. Buy refuses while downTime is above this same threshold, so the click that
            // ends a long hold buys nothing.
            if (downTime > 0.5f)
            {
                btnUpgrade[1].gameObject.SetActive(!double.IsPositiveInfinity(price10));
                btnUpgrade[2].gameObject.SetActive(!double.IsPositiveInfinity(price100));
            }
        }
        else if (closeTime > 0)
        {
            closeTime -= Time.deltaTime;
            // Both bulk buttons hide when the two-second countdown set by OnPointUp or Upgrade
            // runs out.
            if (closeTime <= 0)
            {
                btnUpgrade[1].gameObject.SetActive(false);
                btnUpgrade[2].gameObject.SetActive(false);
            }
        }
    }

    public override void UpdateData(int index)
    {
        base.UpdateData(index);
        imgIcon.overrideSprite = AppData.ItemImage[index];
        // The name key comes from the "Item" sheet, row 1, column (index + 1) * 2; e.g. index 0
        // reads column 2 and index 3 reads column 8.
        txtName.text = GoogleDocsLocalization.Instance.Get(SA.GoogleDoc.API.GetValue<string>("Item", 1, (index + 1) * 2, 0));

        Refresh();
        // CheckNew compares against price, so it has to run after Refresh has set it.
        CheckNew(AppData.DatePoint);
    }

    /// <summary>
    /// Item 29 caps at 6000 levels and every other item at 7000; IsMaxLevel uses the same limits.
    /// </summary>
    int MaxLevel { get { return Index == 29 ? 6000 : 7000; } }

    public bool IsMaxLevel()
    {
        if (Index == 29)
        {
            return level >= 6000;
        }
        else
        {
            return level >= 7000;
        }
    }

    public override void Refresh()
    {
        level = AppData.ItemLevel[Index];
        price = DataManager.Item.Price(Index);
        damage = DataManager.Item.GetDamage(Index, AppData.ItemLevel[Index] + 1);
        // myDamage is the current damage, zero before the first level, while damage is the value
        // at level + 1, so the effect text shows the gain from one more level.
        double myDamage = level == 0 ? 0 : DataManager.Item.Damage(Index);

        txtDamage.text = double.IsPositiveInfinity(myDamage) ? "Infinity DPS" : string.Format("{0} DPS", SoldeFen.Utils.ToMetricPrefixString(myDamage));
        txtEffect.text = IsMaxLevel() ? GoogleDocsLocalization.Instance.Get("max_level") : string.Format("+{0}", SoldeFen.Utils.ToMetricPrefixString(damage - myDamage));
        txtLevel.text = IsMaxLevel() ? "Lv.MAX" : string.Format("Lv.{0}", level);

        txtPrice[0].text = IsMaxLevel() ? string.Empty : SoldeFen.Utils.ToMetricPrefixString(price);
        btnUpgrade[0].interactable = !IsMaxLevel() && AppData.DatePoint >= price;

        double p = 0;
        int l = level;
        // price10 sums the next ten level prices starting at the current level, up to the cap; e.g.
        // at level 5 it adds the prices for levels 5 through 14.
        for (int i = 0; i < 10 && l + i < MaxLevel; i++)
            p += DataManager.Item.GetPrice(Index, l + i);
        price10 = p;
        txtPrice[1].text = SoldeFen.Utils.ToMetricPrefixString(p);
        // p keeps the ten-level sum, so the next loop continues from offset 10 and price100
        // includes the levels counted in price10.
        btnUpgrade[1].interactable = !IsMaxLevel() && p <= AppData.DatePoint;

        // Near the cap both loops stop early; e.g. at level 6950 of 7000, the ten-level total
        // covers 6950–6959 and the hundred-level total stops at 6999, covering 50 levels.
        for (int i = 10; i < 100 && l + i < MaxLevel; i++)
            p += DataManager.Item.GetPrice(Index, l + i);
        price100 = p;
        txtPrice[2].text = SoldeFen.Utils.ToMetricPrefixString(p);
        btnUpgrade[2].interactable = !IsMaxLevel() && p <= AppData.DatePoint;

        // The row is shown only for the first item or once the previous item has at least one
        // level.
        gameObject.SetActive(Index == 0 || AppData.ItemLevel[Index - 1] > 0);

        int upgrade = -1;
        string grade = string.Empty;
        // The badge appears from level 50. The chain picks the next grade from the UPGRADE_LEVEL
        // thresholds, while the badge shows the grade already reached; e.g. between thresholds 0
        // and 1 the next grade is C and the badge is D.
        imgGrade.gameObject.SetActive(level >= 50);
        if (level < DataManager._Item.UPGRADE_LEVEL[0])
        {
            upgrade = DataManager.Item.UpgradeLevel(0);
            grade = "D";
        }
        else if (level < DataManager._Item.UPGRADE_LEVEL[1])
        {
            upgrade = DataManager.Item.UpgradeLevel(1);
            grade = "C";
            imgGrade.overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasItem", "grade_d");
        }
        else if (level < DataManager._Item.UPGRADE_LEVEL[2])
        {
            upgrade = DataManager.Item.UpgradeLevel(2);
            grade = "B";
            imgGrade.overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasItem", "grade_c");
        }
        else if (level < DataManager._Item.UPGRADE_LEVEL[3])
        {
            upgrade = DataManager.Item.UpgradeLevel(3);
            grade = "A";
            imgGrade.overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasItem", "grade_b");
        }
        else if (level < DataManager._Item.UPGRADE_LEVEL[4])
        {
            upgrade = DataManager.Item.UpgradeLevel(4);
            grade = "S";
            imgGrade.overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasItem", "grade_a");
        }

        // upgrade stays -1 only when level has passed all five thresholds, so the text is cleared
        // and the S badge is shown.
        if (upgrade > -1)
        {
            txtGrade.text = string.Format(GoogleDocsLocalization.Instance.Get("item_upgrade_desc"), upgrade, grade);
        }
        else
        {
            txtGrade.text = string.Empty;
            imgGrade.overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasItem", "grade_s");
        }
    }

    public void Buy()
    {
        if (downTime > 0.5f || price > AppData.DatePoint)
            return;

        GamePanel.Instance.btnMenu[1].GetComponent<UIMenuButton>().New(false);
        imgNew.SetActive(false);

        SoundManager.Instance.Play("upgrade");

        StartCoroutine(AnimUpgrade());

        // An old level of zero marks the item's first purchase, which refreshes the row at Index +
        // 1 that this row unlocks.
        int oldLevel = AppData.ItemLevel[Index];
        AppData.ItemLevel[Index] += 1;
        AppData.DatePoint -= price;

        Refresh();

        if (oldLevel == 0)
        {
            GiftPanel.Instance.UpdateCell(Index + 1);
            UIGift.Buy(Index);
        }

        // On the first run (Rebirth 0), a visible tutorial hand is ended by this purchase.
        if (AppData.Rebirth == 0 && GiftPanel.Instance.hand != null && GiftPanel.Instance.hand.gameObject.activeInHierarchy)
            GiftPanel.Instance.EndTutorial();

        GamePanel.Instance.UpdateInfo();

        AppData.GiftLevelUp += 1;
    }

    /// <summary>
    /// level is the number of levels bought, 10 or 100, fewer where the cap is nearer; any other
    /// value is charged the hundred-level price.
    /// </summary>
    public void Upgrade(int level)
    {
        // Restarts the two-second hide countdown even when the purchase below is refused.
        closeTime = 2;

        double price = level == 10 ? price10 : price100;
        if (price > AppData.DatePoint)
            return;
        // level is clamped so the item never passes MaxLevel; the amount charged is still the
        // cached total, which Refresh already limited to the cap.
        level = Mathf.Min(level, MaxLevel - AppData.ItemLevel[Index]);

        SoundManager.Instance.Play("upgrade");

        StartCoroutine(AnimUpgrade());

        GamePanel.Instance.btnMenu[1].GetComponent<UIMenuButton>().New(false);
        imgNew.SetActive(false);

        bool first = AppData.ItemLevel[Index] == 0;
        AppData.ItemLevel[Index] += level;
        AppData.DatePoint -= price;

        Refresh();

        if (first)
        {
            GiftPanel.Instance.UpdateCell(Index + 1);
            UIGift.Buy(Index);
        }

        GamePanel.Instance.UpdateInfo();

        // Counts the clamped number of levels actually added.
        AppData.GiftLevelUp += level;
    }

    private IEnumerator AnimUpgrade()
    {
        // Each emitter bursts two particles, then keeps emitting for 0.2 seconds.
        foreach (var particle in particles)
        {
            particle.Emit(2);
            particle.emit = true;
        }

        yield return new WaitForSeconds(0.2f);

        foreach (var particle in particles)
            particle.emit = false;
    }

    /// <summary>
    /// point is unboxed as a double, so callers have to pass a boxed double. The row is flagged new
    /// only when it is unlocked, not yet bought and affordable, and then the gift menu button's
    /// marker is set too.
    /// </summary>
    public bool CheckNew(object point)
    {
        btnUpgrade[0].interactable = !IsMaxLevel() && (double)point >= price;
        if (Index == 0 || AppData.ItemLevel[Index - 1] > 0)
        {
            if (AppData.ItemLevel[Index] == 0 && (double)point >= price)
            {
                imgNew.SetActive(true);
                GamePanel.Instance.btnMenu[1].GetComponent<UIMenuButton>().New(true);
                return true;
            }
        }
        imgNew.SetActive(false);
        return false;
    }

    public void OnPointDown()
    {
        // A hold starts only when the single-level button is usable; the bulk buttons' enabled
        // state is rechecked against the cached totals.
        if (!btnUpgrade[0].interactable)
            return;

        isDown = true;
        downTime = 0;

        btnUpgrade[1].interactable = !IsMaxLevel() && !double.IsPositiveInfinity(price10) && price10 <= AppData.DatePoint;
        btnUpgrade[2].interactable = !IsMaxLevel() && !double.IsPositiveInfinity(price100) && price100 <= AppData.DatePoint;
    }

    public void OnPointUp()
    {
        isDown = false;
        closeTime = 2;
    }
}
