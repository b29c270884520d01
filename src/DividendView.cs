/*
 * Runs a dividend screen. OnShown copies earnings and pig totals from hongbaoInfo into text
 * fields, loads three saved integer lists and sets the list's item count, which leads GList to
 * call OnItemRender for each row. Each row reads the three lists at the same index. The haveP flag
 * lets exactly one row whose number equals MyPigs show the player's own ID and head "0" instead of
 * the saved entry. The back button hides the window and advances the level when no window remains
 * open.
 */
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;
using Random = System.Random;
using FUIFramework;
using Util;

public class DividendView : UiBase
{
    private GList list;
    /// <summary>
    /// Set in OnShown when MyPigs is above zero and cleared by the first rendered row matching
    /// MyPigs, so at most one row gets the player's details.
    /// </summary>
    private bool haveP;
    public override string WinName
    {
        get { return "DividendView"; }
    }
    public override string PanelName
    {
        get { return "MainPanel"; }
    }
 
    /// <summary>
    /// These lists run in parallel by row index and are loaded in OnShown before numItems is set,
    /// since the renderer reads them.
    /// </summary>
    private List<int> dividendlist;
    private List<int> idlist;
    private List<int> headlist;
    private Random random = new Random();
    protected override void OnInit()
    {
        base.OnInit();
        UiObjs["btnBack"].asButton.onClick.Add(OnBack);

        UiObjs["btnHint2"].asButton.onClick.Add(OnHint);
        UiObjs["btnHint"].asButton.onClick.Add(OnHint);

        list = UiObjs["list"].asList;
        list.itemRenderer = OnItemRender;
    }

    private void OnHint(EventContext context)
    {
        Singleton<UiManager>.Instance.ShowWind("StrategyView");
    }

    private void OnItemRender(int index, GObject item)
    {
        int num = dividendlist[index];
        // Example: with MyPigs 5 and two rows holding 5, the first to render shows the player's ID
        // and head "0". The other falls to the else branch.
        if (haveP && num == Singleton<MyGameInfo>.Instance.hongbaoInfo.MyPigs)
        {
            item.asCom.GetChild("txtPigNum").asTextField.text = num.ToString();
            item.asCom.GetChild("txtID").asTextField.text = Singleton<MyGameInfo>.Instance.hongbaoInfo.PlayerID.ToString();
            item.asCom.GetChild("mask").asCom.GetChild("loder").asLoader.url = UIPackage.GetItemURL("MainPanel", "0");
            haveP = false;
        }
        else
        {
            item.asCom.GetChild("txtPigNum").asTextField.text = num.ToString();
            item.asCom.GetChild("txtID").asTextField.text = idlist[index].ToString();
            item.asCom.GetChild("mask").asCom.GetChild("loder").asLoader.url = UIPackage.GetItemURL("MainPanel", "head" + headlist[index].ToString());
        }
    }

    private void OnBack(EventContext context)
    {
        DoHideAnimation();
        // The count is read after the hide call, so NextLevel runs only if no window is reported
        // open at that point.
        if (Singleton<UiManager>.Instance.GetAllOpenWindows().Count == 0)
        {
            Singleton<MyGameManager>.Instance.NextLevel();
        }
    }

    protected override void OnShown()
    {
        base.OnShown();

        Singleton<AdControl>.Instance.SendEvent("dividentu");
        // "dividentu" is sent on every showing, "dividentp" only while IsClick(18) is false.
        if (!Singleton<MyGameInfo>.Instance.IsClick(18))
        {
            Singleton<AdControl>.Instance.SendEvent("dividentp");
        }
         
        // Reset before the MyPigs check so a flag left from an earlier showing cannot carry over.
        haveP = false;

        UiObjs["txtYesterday"].asTextField.text = Singleton<MyGameInfo>.Instance.hongbaoInfo.lastEarnings.ToString();
        UiObjs["txtHistory"].asTextField.text = Singleton<MyGameInfo>.Instance.hongbaoInfo.HistoryEarnings.ToString();
        UiObjs["txtDividend"].asTextField.text = Singleton<MyGameInfo>.Instance.hongbaoInfo.dayEarnings.ToString();
        UiObjs["txtAllPig"].asTextField.text = Singleton<MyGameInfo>.Instance.hongbaoInfo.AllPigs.ToString();
 
        UiObjs["txtTodayPig"].asTextField.text = Singleton<MyGameInfo>.Instance.hongbaoInfo.DayPigs.ToString();
        UiObjs["txtMyPig"].asTextField.text = Singleton<MyGameInfo>.Instance.hongbaoInfo.MyPigs.ToString();
        if (Singleton<MyGameInfo>.Instance.hongbaoInfo.MyPigs > 0)
        {
            haveP = true;
        }
        dividendlist = BayatGames.SaveGamePro.SaveGame.Load<List<int>>("fengHongNum");
        idlist = BayatGames.SaveGamePro.SaveGame.Load<List<int>>("fengHongId");
        headlist = BayatGames.SaveGamePro.SaveGame.Load<List<int>>("fengHongHead");
        // Caps the list at 20 rows: 35 saved entries show 20, 12 show 12. idlist and headlist need
        // at least as many entries as the rows shown.
        if (dividendlist.Count > 20)
        {
            list.numItems = 20;
        }
        else
        {
            list.numItems = dividendlist.Count;
        }
        
    }

    protected override void OnHide()
    {
        base.OnHide();
    }
}
