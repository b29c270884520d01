/*
 * Counts session seconds in a static counter driven by a one-second interval stream, skipping
 * ticks while RuningTime is false. It reports each counted second, and each full minute, to other
 * singletons.
 */
using System;
using UniRx;
using UnityEngine;
using Util;
/// <summary>
/// 计算时间
/// </summary>
public class ReckonTime : MonoBehaviour 
{
    public bool RuningTime { get; set; } = true;
    static int mSeconds;
    public static int GetRunTime { get { return mSeconds; } }
    private void Start()
    {
        GameInit();
        RuningTime = true;
    }

    private void GameInit()
    {
        mSeconds = 0;
        int callTime = 0;
        Observable.Interval(TimeSpan.FromSeconds(1)).Where(_ => RuningTime).Subscribe(_ =>
        {
            callTime++;
            // At timeScale 2 only every second tick counts; at 1 or below every tick counts.
            if (callTime >= Time.timeScale)
            {
                callTime = 0;
                mSeconds = mSeconds + 1;
                Singleton<MyGameInfo>.Instance.UpdateEachSecond();

                if (mSeconds % 60 == 0)
                {
                    Singleton<AdControl>.Instance.RYGameTime(60000);
                }
            }

        }).AddTo(this);
    }
}
