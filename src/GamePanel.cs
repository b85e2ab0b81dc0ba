using System;
using System.Collections;
using System.Collections.Generic;
using Firebase.Messaging;
using SoldeFen;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class GamePanel : BasePanel {
    public static GamePanel Instance { get; private set; }

    public AudioSource bgm;

    public Text txtBonusPoint;
    public Text txtDPS;
    public Text txtTap;
    public Text txtGift;
    public GameObject[] hands = null;

    public UIMenuButton[] btnMenu;
    public GameObject[] btnSkill;
    public Transform btnNote;          //내부 스킬 버튼 모음
    public Text txtLevel;
    public Text txtCoin;               //재화
    public Text txtNoteSkill;
    public GameObject[] imgQuestNew;
    public UIGiftSlot[] giftSlots;
    public GameObject btnGift;
    public GameObject imgOptionNew;
    public Text txtAutoTime;
    static int TapThreshold = 30;


    public Font[] fonts;

    public BasePanel Current { get; private set; }
    public float NoteInterval
    {
        get
        {
            float value = 120;

            value = UnityEngine.Random.Range(30f, 60f);

            return value;
        }
    }

    double totalDamage;
    float timeUpdate;
    int tapCount;
    float timeNote = 0;
    bool animNote = false;
    double[] tutorialPrice = new double[2];
    int tutorial = 0;
    int noteIndex = 0;
    Vector3 posBonus;

    protected override void Awake()
    {
        GlobalManager.Check();
        base.Awake();
        Instance = this;

        if(AppData.DatePoint == 0)
        {
            AppData.New171124 = true;
        }

        if(AppData.Music == true)
            bgm.Play();

        AppData.ItemCount = SA.GoogleDoc.API.GetValue<int>("Common", 3, 3);
        UpdateData();
        if (AppData.SkillLevel[0] == 0)
            AppData.SkillLevel[0] = 1;

        UserDataManager.AddValueChangedHandler("key_date_point", OnLovePointChangeHandler);

        txtLevel.text = (AppData.Level + 1).ToString();
        UserDataManager.AddValueChangedHandler("key_level", (value) =>
        {
            int v = (int)value;
            txtLevel.text = (AppData.Level + 1).ToString();

            if(AppData.Rebirth == 0)
            {
                if(v + 1 == 50 && AppData.GetTutorial(AppData.TUTORIAL_DIAMOND) == false)
                {
                    hands[5].SetActive(true);
                    AppData.SetTutorial(AppData.TUTORIAL_DIAMOND, true);
                }
                else if(v + 1 == 4 && AppData.GetTutorial(AppData.TUTORIAL_LEVEL4) == false)
                {
                    hands[0].SetActive(true);
                    AppData.SetTutorial(AppData.TUTORIAL_LEVEL4, true);
                    AppData.EventBikiniTime = 6000;
                }
            }
            else
            {
                if (v + 1 == 10)
                {
                    imgQuestNew[1].SetActive(true);
                    imgQuestNew[2].SetActive(true);

                    OptionPanel.Instance.ShowNew(0);
                }
            }
        });

        if(AppData.GetTutorial(AppData.TUTORIAL_COIN_MULTIPLY) == false)
        {
            AppData.Coin *= 10;
            AppData.SetTutorial(AppData.TUTORIAL_COIN_MULTIPLY, true);
        }
        txtCoin.text = AppData.Coin.ToString();

        UserDataManager.AddValueChangedHandler("key_coin", (value) =>
        {
            txtCoin.text = AppData.Coin.ToString();
        });

        noteIndex = UnityEngine.Random.Range(0, 5);

        txtNoteSkill.text = string.Empty;

#if UNITY_ANDROID || UNITY_IOS
        if (Facebook.Unity.FB.IsInitialized == false)
        {
            // Initialize the Facebook SDK
            Facebook.Unity.FB.Init(delegate
            {
                Facebook.Unity.FB.ActivateApp();
            });
        }
        else
        {
            // Already initialized, signal an app activation App Event
            Facebook.Unity.FB.ActivateApp();
        }
#endif
    }

    void OnLovePointChangeHandler(object value)
    {
        double v = (double)value;
        btnMenu[0].New(SkillPanel.Instance.CheckNew());
        btnMenu[1].New(GiftPanel.Instance.CheckNew());
    }

    void OnLovePointChangeTutorialHandler(object value)
    {
        double v = (double)value;
        if (v >= tutorialPrice[0] && UserDataManager.GetInt("key_tutorial") == 0)
        {
            hands[0].SetActive(true);
            btnMenu[0].gameObject.SetActive(true);
            UserDataManager.SetInt("key_tutorial", 1);
        }
        if (v >= tutorialPrice[1] && UserDataManager.GetInt("key_tutorial") == 2)
        {
            UserDataManager.SetInt("key_tutorial", 3);
            UserDataManager.RemoveValueChangedHandler("key_date_point", OnLovePointChangeTutorialHandler);

            if(AppData.ItemLevel[0] == 0)
            {
                hands[1].SetActive(true);
                btnMenu[1].gameObject.SetActive(true);
            }
        }
    }

    protected override void Start()
    {
        base.Start();
        (tm as RectTransform).anchoredPosition = new Vector2(0, 50);          //좌표 설정
        
        BeginShow();
        EndShow();

        TimeManager.Instance.AfterSync((time) =>
        {
            for (int i = 0; i < 5; i++)
            {
                if (AppData.SkillTime[i] == 0)
                    AppData.SkillTime[i] = time - (long)SkillManager.SkillCooltime[i];
            }

            if (AppData.PlayTime70 == 0)
                AppData.PlayTime70 = UserDataManager.PlayTime;
            TimeManager.Instance.AddTimerHandler((t) => {
                AppData.PlayTime70 += 1;
                AppData.CurrentPlayTime += 1;
            });

            //출석 체크
            int date = TimeManager.GetDate(time, true);
            if(AppData.BonusLastDate < date)
            {
                AttendancePopup.Instance.Show();
            }
        });
        TimeManager.Instance.AfterEverySync((time) =>
        {
            UIBonus.Instance.Show();
            if (UserDataManager.EventTime != 0 && TimeManager.IsEvent && UIEventTimer.Instance.Show())
                UserDataManager.EventTime = time;
        });

        Current = null;

        txtDPS.text = "DPS : 0";

        tapCount = -1;
        timeNote = NoteInterval;
        animNote = false;

        UserDataManager.AddValueChangedHandler("key_date_count", (value) =>
        {
            if (!imgQuestNew[0].activeInHierarchy && QuestPanel.Instance.CheckNew(0, value))
            {
                imgQuestNew[0].SetActive(true);
                imgQuestNew[1].SetActive(true);
            }

            SoldeFen.GPGSManager.Instance.CheckAchievementScore(AppData.DateCount);
        });
        AppData.DateCount = AppData.DateCount;

        UserDataManager.AddValueChangedHandler("key_date_point_total", (value) =>
        {
            if (!imgQuestNew[0].activeInHierarchy && QuestPanel.Instance.CheckNew(1, value))
            {
                imgQuestNew[0].SetActive(true);
                imgQuestNew[1].SetActive(true);
            }
        });
        AppData.TotalDatePoint = AppData.TotalDatePoint;

        UserDataManager.AddValueChangedHandler("key_level", (value) =>
        {
            if (!imgQuestNew[0].activeInHierarchy)
            {
                if (QuestPanel.Instance.CheckNew(2, (int)value + 1) || QuestPanel.Instance.CheckNew(3, value))
                {
                    imgQuestNew[0].SetActive(true);
                    imgQuestNew[1].SetActive(true);
                }
            }
        });
        AppData.Level = AppData.Level;

        UserDataManager.AddValueChangedHandler("key_gift_levelup", (value) =>
        {
            if (!imgQuestNew[0].activeInHierarchy && QuestPanel.Instance.CheckNew(4, value))
            {
                imgQuestNew[0].SetActive(true);
                imgQuestNew[1].SetActive(true);
            }
        });
        AppData.GiftLevelUp = AppData.GiftLevelUp;

        UserDataManager.AddValueChangedHandler("key_note_count", (value) =>
        {
            if (!imgQuestNew[0].activeInHierarchy && QuestPanel.Instance.CheckNew(5, value))
            {
                imgQuestNew[0].SetActive(true);
                imgQuestNew[1].SetActive(true);
            }
        });
        AppData.NoteCount = AppData.NoteCount;

        UserDataManager.AddValueChangedHandler("key_gem", (value) =>
        {
            SpecPanel.Instance.CheckNew();

            if (!imgQuestNew[0].activeInHierarchy && QuestPanel.Instance.CheckNew(10, AppData.TotalGem))
            {
                imgQuestNew[0].SetActive(true);
                imgQuestNew[1].SetActive(true);
            }
        });
        AppData.Gem = AppData.Gem;

        UserDataManager.AddValueChangedHandler("key_real_count", (value) =>
        {
            if (!imgQuestNew[0].activeInHierarchy && QuestPanel.Instance.CheckNew(11, value))
            {
                imgQuestNew[0].SetActive(true);
                imgQuestNew[1].SetActive(true);
            }
        });
        AppData.SpecCount = AppData.SpecCount;

        UserDataManager.AddValueChangedHandler("key_rebirth", (value) =>
        {
            if (!imgQuestNew[0].activeInHierarchy && QuestPanel.Instance.CheckNew(12, value))
            {
                imgQuestNew[0].SetActive(true);
                imgQuestNew[1].SetActive(true);
            }
        });
        AppData.Rebirth = AppData.Rebirth;

        for (int i = 1; i < 5; i++)
        {
            SetSkillCountChangeHandler(i);
            AppData.SetSkillCount(i, AppData.GetSkillCount(i));
        }

        tutorial = UserDataManager.GetInt("key_tutorial");
        if((AppData.Rebirth == 0 && tutorial == 0) || tutorial == 1)
        {
            foreach(GameObject hand in hands)
            {
                hand.SetActive(false);
            }
            foreach(UIMenuButton btn in btnMenu)
            {
                btn.gameObject.SetActive(false);
            }

            tutorialPrice[0] = DataManager.Skill.GetPrice(0, 1);
            tutorialPrice[1] = DataManager.Item.GetPrice(0, 0);

            if(tutorial == 1)
            {
                hands[0].SetActive(true);
                btnMenu[0].gameObject.SetActive(true);
            }

            UserDataManager.AddValueChangedHandler("key_date_point", OnLovePointChangeTutorialHandler);
        }
        if(AppData.Rebirth == 0 && AppData.TotalDatePoint == 0)
        {
            hands[2].SetActive(true);
        }

        AppData.RefreshRealBonus();

        UpdateInfo();
        CheckNotification();
        if (AppData.EventTime > 0)
            UIEventTimer.Instance.Show();
        
        StartCoroutine(DelayedStart());

        Firebase.Messaging.FirebaseMessaging.TokenReceived += OnTokenReceived;
        Firebase.Messaging.FirebaseMessaging.MessageReceived += OnMessageReceived;

        UserController.Notice(new pNotice(), (pNotice res ) =>
        {
            if (res.Valid == true)
            {
                NoticePopup.Instance.Show(res.Image, res.Link);

                ChatPanel.Instance.SetNotice(res.Notice);
            }
        });
    }

    public void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        Debug.Log("GamePanel] Received Registration Token");

        if (AppData.PushMessage == true)
        {
            FirebaseMessaging.Subscribe("noti");
        }
        else
        {
            FirebaseMessaging.Unsubscribe("noti");
        }
    }

    public void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        Debug.Log("GamePanel] Received a new message from: " + e.Message.From);

        AppData.notification = new System.Collections.Generic.Dictionary<string, string>(e.Message.Data);
        CheckNotification();
    }

    IEnumerator DelayedStart()
    {
        yield return new WaitForSeconds(1.0f);

        AdsManager.Instance.ShowBottom();

        SoldeFen.GPGSManager.Instance.Login();
    }

    void CheckNotification()
    {
        bool value = false;

        if(AppData.notification != null)
        {
            if(AppData.notification.ContainsKey("ticket") == true)
            {
                int tmp = 0;
                if (int.TryParse(AppData.notification["ticket"], out tmp) == true)
                {
                    value = true;
                }
            }
            if(AppData.notification.ContainsKey("coin") == true)
            {
                int tmp = 0;
                if (int.TryParse(AppData.notification["coin"], out tmp) == true)
                {
                    value = true;
                }
            }
            if(AppData.notification.ContainsKey("msg") == true)
            {
                value = true;
            }
        }

        btnGift.SetActive(value);
    }

    void SetSkillCountChangeHandler(int i)
    {
        UserDataManager.AddValueChangedHandler(string.Format("key_skill_count_{0}", i), (value) =>
        {
            if (!imgQuestNew[0].activeInHierarchy && QuestPanel.Instance.CheckNew(5 + i, value))
            {
                imgQuestNew[0].SetActive(true);
                imgQuestNew[1].SetActive(true);
            }
        });
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            Assets.SimpleAndroidNotifications.NotificationManager.CancelAll();
            Assets.SimpleAndroidNotifications.NotificationManager.Send(TimeSpan.FromHours(22), GoogleDocsLocalization.Instance.Get("local_push_title"), GoogleDocsLocalization.Instance.Get("local_push_message"), Color.white,
                Assets.SimpleAndroidNotifications.NotificationIcon.Heart, false);
        }

    }


    IEnumerator AnimExit()
    {
        yield return new WaitForSeconds(1.0f);
        Application.Quit();
    }
    
    protected override void Update()
    {
        base.Update();
        
        float dt = Time.deltaTime;
        timeUpdate += dt;
        if (timeUpdate > 1)
        {
            timeUpdate -= 1;
            txtDPS.text = string.Format("DPS : {0}", totalDamage.ToMetricPrefixString());
            totalDamage = 0;
        }
        if (AppData.Level >= 6 && timeNote > 0)
        {
            timeNote -= Time.deltaTime;
            if (timeNote < 0)
                StartCoroutine(AnimNote(true));
        }

        if (AppData.AutoTouchTime >= 0)
        {
            txtAutoTime.text = TimeManager.ToString(AppData.AutoTouchTime, TimeManager.TimeFormat.Cooltime);
        }
        else
            txtAutoTime.text = string.Empty;

    }

    IEnumerator AnimNote(bool show)
    {
        if (animNote)
            yield break;

        if (show == false)
            SpyPanel.Instance.imgNote.SetActive(false);

        animNote = true;
        btnNote.gameObject.SetActive(true);
        float time = 0;
        float duration = 1.0f;
        Vector3 pos = btnNote.localPosition;
        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            time += Time.fixedDeltaTime;
            btnNote.localPosition = new Vector3(Mathf.Lerp(pos.x, (show ? pos.x + 250 : pos.x - 250), time / duration), pos.y, 0);
        }
        animNote = false;

        if (show == true && AppData.GetTutorial(AppData.TUTORIAL_NOTE) == false)
        {
            hands[3].SetActive(true);
        }
        else
        {
            hands[3].SetActive(false);
        }

        if (show)
        {
            SpyPanel.Instance.imgNote.SetActive(true);
            yield return new WaitForSeconds(10.0f);
            if (btnNote.gameObject.activeInHierarchy)
                StartCoroutine(AnimNote(false));
        }
        else
        {
            btnNote.gameObject.SetActive(false);
            timeNote = NoteInterval;
        }
    }

    public void OnBtnNote()
    {
        if (animNote)
            return;

        AppData.NoteCount++;

        if(AppData.GetTutorial(AppData.TUTORIAL_NOTE_CLICK) == false)
        {
            noteIndex = 1;
        }
        else
        {
            noteIndex = (noteIndex + 1) % 5;
        }

        if (SSingleton<AdMob>.Instance.IsVideoLoaded == false)
        {
            if(noteIndex == 0 || noteIndex == 4)
            {
                noteIndex = 1;
            }
        }

        if (noteIndex == 0 || noteIndex == 4)
        {
            NotePopup.Instance.SetOKHandler(() =>
            {
                SSingleton<AdMob>.Instance.ShowVideo(AdsEnd);
            }).Show(noteIndex == 0 ? string.Format(GoogleDocsLocalization.Instance.Get("note_popup_bonus"), (DataManager.Girl.Bonus * 0.01f).ToMetricPrefixString()) : string.Format(GoogleDocsLocalization.Instance.Get("skill_kiss_perfect_desc"), DataManager.Skill.Damage(5)));
        }
        else
        {
            SkillManager.Instance.Skill(noteIndex);
            if (AppData.GetTutorial(AppData.TUTORIAL_NOTE_CLICK) == false)
            {
                UIMessage.Instance.ShowLocalizedText("first_note", 3.0f);
                UINotice.Instance.ShowLocalizedText("first_note");
                AppData.SetTutorial(AppData.TUTORIAL_NOTE_CLICK, true);
            }
        }
        StartCoroutine(AnimNote(false));
        if (AppData.GetTutorial(AppData.TUTORIAL_NOTE) == false)
            AppData.SetTutorial(AppData.TUTORIAL_NOTE, true);

        IgaworksManager.Retention("Game", "Note");
        IgaworksManager.FirstTimeExperience("Game", "Note");
    }

    private void AdsEnd(bool result)
    {
        if(result == true)
        {
            if(noteIndex == 0)
            {
                for(int i = 0; i < 10; i++)
                {
                    HeartPool.Instance.Spawn(DataManager.Girl.Bonus * 0.001f);
                }
            }
            else
            {
                SkillManager.Instance.Skill(noteIndex);
            }
            if (AppData.GetTutorial(AppData.TUTORIAL_NOTE_CLICK) == false)
            {
                UIMessage.Instance.ShowLocalizedText("first_note", 3.0f);
                UINotice.Instance.ShowLocalizedText("first_note");
                AppData.SetTutorial(AppData.TUTORIAL_NOTE_CLICK, true);
            }
        }
    }

    public void Show(BasePanel panel)
    {
        if (panel == DevPanel.Instance)
            return;

        if (Current == panel)
        {
            if (Current.Visible)
                Current.Hide();
            else
                Current.Show();
        }
        else
        {
            if (Current != null)
            {
                if (Current.Visible)
                    Current.Hide();
            }
            Current = panel;
            Current.Show();
        }
    }

    public override void Show()
    {
        Visible = true;

        (tm as RectTransform).anchoredPosition = new Vector2(0, 50);          //좌표 설정
    }
    public override void Hide()
    {
        Visible = false;

        transform.localPosition = new Vector3(-3000, 0, 0);
    }

    public void UpdateInfo()
    {
        txtTap.text = string.Format("TAP : {0}", AppData.AttackPoint.ToMetricPrefixString());
        txtGift.text = string.Format("GIFT : {0}", GetGiftDamage().ToMetricPrefixString());
    }

    double GetGiftDamage()
    {
        double sum = 0;
        for (int i = 0; i < AppData.ItemCount; i++)
        {
            if (AppData.ItemLevel[i] > 0)
            {
                sum += DataManager.Item.Damage(i);
            }
        }
        return sum;
    }

    public void EndTutorial()
    {
        foreach (UIMenuButton btn in btnMenu)
        {
            btn.gameObject.SetActive(true);
        }
    }

    public void Damage(double damage, bool skill)
    {
        if (tapCount == -1)
        {
            SoundManager.Instance.Play("laugh{0:00}", 0, 8);
        }
        else if (tapCount == TapThreshold)
        {
            SoundManager.Instance.Play("laugh{0:00}", 0, 8);
            tapCount -= TapThreshold;
        }
        totalDamage += damage;
        if (!skill)
            tapCount++;
    }

    public void EffectBonus(double bonus)
    {
        StartCoroutine(AnimBonus(bonus));
    }

    IEnumerator AnimBonus(double bonus)
    {
        txtBonusPoint.text = bonus.ToMetricPrefixString();
        // A bonus that starts while another flies keeps the home position the first one took.
        if (!txtBonusPoint.gameObject.activeSelf)
            posBonus = txtBonusPoint.transform.position;
        txtBonusPoint.gameObject.SetActive(true);
        SoundManager.Instance.Play("point_get");
        float time = 0;
        float duration = 2f;

        Vector3 pos = posBonus;
        Vector3 dest = UIDatePoint.Instance.transform.position;
        txtBonusPoint.CrossFadeAlpha(0.5f, duration, true);
        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            time += Time.fixedDeltaTime;
            float t = Mathf.Sin(time / duration * Mathf.PI * 0.5f);
            txtBonusPoint.transform.position = Vector3.Lerp(pos, dest, t * t);
            txtBonusPoint.transform.localScale = Vector3.one * Mathf.Lerp(1.0f, 0.5f, time / duration);
        }
        txtBonusPoint.gameObject.SetActive(false);
        txtBonusPoint.transform.position = pos;
        AppData.DatePoint += bonus;
    }

    public void UpdateData()
    {
        TapThreshold = SA.GoogleDoc.API.GetValue<int>("Common", 6, 3);
    }

    public void Restart()
    {
        AppData.Level = 0;
        AppData.StageCount = 0;
        AppData.DatePoint = 0;
        AppData.GiftLevelUp = 0;

        AppData.PlayTime70 = 1;
        AppData.CurrentPlayTime = 1;

        if(AppData.CheckBikiniAll() == false)
        {
            AppData.EventBikiniTime = 6000;
        }

        AppData.SkillLevel[0] = 1;
        foreach (UISkillButton btn in SkillManager.btnSkill)
        {
            btn.ResetCooltime();
        }
        for (int i = 1; i < 6; i++)
        {
            AppData.SkillLevel[i] = 0;
        }
        foreach (GameObject btn in btnSkill)
        {
            btn.SetActive(false);
        }
        SkillPanel.Instance.UpdateData();
        for (int i = 0; i < AppData.ItemCount; i++)
        {
            AppData.ItemLevel[i] = 0;
        }
        GiftPanel.Instance.UpdateData();
        foreach (UIGiftSlot slot in giftSlots)
        {
            slot.Refresh();
        }
        foreach(UIMenuButton btn in btnMenu)
        {
            btn.New(false);
        }
        HeartPool.Instance.DespawnAll();
        UpdateInfo();
        UIBonus.Instance.gameObject.SetActive(false);
        GirlManager.Instance.Restart();

        if (Current != null)
        {
            if (Current.Visible)
                Current.Hide();
        }

        if (AppData.GetTutorial(AppData.TUTORIAL_REBIRTH) == false)
        {
            hands[5].SetActive(true);
            AppData.SetTutorial(AppData.TUTORIAL_REBIRTH, true);
        }

        IgaworksManager.Retention("Game", "Rebirth");
        IgaworksManager.FirstTimeExperience("Game", "Rebirth");
    }

    public void OnBtnScreenshot(string key)
    {
        StartCoroutine(ShareScreenshot(key));
    }

    IEnumerator ShareScreenshot(string key)
    {
        yield return new WaitForEndOfFrame();
        SoldeFen.NativeShare.Instance.TakeScreenshot();
        int width = UnityEngine.Screen.width;
        int height = UnityEngine.Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        SharePopup.ePlace place = SharePopup.ePlace.Main;
        if (RebirthPanel.Instance.Visible)
            place = SharePopup.ePlace.Rebirth;
        else if (SpecGetPanel.Instance.Visible)
            place = SharePopup.ePlace.Real;
        SharePopup.Instance.Show(tex, GoogleDocsLocalization.Instance.Get(key), place);
    }

    public void Touch()
    {
        if (hands[2].activeInHierarchy)
        {
            hands[2].SetActive(false);
            UIMessage.Instance.Show(GoogleDocsLocalization.Instance.Get("keep_touch"), 3.0f);
            UINotice.Instance.Show(GoogleDocsLocalization.Instance.Get("keep_touch"));
        }

        GirlManager.Instance.Current.Attack.Attack();
    }

    public void OnBtnRanking()
    {
        if (Social.localUser.authenticated == true)
        {
            Social.ReportScore(AppData.Level + 1, "YOUR_LEADERBOARD_LEVEL_ID", (bool r) => {});
            Social.ReportScore(AppData.Rebirth, "YOUR_LEADERBOARD_REBIRTH_ID", (bool r) =>{});
            if (AppData.PlayTime70High > 0L )
            {
                Social.ReportScore(AppData.PlayTime70High * 1000, "YOUR_LEADERBOARD_PLAYTIME_ID", (bool r) => {});
            }
            
            Social.ShowLeaderboardUI();
        }
        else
        {
            Social.localUser.Authenticate((bool result) =>
            {
                if(result == true)
                {
                    Social.ReportScore(AppData.Level + 1, "YOUR_LEADERBOARD_LEVEL_ID", (bool r) => {});
                    Social.ReportScore(AppData.Rebirth, "YOUR_LEADERBOARD_REBIRTH_ID", (bool r) =>{});
                    if (AppData.PlayTime70High > 0L )
                    {
                        Social.ReportScore(AppData.PlayTime70High * 1000, "YOUR_LEADERBOARD_PLAYTIME_ID", (bool r) => {});
                    }
                    
                    Social.ShowLeaderboardUI();
                }
            });
            
        }
    }
    public void OnBtnCommunity()
    {
        AppData.SetTutorial(AppData.TUTORIAL_COMMUNITY, true);
        Application.OpenURL("https://community.example/");
        IgaworksManager.Retention("Game", "Community");
        IgaworksManager.FirstTimeExperience("Game", "Community");
    }

    public void OnBtnGift()
    {
        if (AppData.notification == null)
            return;

        if(AppData.notification.ContainsKey("msg") == true)
        {
            string msg = AppData.notification["msg"].ToString();
            CommonPopup.Instance.SetButtons(CommonPopup.eButtonStyle.Yes).SetTitle("GIFT").SetMessage(msg)
                .SetOKHandler(ReceivePushGift)
                .SetCancelHandler(ReceivePushGift).Show();
        }
        else
        {
            ReceivePushGift();
        }
    }

    void ReceivePushGift()
    {
        int noti = 0;
        int coin = 0;
        int ticket = 0;
        if (AppData.notification.ContainsKey("ticket") == true && int.TryParse(AppData.notification["ticket"].ToString(), out ticket) == true)
        {
            AppData.Ticket += ticket;
            noti = 1;
        }
        if (AppData.notification.ContainsKey("coin") == true && int.TryParse(AppData.notification["coin"].ToString(), out coin) == true)
        {
            AppData.Coin += coin;
            noti = noti == 1 ? 3 : 2;
        }

        string message = string.Empty;
        switch (noti)
        {
            case 1:
                message = string.Format(GoogleDocsLocalization.Instance.Get("noti_ticket_reward"), ticket);
                break;
            case 2:
                message = string.Format(GoogleDocsLocalization.Instance.Get("noti_coin_reward"), coin);
                break;
            case 3:
                message = string.Format(GoogleDocsLocalization.Instance.Get("noti_coin_ticket_reward"), coin, ticket);
                break;
        }

        UIMessage.Instance.Show(message, 3.0f);

        AppData.notification = null;
        CheckNotification();
    }

    public void OnBtnAuto()
    {
        if (AppData.AutoTouchTime >= 0)
            return;
        
        AutoTouchPopup.Instance.Show();
    }
}
