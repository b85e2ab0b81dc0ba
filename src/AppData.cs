/*
 * Holds the game's fixed settings and exposes saved player progress as static properties. Each
 * property reads or writes one string key through UserDataManager and falls back to a default when
 * the key is absent. Indexed data such as skills, specs, items and quests pair a format string
 * with a UserDataManager._Int or _Long wrapper, so one key pattern yields one stored value per
 * index. Keys gathers these key strings into one cached list, built from counters that must
 * already hold their values. A few setters keep a second stored value in step, and
 * RefreshRealBonus fills the multipliers that Real.AllDamage reads, so it must run first.
 */
using UnityEngine;
using SoldeFen;
using System.Collections.Generic;
using SA.GoogleDoc;

public class AppData
{
    #region - URL -
    // 느긋이 러버즈 - 서버
    public const string SERVER_URL = "https://game-server.example/";

    // 느긋이 러버즈 - 과금 서버
    public const string BILLING_SERVER_URL = "http://billing-server.example/";

    /// <summary>
    /// Joins the base address and the path with nothing in between. SERVER_URL already ends in a
    /// slash, so callers pass a path without a leading one: ServerURL("login") gives SERVER_URL
    /// followed directly by login.
    /// </summary>
    public static string ServerURL(string post)
    {
        return string.Format("{0}{1}", SERVER_URL, post);
    }

    /// <summary>
    /// Same joining rule for any other base, such as BILLING_SERVER_URL; the base has to carry its
    /// own trailing slash.
    /// </summary>
    public static string ServerURL(string server, string post)
    {
        return string.Format("{0}{1}", server, post);
    }
    #endregion

    #region - Jalleza -
    public const bool IsJalleza = false;

    #endregion

    public const string ATLAS_ITEM = "Atlas/AtlasItem";
    public const string ATLAS_UI = "Atlas/AtlasUI";

    /// <summary>
    /// OriginalGirlCount bounds the per-girl clear, meet, trip and bikini loops below.
    /// TotalGirlCount sets how many tutorial flag keys Keys collects.
    /// </summary>
    public const int OriginalGirlCount = 18;
    public const int TotalGirlCount = 28;
    public const int OpenedGirlCount = 18;

    /// <summary>
    /// RealGirlCount is how many entries Real.AllDamage sums. It equals the 32 RealLevel indices
    /// that RefreshRealBonus reads in four groups of eight.
    /// </summary>
    public const int RealGirlCount = 32;
    public const int RealGirlStart = 32;

    /// <summary>
    /// Unlike the constants above, these counters are writable at runtime. ItemCount, TipCount,
    /// ManCount and ManDescCount start at 0 and QuestCount at 15, so loops over a zero counter,
    /// including those in Keys, add nothing until it is assigned.
    /// </summary>
    public static int ItemCount = 0;
    public static int QuestCount = 15;
    public static int TipCount = 0;
    public static int ManCount = 0;
    public static int ManDescCount = 0;

    public const string CommunityURL = "https://community.example/";

    #region - Ads -
    public const string ADMOB_INTERSTITIAL_ID = "YOUR_ADMOB_INTERSTITIAL_ID";
    public const string ADMOB_BOTTOM_ID = "YOUR_ADMOB_BOTTOM_ID";
    public const string ADMOB_VIDEO_ID = "YOUR_ADMOB_VIDEO_ID";
    public const string VUNGLE_APP_ID = "YOUR_VUNGLE_APP_ID";
    public const string VUNGLE_PLACEMENT_ID = "YOUR_VUNGLE_PLACEMENT_ID";
    #endregion

    #region - IgaWorks -
    public const string IGAWORKS_APP_KEY = "YOUR_IGAWORKS_APP_KEY";
    public const string IGAWORKS_HASH_KEY = "YOUR_IGAWORKS_HASH_KEY";
    #endregion

    #region - SimpleChat -
    public const string SIMPLE_CHAT_ID = "YOUR_SIMPLE_CHAT_ID";
    public const string SIMPLE_CHAT_LOCAL_ID = "YOUR_SIMPLE_CHAT_ID_{0}";
    #endregion

    #region - Leaderboard -
    public const string LEADERBOARD_DATE = "YOUR_LEADERBOARD_DATE_ID";
    public const string LEADERBOARD_REBIRTH = "YOUR_LEADERBOARD_REBIRTH_ID";
    public const string LEADERBOARD_70DAYS = "YOUR_LEADERBOARD_70DAYS_ID";
    #endregion

    /// <summary>
    /// The two get-only properties in this group return a fixed string on every read, while the
    /// other links are plain static fields that can be reassigned.
    /// </summary>
    public static string MarketURL = "http://links.example/app";
    public static string MarketURI { get { return "market://details?id=com.veltarix.loveaffair.android"; } }
    public static string RollDiceURI = "https://links.example/rolldice";
    public static string RabbitPlanetURI = "http://links.example/rabbitplanet";
    public static string RichKingsURI { get { return "market://details?id=com.norsazo.rk"; } }

    public const int LEVEL_LIMIT_ROMANCE = 5;

