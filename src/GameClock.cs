/*
 * Keeps a game clock that is seeded from a web time request and advanced by physics steps. On
 * load, Init creates a persistent GameClock object and calls CheckServerTime. The response is
 * parsed into mServerTime and copied into the static date fields by InitGameTime, and only then is
 * ServerTimeSuccess set, which lets FixedUpdate start advancing the fields. GetGameTime rebuilds a
 * DateTime from those fields, and the two reactive flags let other code react to success or
 * failure.
 */
using System;
using UniRx;
using UnityEngine;

/// <summary>
/// <para>游戏本地时钟</para>
/// <para>游戏中各种需要时间的服务都通过该类来获取时间</para>
/// </summary>
public class GameClock : MonoBehaviour
{
    static bool IsUseLocalTime = false;
    public static ReactiveProperty<bool> ServerTimeSuccess = new ReactiveProperty<bool>(false);
    public static ReactiveProperty<bool> ServerTimeFaild = new ReactiveProperty<bool>(false);
    public static DateTime GetGameTime
    {
        get
        {
            // In the false branch, reading this before ServerTimeSuccess is true builds a DateTime
            // from all-zero fields, which the constructor rejects, so callers should wait for that
            // flag.
            if (IsUseLocalTime)
                return DateTime.Now;
            else
            {
                return new DateTime(year,month,day, hour, minute, second, millisecond);
            }
        }
    }
    [RuntimeInitializeOnLoadMethod]
    static void Init()
    {
        GameObject go = new GameObject("GameClock");
        go.AddComponent<GameClock>();
        DontDestroyOnLoad(go);
        CheckServerTime();
    }
    /// <summary>
    /// 获取服务器时间
    /// </summary>
    public static void CheckServerTime()
    {
        GetServerTime(delegate (string time, bool mBool)
        {
            if (!mBool)
            {
                ServerTimeFaild.Value = true;
                return;
            }
            Debug.Log("当前时间戳: " + time);
            
            if (!time.IsNullOrEmpty())
            {
                mServerTime = TimeExtension.ConvertIntDateTime_millisecond(TryParseExtension.TryParseDouble(TryParseExtension.AutoCheckString(time)));
                Debug.LogError(mServerTime);
                // InitGameTime must run before the success flag is set, because FixedUpdate starts
                // adding to the fields as soon as the flag is true.
                InitGameTime();
                ServerTimeSuccess.Value = true;
            }
            else
            {
                ServerTimeFaild.Value = true;
            }
        });
    }

    private static void GetServerTime(Action<string, bool> netSuccessed)
    {
        MUniRxWWWRequest.AutoInit();
        MUniRxWWWRequest.Instance.GetWWW("http://time.example/api/apps/game/timestamp.action", netSuccessed);
    }
    static DateTime mServerTime;
    //初始化游戏时间
    static void InitGameTime()
    {
        var time = mServerTime;
        millisecond = time.Millisecond;
        second = time.Second;
        minute = time.Minute;
        hour = time.Hour;
        day = time.Day;
        month = time.Month;
        year = time.Year;
    }
    static int millisecond = 0;
    static int second = 0;
    static int minute = 0;
    static int hour = 0;
    static int day = 0;
    static int month = 0;
    static int year = 0;
    void FixedUpdate()
    {
        if (!ServerTimeSuccess.Value)
            return;
        // Adds 20 ms per fixed step, divided by timeScale: at timeScale 1 it adds 20, and at 0.5
        // it adds 40. The int cast drops fractions, so at 3 it adds 6.
        millisecond += (int)(20 / Time.timeScale);
        if (millisecond >= 1000)
        {
            millisecond -= 1000;
            second += 1;
            if (second >= 60)
            {
                second = 0;
                minute += 1;
                if (minute >= 60)
                {
                    minute = 0;
                    hour += 1;
                    if (hour >= 24)
                    {
                        hour = 0;
                        day += 1;
                        // Carry example: Jan 31 23:59:59.990 plus 20 ms rolls every field over to
                        // Feb 1 00:00:00.010.
                        if (day > DateTime.DaysInMonth(year, month))
                        {
                            day = 1;
                            month += 1;
                            if (month >= 13)
                            {
                                month = 1;
                                year += 1;
                            }
                        }
                    }
                }
            }
        }
    }
}
