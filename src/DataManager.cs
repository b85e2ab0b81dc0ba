/*
 * Computes game balance numbers (girl HP and rewards, boss values, bonuses, item upgrade prices
 * and damage, skill prices and damage) from the levels stored in AppData and from GirlManager
 * effects. Three static calculator objects hang off DataManager; their parameterless accessors
 * read the current level from AppData and pass it to Get methods that take an explicit level.
 * Awake sets the singleton Instance and calls _Item.Init, which must run before any item price or
 * damage is read, because PRICE starts as thirty zeros. Most formulas also call
 * GirlManager.Instance, and tap damage calls SkillManager.Instance, so those must exist when
 * values are read.
 */
using System;
using UnityEngine;

public class DataManager : MonoBehaviour {
    public static DataManager Instance {
        get; private set;
    }

    public static _Girl Girl = new _Girl();
    public static _Item Item = new _Item();
    public static _Skill Skill = new _Skill();

    private void Awake() {
        Instance = this;
        _Item.Init();
    }

    /// <summary>
    /// Class of variables related to Girl Level
    /// </summary>
    public class _Girl {
        public double HP {
            get {
                return GetHP(AppData.Level);
            }
        }

        public double Reward {
            get {
                return GetReward(AppData.Level);
            }
        }

        public double BossHP {
            get {
                return GetBossHP(AppData.Level);
            }
        }

        public double BossReward {
            get {
                return GetBossReward(AppData.Level);
            }
        }

        public double Bonus {
            get {
                return GetBonus(AppData.Level);
            }
        }

        #region Constant Variables
        const double initHP = 18.5;
        const double rateHP1 = 1.57f;
        const double rateHP2 = 1.17f;
        const double initReward = 1;

        const double rateReward = 1.6f;

        const double initBonus = 2970.0f;
        const double rateBonus = 1.6f;
        #endregion

        public double GetHP(int level) {
            // HP grows by rateHP1 per level with the exponent capped at 150, then by rateHP2 per
            // level past 149; for example level 0 gives 18.5 × 1.57 ≈ 29.0, and level 150 gives
            // 18.5 × 1.57^150 × 1.17.
            return initHP * Math.Pow(rateHP1, Math.Min(level + 1, 150)) * Math.Pow(rateHP2, Math.Max(level - 149, 0));
        }

        public double GetReward(int level) {
            // Capping the level freezes reward growth from level 1500 on, and GetBossReward
            // inherits that cap through this method.
            if (level > 1500)
                level = 1500;
            return initReward * Math.Pow(rateReward, level) * AppData.RealLovePointBonus * (1 + GirlManager.Instance.GetRealGirlEffect(AppData.Real.LovePoint)) * (1 + GirlManager.Instance.GetRealGirlEffect(AppData.Real.PlayLovePoint));
        }

        public double GetBossHP(int level) {
            // The boss multiplier cycles with level % 5: levels 0, 4 and 5 give ×2, ×10 and ×2
            // again.
            return GetHP(level) * (level % 5 + 1) * 2;
        }

        public double GetBossReward(int level) {
            // Boss reward is the normal reward times the same five-level cycle multiplier, scaled
            // further by the BossLovePoint effect.
            return GetReward(level) * (level % 5 + 1) * 2 * AppData.RealLovePointBonus * (1 + GirlManager.Instance.GetRealGirlEffect(AppData.Real.BossLovePoint));
        }

        public double GetBonus(int level) {
            return initBonus * Math.Pow(rateBonus, level) * AppData.RealLovePointBonus * (1 + GirlManager.Instance.GetRealGirlEffect(AppData.Real.BonusLovePoint)) * (1 + GirlManager.Instance.GetRealGirlEffect(AppData.Real.PlayLovePoint));
        }
    }

    /// <summary>
    /// Class of variables related to Item Upgrade
    /// </summary>
    public class _Item {
        public double Price(int index) {
            return GetPrice(index, AppData.ItemLevel[index]);
        }

        public double GetPrice(int index, int level) {
            // The very first purchase of item 0 is fixed at 25 and skips the PRICE table and any
            // discount.
            if (index == 0 && level == 0)
                return 25;
            // Price grows 7.5% per level; item 1 at level 2 costs about 175 × 1.155625 ≈ 202
            // before discount.
            double price = PRICE[index] * Math.Pow(1.075f, level);
            // The UpgradeDiscount price reduction never applies to the level-0 purchase.
            if (level > 0)
                price *= 1f - GirlManager.Instance.GetRealGirlEffect(AppData.Real.UpgradeDiscount);
            return price;
        }

        public double Damage(int index) {
            return GetDamage(index, AppData.ItemLevel[index]);
        }