    #region - Docs Name -
    /// <summary>
    /// Sheet names for the data tables. Only DOCS_ITEM is read in this class, as the first argument
    /// of API.GetValue in the item image indexer.
    /// </summary>
    public const string DOCS_COMMON = "Common";
    public const string DOCS_SKILL = "Skill";
    public const string DOCS_ITEM = "Item";
    public const string DOCS_GIRL = "Girls";
    public const string DOCS_LOCALIZATION = "Localization";
    public const string DOCS_QUEST = "Quest";
    public const string DOCS_TIP = "Tip";
    public const string DOCS_REAL = "Real";
    public const string DOCS_MAN = "Man";
    #endregion

    #region - ...16 -
    /// <summary>
    /// Each key string identifies one stored value, so renaming one leaves values saved under the
    /// old string unread. Public keys are used by other classes, and the private ones are reached
    /// only through the properties below.
    /// </summary>
    public const string KEY_COIN = "key_coin";
    public const string KEY_HEART_TOTAL = "key_heart_total";
    public const string KEY_HEART_LAST_COLLECT = "key_heart_last_collect";
    public const string KEY_LAST_PLAYED = "key_last_played";
    public const string KEY_LAST_GIRL = "key_last_girl";
    public const string KEY_TUTORIAL = "key_tutorial";
    #endregion

    #region - ...18 -
    const string KEY_UPDATE_PLAY_TIME_151026 = "key_update_play_time_151026";
    const string KEY_NICKNAME = "key_nickname";
    const string KEY_BONUS_LAST_DATE = "key_bonus_last_date";
    const string KEY_BONUS_DAYS = "key_bonus_days";
    #endregion

    #region - ...19 -
    const string KEY_PREMIUM = "key_premium";
    const string KEY_HIGH_LOW_UPGRADE = "key_high_low_upgrade";
    const string KEY_EVENT_TIME = "key_event_time";
    const string KEY_EVENT_BIKINI_TIME = "key_event_bikini";
    const string KEY_EVENT_TYPE = "key_event_type";
    #endregion

    #region - ...20 -
    public const string KEY_LAST_SAVED = "key_last_saved";
    #endregion

    #region - ...21 -
    public const string KEY_PLAYTIME_70 = "key_playtime_70";
    public const string KEY_PLAYTIME_70_HIGH = "key_playtime_70_high";
    const string KEY_PLAYTIME_CURRENT = "key_playtime_current";
    #endregion

    #region - ... -
    // Counter
    const string KEY_ADS_COUNT = "key_ads_count";
    const string KEY_BONUS_COUNT = "key_bonus_count";
    const string KEY_SHARE = "key_share";
    const string KEY_REVIEW = "key_review";
    const string KEY_RICHKINGS = "key_richkings";
    const string KEY_ROLLDICE = "key_rolldice";
    const string KEY_RABBITPLANET = "key_rabbitPlanet";
    const string KEY_PUSH_MESSAGE = "key_push_message";

    const string KEY_MAN_NAME = "key_man_name";

    const string KEY_FREE_COIN_TIME = "key_free_coin_time";

    public const string KEY_REBIRTH = "key_rebirth";
    public const string KEY_GEM = "key_gem";
    const string KEY_TOTAL_GEM = "key_gem_total";
    public const string KEY_NOTE_COUNT = "key_note_count";
    public const string KEY_GIFT_LEVELUP = "key_gift_levelup";

    #region - Skill Count -
    /// <summary>
    /// The index is unpadded, so skill 3 maps to key_skill_count_3, while the other per-index keys
    /// here pad to two digits.
    /// </summary>
    public const string KEY_SKILL_COUNT = "key_skill_count_{0}";

    public static int GetSkillCount(int index)
    {
        return UserDataManager.GetInt(string.Format(KEY_SKILL_COUNT, index), 0);
    }

    public static void SetSkillCount(int index, int value)
    {
        UserDataManager.SetInt(string.Format(KEY_SKILL_COUNT, index), value);
    }

    public static void AddSkillCount(int index)
    {
        // Read-then-write increment: a skill with no stored count goes from the default 0 to 1.
        UserDataManager.SetInt(string.Format(KEY_SKILL_COUNT, index), GetSkillCount(index) + 1);
    }
    #endregion
    public const string KEY_DATE_COUNT = "key_date_count";

    /// <summary>
    /// Cache for Keys; it stays null until the first read.
    /// </summary>
    static List<string> keys = null;

