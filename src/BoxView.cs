/*
 * Nine-box reward screen. Each tap on an unopened box spends one key and credits a random cash
 * amount to Golds, and every third box pays far more. Keys come from a rewarded ad that refills
 * them to three; if keys run out mid-round, the tapped box is remembered and opened after the ad.
 * Once all nine are open, the player may watch another ad to add the round's total again, or
 * leave, which advances the level if a win is pending.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using FUIFramework;
using UniRx;
using PathologicalGames;
using System;
using Util;

public class BoxView : UiBase
{
    GList list;
    /// <summary>
    /// openNum counts boxes opened this round, addD sums their cash for doubling, and openId holds
    /// the opened indices; OnShown resets all of them.
    /// </summary>
    int openNum=0;
    float addD = 0;
    int addH = 0;
    List<int> openId;

    public override string WinName
    {
        get
        {
            return "BoxView";
        }
    }

    public override string PanelName
    {
        get
        {
            return "MainPanel";
        }
    }

    SpawnPool pool;
    protected override void OnInit()
    {
        base.OnInit();
        pool = Singleton<MyGameManager>.Instance.pool;    
        UiObjs["btnNo"].asButton.onClick.Add(OnNo);
        UiObjs["btnThree"].asButton.onClick.Add(OnThree);
        UiObjs["btnDouble"].asButton.onClick.Add(OnDouble);

        list = UiObjs["list"].asList;
        list.itemRenderer = OnItemRenderer;
        list.onClickItem.Add(OnClickBox);     
    }
    protected override void OnShown()
    {
        base.OnShown();
        addD = 0;
        addH = 0;
        openNum =0;
        openId = new List<int>();
        list.numItems = 9;

        UiObjs["btnNo"].asButton.visible = false;
        UiObjs["btnThree"].asButton.visible = false;
        UiObjs["btnDouble"].asButton.visible = false;

        UiObjs["groupKey"].asGroup.visible = true;

        Refresh();
    }


    private void OnClickBox(EventContext context)
    {
        GComponent item = (GComponent)context.data;     
        int index = list.GetChildIndex(item);

        if(openId.Contains(index))
        {
            return;
        }

        // With no keys left, the box is remembered and the key ad is requested; OnThree reopens it
        // through ClickID once the ad grants keys.
        if (Singleton<MyGameInfo>.Instance.keys <= 0)
        {
            id = index;
            OnThree();
            return;
        }

        openId.Add(index);
        Singleton<MyGameInfo>.Instance.keys -= 1;
        openNum++;

        int factor;
        float gold = Singleton<MyGameInfo>.Instance.hongbaoInfo.GetHongbao();
        // Ordinary boxes divide the base amount by a factor whose range drops as openNum rises, so
        // later ordinary boxes pay more.
        if (openNum <= 3)
        {
            factor = Utility.Random.GetRandom(7, 11);
        }
        else if (openNum >3&&openNum <= 6)
        {
            factor = Utility.Random.GetRandom(6, 9);
        }
        else
        {
            factor = Utility.Random.GetRandom(3, 6);
        }

        if (openNum % 3 == 0)
        {
            if (openNum <= 3)
            {
                factor = Utility.Random.GetRandom(10, 14);
            }
            else if (openNum > 3 && openNum <= 6)
            {
                factor = Utility.Random.GetRandom(10, 16);
            }
            else
            {
                factor = Utility.Random.GetRandom(10, 19);
            }
            // Every third box pays base × factor / 10, floored to cents: a base of 1.0 with factor
            // 12 gives 1.20.
            gold = Mathf.Floor(gold * factor * 10f) / 100f;
        }
        else
        {
            // Other boxes pay base / factor, floored to cents: a base of 1.0 with factor 8 gives
            // floor(12.5) / 100 = 0.12.
            gold = Mathf.Floor(gold / factor * 100f) / 100f;
        }

        // Amounts at or below one cent become one cent, except at grade 11, where flooring can
        // leave zero.
        if (gold <= 0.01f && Singleton<MyGameInfo>.Instance.hongbaoInfo.grade != 11)
        {
            gold = 0.01f;
        }

        item.GetChild("imgBox").asImage.visible = false;
        item.GetChild("n16").asGroup.visible = true;
        item.GetChild("imgGold").asLoader.visible = true;    
        item.GetChild("n18").asTextField.text = "+" + gold.ToString("f2") + "元";
        // The cash is credited at once, and addD keeps the round total so OnDouble can add it a
        // second time.
        Singleton<MyGameInfo>.Instance.Golds += gold;
        addD += gold;
        Transform transform = pool.Spawn("effect_shanxx", item.position, Quaternion.identity);
        var image = item.GetChild("holder").asGraph;
        transform.localPosition = Vector3.zero;
        var go = new GoWrapper(transform.gameObject);
        image.SetNativeObject(go);

        Refresh();
        // With all nine boxes open, only the double button shows; btnNo appears only after its
        // 3-second fade tween finishes.
        if(openNum>=9)
        {
            UiObjs["btnThree"].asButton.visible = false;
            UiObjs["groupKey"].asGroup.visible = false;


            UiObjs["btnDouble"].asButton.visible = true;
            UiObjs["btnNo"].asButton.visible = false;
            UiObjs["btnNo"].asButton.TweenFade(1, 3).OnComplete(() =>
            {
                UiObjs["btnNo"].asButton.visible = true;
            });
        }
        else if (Singleton<MyGameInfo>.Instance.keys <= 0)
        {
            // When keys are gone but boxes remain, the key ad is offered, video badges are shown
            // on unopened boxes, and btnNo is delayed in the same way.
            UiObjs["btnThree"].asButton.visible = true;
            UiObjs["groupKey"].asGroup.visible = false;

            UiObjs["btnDouble"].asButton.visible = false;
            UiObjs["btnNo"].asButton.visible = false;
             UiObjs["btnNo"].asButton.TweenFade(1, 3).OnComplete(()=> {
                 UiObjs["btnNo"].asButton.visible = true;              
                 });

            ShowItemVideo();
        }
    }

    /// <summary>
    /// Every rendered item starts closed: the box image is on, and the reward group and video badge
    /// are off.
    /// </summary>
    private void OnItemRenderer(int index, GObject item)
    {
        item.asCom.GetChild("imgBox").asImage.visible = true;
        item.asCom.GetChild("n16").asGroup.visible = false;
        item.asCom.GetChild("imgVideo").visible = false;
    }

    private void OnDouble(EventContext context)
    {
        // The reward runs only in the ad callback: it adds addD again, closes through OnNo, and
        // sends box_double only when IsClick(24) returns false.
        Singleton<AdControl>.Instance.ShowRwAd("box_double_video",delegate
        {
             Singleton<MyGameInfo>.Instance.Golds += addD;

            OnNo();
            if (!Singleton<MyGameInfo>.Instance.IsClick(24))
            {
                Singleton<AdControl>.Instance.SendEvent("box_double", Singleton<MyGameInfo>.Instance.currLevel.ToString());
            }
        });
      
    }
    /// <summary>
    /// Index of a box tapped with no keys, or -1 when none is waiting.
    /// </summary>
    int id = -1;
    private void ClickID(int id)
    {
        EventContext eventContext = new EventContext();
        eventContext.data = list.GetChildAt(id);
        OnClickBox(eventContext);
    }

    private void OnThree()
    {
        Singleton<AdControl>.Instance.ShowRwAd("key_video", delegate

        {
            Singleton<MyGameInfo>.Instance.keys = 3;
            UiObjs["btnThree"].asButton.visible = false;
            UiObjs["btnDouble"].asButton.visible = false;


            UiObjs["groupKey"].asGroup.visible = true;
            UiObjs["btnNo"].asButton.visible = false;

            HideItemVideo();
            Refresh();

            // Replaying the remembered tap after the keys and key icons are restored lets it spend
            // one of the new keys; id is cleared afterwards.
            if (id!=-1)
            {
                ClickID(id);
                id = -1;
            }

            Singleton<MyGameInfo>.Instance.luckyN = 1;

            if (!Singleton<MyGameInfo>.Instance.IsClick(22))
            {
                Singleton<AdControl>.Instance.SendEvent("box_three", Singleton<MyGameInfo>.Instance.currLevel.ToString());
            }
            // box_six is also reported when the refill comes after six or more boxes, provided
            // IsClick(23) returns false.
            if (openNum >= 6)
            {
                if (!Singleton<MyGameInfo>.Instance.IsClick(23))
                {
                    Singleton<AdControl>.Instance.SendEvent("box_six", Singleton<MyGameInfo>.Instance.currLevel.ToString());
                }
            }
        });

    }

    private void OnNo()
    {
        // A pending win is consumed here, so NextLevel runs once before the window hides.
        if (Singleton<MyGameInfo>.Instance.isWining)
        {
            Singleton<MyGameInfo>.Instance.isWining = false;
            Singleton<MyGameManager>.Instance.NextLevel();
        }
        DoHideAnimation();
         ShowAD();
    }

    /// <summary>
    /// Both loops assume the list holds the nine items set in OnShown.
    /// </summary>
    private void HideItemVideo()
    {
        for (int i = 0; i < 9; i++)
        {
            list.GetChildAt(i).asCom.GetChild("imgVideo").asImage.visible = false;
        }
    }

    private void ShowItemVideo()
    {
        for (int i = 0; i < 9; i++)
        {
            if(!openId.Contains(i))
            list.GetChildAt(i).asCom.GetChild("imgVideo").asImage.visible = true;
        }
    }

    private void Refresh()
    {
        // Icons key1 to key3 show one per remaining key: with keys at 2, only key1 and key2 are
        // visible.
        for (int i = 1; i < 4; i++)
        {
            if(Singleton<MyGameInfo>.Instance.keys>=i)
            {
                UiObjs["key"+i].asImage.visible = true;
            }
            else
            {
                 UiObjs["key" + i].asImage.visible = false;
            }
        }
    }

    private void ShowAD()
    {
    }

    private void HideAD()
    {
        Singleton<AdControl>.Instance.HideMessageAd();
    }

    protected override void OnHide()
    {
        base.OnHide();
    }
}
