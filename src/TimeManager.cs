/*
 * Keeps a game clock in whole seconds. It is seeded from the saved last play time, advanced once
 * per real second in Update, and replaced by the time server's reply at start and on every resume.
 * Tick handlers get each second. One-shot listeners fire on the first successful sync, and
 * every-sync listeners fire on each one. The static helpers format second counts as durations or
 * as dates counted from 1970.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class TimeManager : MonoBehaviour {
    // 타이머 이벤트 핸들러
    public delegate void EventHandler(long time);
    public enum TimeFormat { HM, HMS, MS, Date, DateTime, Cooltime };

    // 전역변수
    public static TimeManager Instance { get; private set; }
    public static int BonusInterval = 1000000;   // 주사위 보너스 시간
    public static int EventInterval = 1000000;   // 이벤트 시간
    public string timeServer = "http://time-server.example";  // 타임 서버

    public bool IsSynced { get; private set; }

    // 타이머 이벤트
    private event EventHandler Timer;
    public void AddTimerHandler(EventHandler timer) {
        if(timer != null) Timer += timer;
    }
    public void RemoveTimerHandler(EventHandler timer) {
        if (timer != null) Timer -= timer;
    }

    // 타임서버 동기화 이벤트
    private event EventHandler afterSync;
    public void AfterSync(EventHandler sync) {
        // Once synced, the callback runs at once with the current time; before that it is queued
        // for the first successful sync.
        if (IsSynced) sync(CurrentTime); else afterSync += sync; 
    }

    // 매번 타임서버 동기화 이벤트
    private event EventHandler afterEverySync;
    public void AfterEverySync(EventHandler sync) {
        afterEverySync += sync;
    }

    public static long CurrentTime { get; private set; }   // 기준시간
    public static long PausedTime { get; private set; }    // 일시정지 당시의 시간

    // 보너스 시간인지 확인(20150728)
    public static bool IsBonus {
        // This uses >= while IsEvent uses >, so a difference of exactly the interval counts as
        // bonus time but not as event time.
        get { return CurrentTime - UserDataManager.BonusTime >= BonusInterval; }
    }

    // 이벤트 시간인지 확인(20150728)
    public static bool IsEvent {
        get { return CurrentTime - UserDataManager.EventTime > EventInterval; }
    }

    void Awake() {
        Instance = this;
        IsSynced = false;
        CurrentTime = UserDataManager.LastPlayedTime;
    }

    // 초기화
    void Start() {
        SyncTime();
    }

    float delay;

    void Update() {
        delay -= Time.deltaTime;
        if (delay <= 0) {
            CurrentTime++;

            UserDataManager.LastPlayedTime = CurrentTime;

            // Adding one second instead of resetting keeps the leftover fraction, so ticks average
            // one per second. A frame longer than a second leaves delay negative, and the missed
            // ticks follow at one per frame.
            delay++;

            if (Timer != null)
                Timer(CurrentTime);
			
            UserDataManager.PlayTime++;
            AppData.UpdatePlayTime151026 ++;
        }
    }

    // 앱이 일시정지 됐을때 마지막 현재시간 저장 후 / 재시작 될때 타이머 동기화
    public void OnApplicationPause(bool paused) {
        // Update does not run while the app is paused, so the counter falls behind and has to be
        // corrected from the server.
        if (paused) {
            PausedTime = CurrentTime;
        } else {
            SyncTime();
        }
    }

    // 타임서버 동기화
    public void SyncTime() {
        StartCoroutine(Sync());
    }

    // 타임서버 동기화 루틴
    IEnumerator Sync() {
        WWW www = new WWW(timeServer);

        yield return www;

        long time;
        // An unreachable server or a non-numeric reply ends the sync without changing the clock or
        // firing any listeners.
        if (!long.TryParse(www.text, out time))
            yield break;

        CurrentTime = time;

        if (!IsSynced) {
            // IsSynced is set before the queued listeners run, and the queue is then cleared. Each
            // listener runs once, and any AfterSync call made in the meantime runs immediately.
            IsSynced = true;
            if (afterSync != null)
                afterSync(CurrentTime);
            afterSync = null;
        }

        if (afterEverySync != null)
            afterEverySync(CurrentTime);
        
        // 변경 간(20150728)
        if(UserDataManager.BonusTime == 0)
            UserDataManager.BonusTime = CurrentTime - BonusInterval;

        // Unset start times are seeded from the synced clock. The bonus time is set one full
        // interval back, so IsBonus is true at once. The event time is set EventInterval/3 =
        // 333333 back, so IsEvent becomes true only after 666668 more seconds.
        if(UserDataManager.EventTime == 0)
            UserDataManager.EventTime = CurrentTime - EventInterval / 3;

        UserDataManager.LastPlayedTime = CurrentTime;

        Debug.Log(www.text);
    }

    // 시, 분, 초 구하기
    public static int GetHour(long time) { return (int)(time / 3600); }
    /// <summary>
    /// Hours do not wrap at 24, and over=true returns total minutes. For 90061 seconds, GetHour is
    /// 25, GetMinute is 1, and GetMinute with over is 1501.
    /// </summary>
    public static int GetMinute(long time, bool over = false) { return over ? (int)time / 60 : (int)(time / 60) % 60; }
    public static int GetSecond(long time) { return (int)time % 60; }

    public static string CurrentTimeString() { return System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); }

    // 시간을 지정된 포맷으로 변환하여 문자열로 리턴
    public static string ToString(long time) {
        return ToString(time, TimeFormat.DateTime);
    }

    public static string ToString(long time, TimeFormat type) {
        return ToString(time, type, false);
    }

    public static string ToString(long time, TimeFormat type, bool local) {
        switch(type) {
            case TimeFormat.HM:
                return string.Format("{0:00}:{1:00}", GetHour(time), GetMinute(time));
            case TimeFormat.HMS:
                return string.Format("{0:00}:{1:00}:{2:00}", GetHour(time), GetMinute(time), GetSecond(time));
            case TimeFormat.Date:
                // Each second adds 10,000,000 ticks to the 1970 start. The result has no time zone
                // kind, which ToLocalTime treats as UTC.
                var date = new System.DateTime(new System.DateTime(1970, 1, 1).Ticks + time * 10000000);
                if(local) date = date.ToLocalTime();
                return date.ToString("yyyy-MM-dd");
            case TimeFormat.DateTime:
                var dateTime = new System.DateTime(new System.DateTime(1970, 1, 1).Ticks + time * 10000000);
                if(local) dateTime = dateTime.ToLocalTime();
                return dateTime.ToString("yyyy-MM-dd HH:mm:ss");
			case TimeFormat.MS:
				return string.Format("{0:00}:{1:00}", GetMinute(time), GetSecond(time));
            case TimeFormat.Cooltime:
            // Cooltime has no long-based format here, so it falls through to the raw number.
            break;
        }
        return time.ToString();
    }

    public static string ToString(float time, TimeFormat type) {
        switch(type) {
            case TimeFormat.Cooltime:
                var t = (long)time;
                int h = GetHour(t);
                int m = GetMinute(t);
                int s = GetSecond(t);
                // Under a minute only seconds are shown: 12.3 gives "12". Below one second, one
                // decimal is kept: 0.4 gives "0.4".
                if(h > 0)
                    return string.Format("{0:00}:{1:00}:{2:00}", h, m, s);
                if(m > 0)
                    return string.Format("{0:00}:{1:00}", m, s);
                if(s > 0)
                    return time.ToString("N0");
				return time.ToString("N1");
        }
        return time.ToString();
    }

    public static string ToString(DateTime dt, TimeFormat type, bool local) {
        switch (type) {
            // The clock formats read dt's own fields; only Date and DateTime apply local.
            case TimeFormat.HM:
                return string.Format("{0:00}:{1:00}", dt.Hour, dt.Minute);
            case TimeFormat.HMS:
                return string.Format("{0:00}:{1:00}:{2:00}", dt.Hour, dt.Minute, dt.Second);
            case TimeFormat.Date:
                if (local) dt = dt.ToLocalTime();
                return dt.ToString("yyyy-MM-dd");
            case TimeFormat.DateTime:
                if (local) dt = dt.ToLocalTime();
                return dt.ToString("yyyy-MM-dd HH:mm:ss");
        }
        return dt.ToString();
    }

    public static int GetDate(long time, bool local) {
        var date = new System.DateTime(new System.DateTime(1970, 1, 1).Ticks + time * 10000000);
        if (local) date = date.ToLocalTime();
        // The date comes back as a number in yyyyMMdd form, equal to year*10000 + month*100 + day.
        return int.Parse(date.ToString("yyyyMMdd"));
    }

    public static int Now {
        get {
            DateTime d1 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // Reads the device's UTC clock, not the synced CurrentTime.
            return (int)(DateTime.UtcNow - d1).TotalSeconds;
        }
    }

    public static int Today {
        get {
            var dt = DateTime.Now;
            return dt.Year * 10000 + dt.Month * 100 + dt.Day;
        }
    }
}