    /// <summary>
    /// Built once on first read, then the same list is returned every time. The counts it depends
    /// on (LevelMax, SpecCount, SpecSlot, ItemCount, QuestCount) are therefore sampled at that
    /// moment, and later changes to them are not reflected.
    /// </summary>
    public static List<string> Keys
    {
        get
        {
            if (keys == null)
            {
                keys = new List<string>();
                keys.Add(KEY_COIN);
                keys.Add(KEY_HEART_TOTAL);
                keys.Add(KEY_HEART_LAST_COLLECT);
                keys.Add(KEY_LAST_PLAYED);
                keys.Add(KEY_LAST_GIRL);
                keys.Add(KEY_TUTORIAL);
                keys.Add(KEY_LAST_SAVED);
                keys.Add(KEY_PLAYTIME_70);
                keys.Add(KEY_PLAYTIME_70_HIGH);
                keys.Add(KEY_PLAYTIME_CURRENT);
                keys.Add(KEY_ADS_COUNT);
                keys.Add(KEY_BONUS_COUNT);
                keys.Add(KEY_SHARE);
                keys.Add(KEY_REVIEW);
                keys.Add(KEY_RICHKINGS);
                keys.Add(KEY_PUSH_MESSAGE);
                keys.Add(KEY_MAN_NAME);
                keys.Add(KEY_FREE_COIN_TIME);
                keys.Add(KEY_REBIRTH);
                keys.Add(KEY_GEM);
                keys.Add(KEY_TOTAL_GEM);
                keys.Add(KEY_NOTE_COUNT);
                keys.Add(KEY_GIFT_LEVELUP);
                // Five skill indices, 0 to 4, matching the five entries of Real.SkillDuration and
                // Real.SkillCooltime. Each index adds its count, time and level keys.
                for (int i = 0; i < 5; i++)
                {
                    keys.Add(string.Format(KEY_SKILL_COUNT, i));
                    keys.Add(string.Format(KEY_SKILL_TIME, i));
                    keys.Add(string.Format(KEY_SKILL_LEVEL, i));
                }

                keys.Add(KEY_DATE_COUNT);

                // One tutorial flag key per index from 0 to TotalGirlCount - 1, which is 28 flags.
                for (int i = 0; i < TotalGirlCount; i++)
                {
                    keys.Add(string.Format(KEY_TUTORIAL_FLAG, i));
                }

                // The per-girl keys use different paddings: girl 5 gives key_girl_clear_005 but
                // key_girl_meet_05.
                for (int i = 0; i < OriginalGirlCount; i++)
                {
                    keys.Add(string.Format(KEY_GIRL_CLEAR, i));
                    keys.Add(string.Format(KEY_GIRL_MEET, i));
                    keys.Add(string.Format(KEY_GIRL_TRIP, i));
                    keys.Add(string.Format(KEY_GIRL_BIKINI, i));
                }

                keys.Add(KEY_TICKET);
                keys.Add(KEY_DATE_POINT);
                keys.Add(KEY_DATE_POINT_TOTAL);
                keys.Add(KEY_LEVEL);
                keys.Add(KEY_LEVEL_MAX);
                keys.Add(KEY_STAGE_COUNT);

                // One history key and one best key per started block of ten levels. LevelMax 45
                // gives (45 + 1) / 10 = 4, so indices 0 to 3; LevelMax 8 gives (8 + 1) / 10 = 0,
                // so none.
                for (int i = 0; i < (LevelMax + 1) / 10; i++)
                {
                    keys.Add(string.Format(KEY_LEVEL_HISTORY, i));
                    keys.Add(string.Format(KEY_LEVEL_HISTORY_BEST, i));
                }

                keys.Add(KEY_SPEC_COUNT);
                // For each filled slot, adds the slot key plus the level and album keys of the
                // spec id stored in that slot, not of the loop index. SpecSlot reads storage here.
                for (int i = 0; i < SpecCount; i++)
                {
                    keys.Add(string.Format(KEY_SPEC_SLOT, i));
                    keys.Add(string.Format(KEY_SPEC_LEVEL, SpecSlot[i]));
                    keys.Add(string.Format(KEY_SPEC_ALBUM, SpecSlot[i]));
                }

                // Level and album keys for ids 20 through 29 are added whatever the slots hold.
                for (int i = 20; i < 30; i++)
                {
                    keys.Add(string.Format(KEY_SPEC_LEVEL, i));
                    keys.Add(string.Format(KEY_SPEC_ALBUM, i));
                }

                // If ItemCount is still 0 on the first read, no item level keys are added.
                for (int i = 0; i < ItemCount; i++)
                {
                    keys.Add(string.Format(KEY_ITEM_LEVEL, i));
                }

                for (int i = 0; i < QuestCount; i++)
                {
                    keys.Add(string.Format(KEY_QUEST_LEVEL, i));
                }

                keys.Add(KEY_HIGH_LOW_UPGRADE);
                keys.Add(KEY_EVENT_TIME);
                keys.Add(KEY_EVENT_TYPE);

                keys.Add(KEY_PREMIUM);
                keys.Add(KEY_EVENT_BIKINI_TIME);
                keys.Add(KEY_BONUS_LAST_DATE);
                keys.Add(KEY_BONUS_DAYS);
                keys.Add(KEY_NICKNAME);

                keys.Add(KEY_UPDATE_PLAY_TIME_151026);
            }
            return keys;
        }
    }

    public static long UpdatePlayTime151026
    {
        get { return UserDataManager.GetLong(KEY_UPDATE_PLAY_TIME_151026, 0); }
        set { UserDataManager.SetLong(KEY_UPDATE_PLAY_TIME_151026, value); }
    }
    #endregion