        public double GetDamage(int index, int level) {
            double price = PRICE[index];

            // Counts how many UPGRADE_LEVEL thresholds the level has reached: level 120 passes 50
            // and 100 and stops at 200, so upgrade is 2 and damage is multiplied by 4; level 800
            // or more gives ×32.
            int upgrade = 0;
            for (; upgrade < UPGRADE_LEVEL.Length; upgrade++) {
                if (level < UPGRADE_LEVEL[upgrade])
                    break;
            }

            // (ratePrice1^level − 1) / ratePrice2 is the sum of a 1.075 geometric series, so level
            // 0 yields zero damage; the 0.9718^level factor damps growth, and higher item indexes
            // lose a larger share, clamped at index 14.
            double damage = price * Math.Pow(ratePrice3, level) * (Math.Pow(ratePrice1, level) - 1.0f) / ratePrice2 * Math.Pow(1d - ratePrice4 * Math.Min(index + 1, 15), index + 1) * 0.1f;
            // Rounding happens before the upgrade and global multipliers, so those multiply a
            // whole number.
            return Math.Round(damage) * Math.Pow(2, upgrade) * AppData.Real.AllDamage * AppData.RealGiftDamage;
        }

        public static int[] UPGRADE_LEVEL = {
            50, 100, 200, 400, 800
        };
        static string[] PRICE_STRING = {
            "50", "175", "674", "2.85k", "13.3k", "68.1k", "384k", "2.38M", "23.8M", "143M", "943M", "6.84G", "54.7G", "820G",
            "8.2T", "164T", "1.64P", "49.2P", "2.46E", "73.8E", "2.44Z", "244Z", "48.7Y", "19.5e+27", "21.4e+30", "2.36e+36",
            "25.9e+45", "28.5e+60", "3.14e+81", "3.76e+111"
        };
        public static double[] PRICE = new double[30];
        /// <summary>
        /// Returns the threshold for an in-range index and 0 otherwise.
        /// </summary>
        public int UpgradeLevel(int index) {
            if (index >= 0 && index < UPGRADE_LEVEL.Length)
                return UPGRADE_LEVEL[index];
            return 0;
        }
        public static void Init() {
            // PRICE and PRICE_STRING both have thirty entries, so valid item indexes are 0 to 29.
            for (int a = 0; a < 30; a++) {
                PRICE[a] = SoldeFen.Utils.ToMetricPrefixNumber(PRICE_STRING[a]);
            }
        }
        #region Constant Variables
        const double initPrice = 50.0f;
        const double ratePrice1 = 1.075;
        const double ratePrice2 = 0.075;
        const double ratePrice3 = 0.9718;
        const double ratePrice4 = 0.019;
        static double[,] initDamage = new double[30, 4];
        #endregion
    }

    /// <summary>
    /// Class of variables related to Skill
    /// </summary>
    public class _Skill {
        public double Price(int index) {
            return GetPrice(index, AppData.SkillLevel[index]);
        }

        double[] initPrice = {
            5, 2780, 103730, 198430, 274440, 379580, 0
        };
        double[] ratePrice = {
            1.074f, 106, 1383, 2850, 12097, 12092, 0
        };
        public double GetPrice(int index, int level) {
            double price = 0;
            // Skills above 0 scale exponentially from their own base; skill 0 uses a base of 3 +
            // level capped at 25, and the result is rounded up: level 2 gives ceil(5 × 1.074²) =
            // ceil(5.77) = 6.
            if (index > 0)
                price = initPrice[index] * Math.Pow(ratePrice[index], level);
            else
                price = Math.Ceiling(Math.Min(25, 3 + level) * Math.Pow(ratePrice[index], level));
            // Unlike items, this reads the discount as EffectX percent, and it is likewise skipped
            // at level 0.
            if (level > 0)
                price *= 1f - GirlManager.Instance.GetRealGirl(AppData.Real.UpgradeDiscount).EffectX * 0.01f;
            return price;
        }

        public double Damage(int index) {
            return GetDamage(index, AppData.SkillLevel[index]);
        }

        double[] initDamage = {
            0, 140.0f, 7.0f, 150, 70.0f, 15.0f, 0f
        };
        double[] rateDamage = {
            1.05f, 70.0f, 3.0f, 50f, 30.0f, 5.0f, 0f
        };
        public double GetDamage(int index, int level) {
            double damage = 0;
            if (index > 0) {
                // Other skills grow linearly: skill 1 gives 140 at level 1 and 280 at level 3.
                damage = initDamage[index] + rateDamage[index] * (level - 1);
            } else {
                // Tap damage adds 5 to level × 1.05^(level − 1); while skill 3 is active, skill
                // 4's damage is added as a percent bonus.
                damage = 5.0f + level * Math.Pow(rateDamage[index], level - 1) * (1 + (SkillManager.Instance.IsActivated(3) ? Skill.Damage(4) * 0.01f : 0)) * AppData.Real.AllDamage * AppData.RealTapDamage * (1 + GirlManager.Instance.GetRealGirlEffect(AppData.Real.TapDamage));
            }
            return Math.Round(damage);
        }
    }
}
