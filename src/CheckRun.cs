/*
 * Sets the shared isBanPlay flag when this component wakes and clears it five seconds later;
 * AddTo(this) drops the timer if the component is destroyed first.
 */
using System;
using UniRx;
using UnityEngine;
public class CheckRun : MonoBehaviour
{
    public static bool isBanPlay { get; set; }
    private DateTime EnterGame;
    private void Awake()
    {
        EnterGame = GameClock.GetGameTime;
        isBanPlay = true;
        Observable.Timer(TimeSpan.FromSeconds(5)).Subscribe(_ =>
        {
            if (isBanPlay) isBanPlay = false;
        }).AddTo(this);

    }

    void OnApplicationPause(bool focus)
    {
    }

}