    #region - NickName -
    public static string Nickname
    {
        // When no nickname is stored, a fresh name such as User4821 is built from
        // Random.Range(100, 10000000), whose upper bound is exclusive. This getter does not save
        // it, so reads before a set can return different names.
        get { return UserDataManager.GetString(KEY_NICKNAME, string.Format("User{0}", UnityEngine.Random.Range(100, 10000000))); }
        set { UserDataManager.SetString(KEY_NICKNAME, value); }
    }
    #endregion

    #region - Bonus -
    public static int BonusLastDate
    {
        get { return UserDataManager.GetInt(KEY_BONUS_LAST_DATE, 0); }
        set { UserDataManager.SetInt(KEY_BONUS_LAST_DATE, value); }
    }

    public static int BonusDays
    {
        get { return UserDataManager.GetInt(KEY_BONUS_DAYS, 0); }
        set { UserDataManager.SetInt(KEY_BONUS_DAYS, value); }
    }
    #endregion

    #region - Premium -
    public static bool Premium
    {
        get { return UserDataManager.GetBool(KEY_PREMIUM, false); }
        set { UserDataManager.SetBool(KEY_PREMIUM, value); }
    }
    #endregion

    #region - High Low Upgrade -
    public static int HighLowUpgrade
    {
        get { return UserDataManager.GetInt(KEY_HIGH_LOW_UPGRADE, 0); }
        set { UserDataManager.SetInt(KEY_HIGH_LOW_UPGRADE, value); }
    }
    #endregion

    #region - Event -
    public static int EventTime
    {
        get { return UserDataManager.GetInt(KEY_EVENT_TIME, 0); }
        set { UserDataManager.SetInt(KEY_EVENT_TIME, value); }
    }

    public static int EventBikiniTime
    {
        get { return UserDataManager.GetInt(KEY_EVENT_BIKINI_TIME, 0); }
        set { UserDataManager.SetInt(KEY_EVENT_BIKINI_TIME, value); }
    }

    public static string EventType
    {
        get { return UserDataManager.GetString(KEY_EVENT_TYPE); }
        set { UserDataManager.SetString(KEY_EVENT_TYPE, value); }
    }
    #endregion

    #region - LastSaved -
    public static long LastSaved
    {
        get { return UserDataManager.GetLong(KEY_LAST_SAVED, 0); }
        set { UserDataManager.SetLong(KEY_LAST_SAVED, value); }
    }
    #endregion

    #region - Play Time -
    public static long PlayTime70
    {
        get { return UserDataManager.GetLong(KEY_PLAYTIME_70, 0); }
        set { UserDataManager.SetLong(KEY_PLAYTIME_70, value); }
    }

    public static long PlayTime70High
    {
        get { return UserDataManager.GetLong(KEY_PLAYTIME_70_HIGH, 0); }
        set { UserDataManager.SetLong(KEY_PLAYTIME_70_HIGH, value); }
    }

    public static long CurrentPlayTime
    {
        get { return UserDataManager.GetLong(KEY_PLAYTIME_CURRENT, 0); }
        set { UserDataManager.SetLong(KEY_PLAYTIME_CURRENT, value); }
    }
    #endregion

    #region - Counter -
    // Counter
    public static int AdsCount
    {
        get { return UserDataManager.GetInt(KEY_ADS_COUNT, 0); }
        set { UserDataManager.SetInt(KEY_ADS_COUNT, value); }
    }

    public static int BonusCount
    {
        get { return UserDataManager.GetInt(KEY_BONUS_COUNT, 0); }
        set { UserDataManager.SetInt(KEY_BONUS_COUNT, value); }
    }

    public static int Share
    {
        get { return UserDataManager.GetInt(KEY_SHARE, 0); }
        set { UserDataManager.SetInt(KEY_SHARE, value); }
    }

    public static int Review
    {
        get { return UserDataManager.GetInt(KEY_REVIEW, 0); }
        set { UserDataManager.SetInt(KEY_REVIEW, value); }
    }

    public static int RichKings
    {
        get { return UserDataManager.GetInt(KEY_RICHKINGS, 0); }
        set { UserDataManager.SetInt(KEY_RICHKINGS, value); }
    }

    public static int RollDice
    {
        get { return UserDataManager.GetInt(KEY_ROLLDICE, 0); }
        set { UserDataManager.SetInt(KEY_ROLLDICE, value); }
    }

    public static int RabbitPlanet
    {
        get { return UserDataManager.GetInt(KEY_RABBITPLANET, 0); }
        set { UserDataManager.SetInt(KEY_RABBITPLANET, value); }
    }

    public static bool PushMessage
    {
        // Defaults to true when nothing is stored, unlike the other flags here.
        get { return UserDataManager.GetBool(KEY_PUSH_MESSAGE, true); }
        set { UserDataManager.SetBool(KEY_PUSH_MESSAGE, value); }
    }
    #endregion

