/*
 * Plays a coin-burst effect on the content pane of MyGameInfo's com, which is brought to the front
 * first. Each coin bursts to a random spot near the start, flies to the end point, fades and is
 * removed.
 */
using UnityEngine;
using System;
using FairyGUI;
using DG.Tweening;
using Util;

public static class GoldAnim
{

    public static void DoAnim(int num, Vector2 starPos,Vector2 endPos)
    {
        GRoot.inst.BringToFront(Singleton<MyGameInfo>.Instance.com);
        var r = new System.Random();
        float time = 0;
        float f = 0;
        // The tween on f acts only as a clock of 0.05 × num seconds; every 0.05 s of accumulated
        // frame time spawns one coin, so num 10 gives about 10 coins.
        DOTween.To(() =>
        {
            return f;
        }, x => {
            f = x;
        }, 1f, 0.05f*num)
          .SetEase(Ease.Linear)
          .OnUpdate(() =>
          {
              time += Time.deltaTime;
              if (time>=0.05f)
              {
                  time = 0;
                  OneGold(r, starPos,endPos, Singleton<MyGameInfo>.Instance.com.contentPane);
              }
          });
    }

    public static void OneGold(System.Random random,Vector2 starPos, Vector2 endPos, GComponent obj)
    {
        GImage com=UIPackage.CreateObject("MainPanel", "icon").asImage;
        obj.AddChild(com);
        com.position = starPos;
        UnityEngine.Object.Destroy(com.displayObject.gameObject, 2f);
        int num = random.Next(0, 50);
        com.TweenMove(new Vector2(num * GetOneOrMinusOne(random), (50 - num) * GetOneOrMinusOne(random)) + starPos, 0.3f).SetEase(EaseType.BackOut).OnComplete(() =>
        {
            com.TweenMove(endPos, 1).SetEase(EaseType.BackIn).OnComplete(() =>
            {
                com.TweenFade(0.9f, 0.2f).OnComplete(() =>
                {
                    obj.RemoveChild(com);
                });
            });
        });
    }

    private static int GetOneOrMinusOne(System.Random r)
    {
        // Bit 1 of Next() is either 0 or 2, so subtracting 1 yields -1 or 1.
        return (r.Next() & 2) - 1;
    }
}