    #region - ManName -
    public static int ManName
    {
        get { return UserDataManager.GetInt(KEY_MAN_NAME, 0); }
        set { UserDataManager.SetInt(KEY_MAN_NAME, value); }
    }
    #endregion

    #region - Free Charge -
    public static long FreeCoinTime
    {
        get { return UserDataManager.GetLong(KEY_FREE_COIN_TIME, 0); }
        set { UserDataManager.SetLong(KEY_FREE_COIN_TIME, value); }
    }
    #endregion

    public static int Rebirth
    {
        get { return UserDataManager.GetInt(KEY_REBIRTH, 0); }
        set { UserDataManager.SetInt(KEY_REBIRTH, value); }
    }

    public static int Gem
    {
        get { return UserDataManager.GetInt(KEY_GEM, 0); }
        set
        {
            // Raising Gem also adds the gain to TotalGem, while lowering it leaves TotalGem alone.
            // Going from 10 to 25 adds 15; going from 25 to 5 or writing the same value adds
            // nothing.
            if (value > Gem)
                TotalGem += value - Gem;
            UserDataManager.SetInt(KEY_GEM, value);
        }
    }

    public static int TotalGem
    {
        get { return UserDataManager.GetInt(KEY_TOTAL_GEM, 0); }
        set { UserDataManager.SetInt(KEY_TOTAL_GEM, value); }
    }

    public static int NoteCount
    {
        get { return UserDataManager.GetInt(KEY_NOTE_COUNT, 0); }
        set { UserDataManager.SetInt(KEY_NOTE_COUNT, value); }
    }

    public static int GiftLevelUp
    {
        get { return UserDataManager.GetInt(KEY_GIFT_LEVELUP, 0); }
        set { UserDataManager.SetInt(KEY_GIFT_LEVELUP, value); }
    }

    public static int DateCount
    {
        get { return UserDataManager.GetInt(KEY_DATE_COUNT, 0); }
        set { UserDataManager.SetInt(KEY_DATE_COUNT, value); }
    }

    public static int Coin
    {
        get
        {
            // A player with no saved coin value starts with 5.
            return UserDataManager.GetInt(KEY_COIN, 5);
        }
        set
        {
            UserDataManager.SetInt(KEY_COIN, value);
        }
    }

    #region - Music -
    public const string KEY_MUSIC = "key_music";
    public static bool Music
    {
        // Defaults to true when nothing is stored.
        get { return UserDataManager.GetBool(KEY_MUSIC, true); }
        set { UserDataManager.SetBool(KEY_MUSIC, value); }
    }
    #endregion

    #region - Tutorial -
    /// <summary>
    /// Flag indices 0 to 26 are named and TUTORIAL_END is 28. Each index has its own stored bool,
    /// and an unset flag reads false.
    /// </summary>
    public const string KEY_TUTORIAL_FLAG = "key_tutorial_flag_{0}";
    public const int TUTORIAL_BONUS_LP = 0;
    public const int TUTORIAL_NOTE = 1;
    public const int TUTORIAL_BOSS_FAILED = 2;
    public const int TUTORIAL_INTRO = 3;
    public const int TUTORIAL_TRIP = 4;
    public const int TUTORIAL_NOTE_CLICK = 5;
    public const int TUTORIAL_SKILL_HIDE = 6;
    public const int TUTORIAL_GIFT_HIDE = 7;
    public const int TUTORIAL_ROMANCE_HIDE = 8;
    public const int TUTORIAL_REBIRTH = 9;
    public const int TUTORIAL_SPEC = 10;
    public const int TUTORIAL_DIAMOND = 11;
    public const int TUTORIAL_ROMANDE_DESC = 12;
    public const int TUTORIAL_LEVEL4 = 13;
    public const int TUTORIAL_FIRST_TIME_BONUS = 14;
    public const int TUTORIAL_QUEST_SHARE = 15;
    public const int TUTORIAL_QUEST_REVIEW = 16;
    public const int TUTORIAL_LEVEL31 = 17;
    public const int TUTORIAL_FREE_CHARGE = 18;
    public const int TUTORIAL_HIGHLOW_UPGRADE = 19;
    public const int TUTORIAL_COMMUNITY = 20;
    public const int TUTORIAL_MADPIG = 21;
    public const int TUTORIAL_AUTO_TOUCH = 22;
    public const int TUTORIAL_ROMANCE_BIKINI = 23;
    public const int TUTORIAL_COIN_MULTIPLY = 24;
    public const int TUTORIAL_EVENT_STARTER = 25;
    public const int TUTORIAL_GET_REAL_GIRL = 26;
    public const int TUTORIAL_END = 28;

    public static bool GetTutorial(int index)
    {
        return UserDataManager.GetBool(string.Format(KEY_TUTORIAL_FLAG, index), false);
    }

    public static void SetTutorial(int index, bool value)
    {
        UserDataManager.SetBool(string.Format(KEY_TUTORIAL_FLAG, index), value);
    }
    #endregion

    #region - GIRLS -
    #region - Clear -
    public const string KEY_GIRL_CLEAR = "key_girl_clear_{0:000}";
    /// <summary>
    /// Wraps KEY_GIRL_BIKINI, which is declared further down; C# resolves const references
    /// regardless of declaration order.
    /// </summary>
    public static UserDataManager._Int GirlBikini = new UserDataManager._Int(KEY_GIRL_BIKINI);
    public static int GetGirlClear(int index)
    {
        return UserDataManager.GetInt(string.Format(KEY_GIRL_CLEAR, index), 0);
    }

    public static void SetGirlClear(int index, int value)
    {
        UserDataManager.SetInt(string.Format(KEY_GIRL_CLEAR, index), value);
    }

    /// <summary>
    /// Gives every original girl the clear value 2, the threshold that CheckBikiniAll and
    /// GetRandomBikini test against.
    /// </summary>
    public static void SetBikiniAll()
    {
        for (int i = 0; i < OriginalGirlCount; i++)
            SetGirlClear(i, 2);
    }

    /// <summary>
    /// True only when all OriginalGirlCount girls hold a clear value of 2 or more; it returns false
    /// at the first one below.
    /// </summary>
    public static bool CheckBikiniAll()
    {
        for (int i = 0; i < OriginalGirlCount; i++)
            if (GetGirlClear(i) < 2)
                return false;
        return true;
    }

    /// <summary>
    /// Packs the girls whose clear value is below 2 into the front of candidates. It then picks one
    /// with Random.Range(0, seat), whose top is exclusive, sets that girl to 2 and returns her
    /// index. With girls 3 and 7 left, seat is 2 and the pick is candidates[0] or candidates[1].
    /// With none left, seat is 0, Range returns 0, and candidates[0] holds the array's default 0.
    /// </summary>
    public static int GetRandomBikini()
    {
        var candidates = new int[OriginalGirlCount];
        int seat = 0;
        for (int i = 0; i < OriginalGirlCount; i++)
            if (GetGirlClear(i) < 2)
                candidates[seat++] = i;
        var girl = candidates[UnityEngine.Random.Range(0, seat)];
        SetGirlClear(girl, 2);
        return girl;
    }

    public const string KEY_GIRL_BIKINI = "key_girl_bikini_{0:00}";
    #endregion

    #region - Meet -
    public const string KEY_GIRL_MEET = "key_girl_meet_{0:00}";

    public static int GetGirlMeet(int index)
    {
        return UserDataManager.GetInt(string.Format(KEY_GIRL_MEET, index), 0);
    }

    public static void SetGirlMeet(int index, int value)
    {
        UserDataManager.SetInt(string.Format(KEY_GIRL_MEET, index), value);
    }

    public static void AddGirlMeet(int index)
    {
        // Read-then-write increment, as in AddSkillCount: an unmet girl goes from 0 to 1.
        UserDataManager.SetInt(string.Format(KEY_GIRL_MEET, index), GetGirlMeet(index) + 1);
    }
    #endregion

    #region - Trip -
    public const string KEY_GIRL_TRIP = "key_girl_trip_{0:00}";

    public static int GetGirlTrip(int index)
    {
        return UserDataManager.GetInt(string.Format(KEY_GIRL_TRIP, index), 0);
    }

    public static void SetGirlTrip(int index, int value)
    {
        UserDataManager.SetInt(string.Format(KEY_GIRL_TRIP, index), value);
    }

    public static void AddGirlTrip(int index)
    {
        UserDataManager.SetInt(string.Format(KEY_GIRL_TRIP, index), GetGirlTrip(index) + 1);
    }
    #endregion
    #endregion

    #region - Ticket, Date Point -
    public const string KEY_TICKET = "key_ticket";
    public const string KEY_DATE_POINT = "key_date_point";
    public const string KEY_DATE_POINT_TOTAL = "key_date_point_total";

    public static int Ticket
    {
        get { return UserDataManager.GetInt(KEY_TICKET, 0); }
        set { UserDataManager.SetInt(KEY_TICKET, value); }
    }

    public static double DatePoint
    {
        get
        {
            var ret = UserDataManager.GetDouble(KEY_DATE_POINT, 0);
            // A stored NaN is reported as 0, so the setter's comparison below also never sees NaN.
            if (double.IsNaN(ret))
                return 0;
            return ret;
        }
        set
        {
            // Love points earned also add to the lifetime total; spending leaves it unchanged.
            if (value > DatePoint)
                TotalDatePoint += value - DatePoint;
            UserDataManager.SetDouble(KEY_DATE_POINT, value);
        }
    }

    /// <summary>
    /// Raised by the DatePoint setter by each gain, and can also be written directly.
    /// </summary>
    public static double TotalDatePoint
    {
        get { return UserDataManager.GetDouble(KEY_DATE_POINT_TOTAL, 0); }
        set { UserDataManager.SetDouble(KEY_DATE_POINT_TOTAL, value); }
    }
    #endregion

    /// <summary>
    /// Computed on every read from the skill damage for index 0; nothing is stored under a key.
    /// </summary>
    public static double AttackPoint
    {
        get { return DataManager.Skill.Damage(0); }
    }

    #region - Level -
    public const string KEY_LEVEL = "key_level";
    public const string KEY_LEVEL_MAX = "key_level_max";
    public const string KEY_STAGE_COUNT = "key_stage_count";

    /// <summary>
    /// Per-index long wrappers over the history key patterns declared in the LevelHistory region
    /// below. Keys registers the plain and best patterns.
    /// </summary>
    public static UserDataManager._Long LevelHistory = new UserDataManager._Long(KEY_LEVEL_HISTORY);
    public static UserDataManager._Long LevelHistoryPrev = new UserDataManager._Long(KEY_LEVEL_HISTORY_PREV);
    public static UserDataManager._Long LevelHistoryBest = new UserDataManager._Long(KEY_LEVEL_HISTORY_BEST);

    public static int Level
    {
        get { return UserDataManager.GetInt(KEY_LEVEL, 0); }
        set { UserDataManager.SetInt(KEY_LEVEL, value); }
    }

    public static int LevelMax
    {
        get { return UserDataManager.GetInt(KEY_LEVEL_MAX, 0); }
        set { UserDataManager.SetInt(KEY_LEVEL_MAX, value); }
    }

    public static int StageCount
    {
        get { return UserDataManager.GetInt(KEY_STAGE_COUNT, 0); }
        set { UserDataManager.SetInt(KEY_STAGE_COUNT, value); }
    }

    #region - LevelHistory -
    const string KEY_LEVEL_HISTORY = "key_level_history_{0}";
    const string KEY_LEVEL_HISTORY_PREV = "key_level_history_prev{0}";
    const string KEY_LEVEL_HISTORY_BEST = "key_level_history_best_{0}";
    #endregion
    #endregion

    #region - Spec -
    public const string KEY_SPEC_COUNT = "key_real_count";
    const string KEY_SPEC_SLOT = "key_real_slot_{0:00}";
    const string KEY_SPEC_LEVEL = "key_real_level_{0:00}";
    const string KEY_SPEC_ALBUM = "key_real_album_{0:00}";

    const string KEY_REAL_LEVEL = "key_new_real_level_{0:00}";
    const string KEY_REAL_SHOW = "key_new_real_show_{0:00}";

    public static int SpecCount
    {
        // Negative stored values are clamped to 0, so loops bounded by SpecCount never get a
        // negative bound.
        get { return Mathf.Max(UserDataManager.GetInt(KEY_SPEC_COUNT, 0), 0); }
        set { UserDataManager.SetInt(KEY_SPEC_COUNT, value); }
    }

    /// <summary>
    /// Effect ids passed to GirlManager's real-girl effect lookup (only DPS is used here), plus
    /// per-skill timing tables indexed by skill 0 to 4.
    /// </summary>
    public static class Real
    {
        public const int LovePoint = 0;
        public const int PlayLovePoint = 3;
        public const int TapDamage = 5;
        public const int BonusLovePoint = 6;
        public const int BossHP = 4;
        public const int BossLovePoint = 8;
        public const int BossTime = 15;
        public const int UpgradeDiscount = 13;
        public const int DPS = 16;
        public const int SalvageBonus = 17;
        public const int StageCount = 19;

        /// <summary>
        /// Starts at 100, adds the EffectY of all 32 real girls, then scales by RealAllDamage, by
        /// 0.01 and by 1 plus the DPS effect. With an EffectY total of 50, RealAllDamage 1.2 and a
        /// DPS effect of 0.1, the result is 150 × 1.2 × 0.01 × 1.1 = 1.98. RealAllDamage is 0 until
        /// RefreshRealBonus runs, which makes the result 0.
        /// </summary>
        public static double AllDamage
        {
            get
            {
                double value = 100;
                for (int i = 0; i < RealGirlCount; i++)
                    value += GirlManager.Instance.GetRealGirl(i).EffectY;
                value *= AppData.RealAllDamage;
                value *= 0.01f;
                value *= 1f + GirlManager.Instance.GetRealGirlEffect(Real.DPS);
                return value;
            }
        }

        public static int[] SkillDuration = { -1, 18, 10, 1, 12 };
        public static int[] SkillCooltime = { 14, 11, 7, 2, 9 };
    }

    /// <summary>
    /// Gives the id of a spec not yet in a slot, drawn from 0 to 19, or -1 when SpecCount is 20.
    /// Reading it also writes storage: each unused id goes, in ascending order, into the slots from
    /// SpecCount onward. For example, SpecCount 18 with ids 4 and 11 unused stores 4 in slot 18 and
    /// 11 in slot 19, and the remaining ids are then passed to Utils.GetRandom, whose result is
    /// returned.
    /// </summary>
    public static int NextSpec
    {
        get
        {
            // Returns -1 once all 20 specs are in slots.
            if (SpecCount == 20)
                return -1;
            List<int> list = new List<int>();
            for (int i = 0; i < 20; i++)
                list.Add(i);
            for (int i = 0; i < SpecCount; i++)
                list.Remove(SpecSlot[i]);
            for (int i = 0; i < list.Count; i++)
                SpecSlot[SpecCount + i] = list[i];
            return Utils.GetRandom(list.ToArray());
        }
    }

    /// <summary>
    /// SpecSlot[i] holds a spec id, while SpecLevel and SpecAlbum are indexed by that id. RealLevel
    /// holds the 32 levels that RefreshRealBonus groups.
    /// </summary>
    public static UserDataManager._Int SpecSlot = new UserDataManager._Int(KEY_SPEC_SLOT);
    public static UserDataManager._Int SpecLevel = new UserDataManager._Int(KEY_SPEC_LEVEL);
    public static UserDataManager._Int SpecAlbum = new UserDataManager._Int(KEY_SPEC_ALBUM);
    public static UserDataManager._Int RealLevel = new UserDataManager._Int(KEY_REAL_LEVEL);
    public static UserDataManager._Int RealShow = new UserDataManager._Int(KEY_REAL_SHOW);

    /// <summary>
    /// Derived multipliers held only in memory. They read 0 until RefreshRealBonus fills them and
    /// stay unchanged after RealLevel changes until it runs again.
    /// </summary>
    public static float RealTapDamage { get; private set; }
    public static float RealGiftDamage { get; private set; }
    public static float RealAllDamage { get; private set; }
    public static float RealLovePointBonus { get; private set; }

    /// <summary>
    /// Each multiplier is (100 + the sum of its eight RealLevel entries) × 0.01. Tap uses indices
    /// 0–7, gift 8–15, all damage 16–23 and love point bonus 24–31. Tap levels summing to 25 give
    /// 1.25, and all zeros give 1.0.
    /// </summary>
    public static void RefreshRealBonus()
    {
        RealTapDamage = 100;
        for (int i = 0; i < 8; i++)
            RealTapDamage += RealLevel[i];
        RealTapDamage *= 0.01f;
        RealGiftDamage = 100;
        for (int i = 0; i < 8; i++)
            RealGiftDamage += RealLevel[8 + i];
        RealGiftDamage *= 0.01f;
        RealAllDamage = 100;
        for (int i = 0; i < 8; i++)
            RealAllDamage += RealLevel[16 + i];
        RealAllDamage *= 0.01f;
        RealLovePointBonus = 100;
        for (int i = 0; i < 8; i++)
            RealLovePointBonus += RealLevel[24 + i];
        RealLovePointBonus *= 0.01f;
    }
    #endregion

    #region - SkillTime -
    const string KEY_SKILL_TIME = "key_skill_time_{0:00}";
    public static UserDataManager._Long SkillTime = new UserDataManager._Long(KEY_SKILL_TIME);
    #endregion

    #region - Skill -
    const string KEY_SKILL_LEVEL = "key_skill_level_{0:00}";
    public static UserDataManager._Int SkillLevel = new UserDataManager._Int(KEY_SKILL_LEVEL);
    #endregion

    #region - Item -
    const string KEY_ITEM_LEVEL = "key_item_level_{0:00}";
    public static UserDataManager._Int ItemLevel = new UserDataManager._Int(KEY_ITEM_LEVEL);

    public class _ItemImage
    {
        public Sprite this[int index]
        {
            // Fetches the sprite name for an item from DOCS_ITEM with ((index + 1) * 2) + 1 as the
            // third argument, so item 0 reads 3 and item 1 reads 5. It then loads that sprite from
            // the item atlas through ResourceCache, repeating both steps on every access.
            get { return ResourceCache.Load<Sprite>(AppData.ATLAS_ITEM, API.GetValue<string>(DOCS_ITEM, 1, ((index + 1) * 2) + 1, 0)); }
        }
    }
    public static _ItemImage ItemImage = new _ItemImage();
    #endregion

    #region - Quest -
    const string KEY_QUEST_LEVEL = "key_quest_level_{0:00}";
    public static UserDataManager._Int QuestLevel = new UserDataManager._Int(KEY_QUEST_LEVEL);
    #endregion

    #region - AutoTouch -
    const string KEY_AUTO_TOUCH_TIME = "key_auto_touch_time";

    public static float AutoTouchTime
    {
        get
        {
            return UserDataManager.GetFloat(KEY_AUTO_TOUCH_TIME, 0f);
        }
        set
        {
            UserDataManager.SetFloat(KEY_AUTO_TOUCH_TIME, value);
        }
    }
    #endregion

    /// <summary>
    /// Held only in memory, not under a stored key, so it starts at 0 on each run.
    /// </summary>
    public static long LastQuit = 0;

    #region - y171124 -
    const string KEY_NEW_171124 = "key_new_171124";
    public static bool New171124
    {
        // Stored as an int, 1 for true and 0 for false; any other stored value reads as false.
        get { return UserDataManager.GetInt(KEY_NEW_171124, 0) == 1; }
        set { UserDataManager.SetInt(KEY_NEW_171124, value ? 1 : 0); }
    }
    #endregion

    /// <summary>
    /// Starts null, and nothing in this class assigns it.
    /// </summary>
    public static Dictionary<string, string> notification = null;
}
