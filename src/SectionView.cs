/*
 * Lists chapters with their star totals and a claimable red envelope for each open chapter, plus
 * one trailing item past maxSection that shows only imgNew. Rendering fills each item and also,
 * starting from the zero reset in OnShown, counts unclaimed envelopes into hongbaoNum,
 * sectionRedNum and RedSection; clicks lower these counts as envelopes are claimed. Chapters where
 * IsLockSection is true are drawn open, and clicks on them claim or enter; any other chapter shows
 * the unlock-star hint. The DoHint handler is attached on each show and detached on hide.
 */
using DG.Tweening;
using EasyExcelGenerated;
using FairyGUI;
using FUIFramework;
using UnityEngine;

public class SectionView : UiBase
{
    GList list;
    GProgressBar pro;
    /// <summary>
    /// Running count of unclaimed chapter envelopes, raised by rendering and lowered as each one is
    /// claimed.
    /// </summary>
    private int hongbaoNum;
    public override string WinName => "SectionView";

    public override string PanelName => "MainPanel";

    protected override void OnInit()
    {
        base.OnInit();
        UiObjs["btnHome"].asButton.onClick.Add(OnHome);
        UiObjs["btnSure"].asButton.onClick.Add(OnSure);
        UiObjs["btnAll"].asLoader.onClick.Add(OnAll);
        list = UiObjs["list"].asList;
        list.itemRenderer=OnItemRenderer;
        list.onClickItem.Add(OnClickItem);
        pro = UiObjs["pro"].asProgress;
        // pro.max is fixed once at init from maxSection, while pro.value is refreshed from
        // newSection on each show.
        pro.max = MyGameInfo.Instance.maxSection;
    }

    private void OnAll(EventContext context)
    {
        // The all-chapters envelope is saved under key 100 and can be claimed only once, and only
        // after newSection reaches maxSection; otherwise the click does nothing.
        if(MyGameInfo.Instance.newSection >= MyGameInfo.Instance.maxSection && !MyGameInfo.Instance.hongbaoInfo.GetSectionHongbao(100))
        {
            MyGameInfo.Instance.hongbaoInfo.SetSectionHongbao(100);
            MyGameInfo.Instance.hongbaoInfo.currHongbaoType = 3;
            MyGameInfo.Instance.hongbaoInfo.currHongbao = MyGameInfo.Instance.hongbaoInfo.GetHongbao();
            UiManager.Instance.ShowWind("ObtainView");
        }
    }

    private void OnSure(EventContext context)
    {
        UiObjs["groudHint"].asGroup.visible = false;
    }

    protected override void OnShown()
    {
        base.OnShown();
        UiObjs["groudHint"].asGroup.visible = false;
        // The render counts the unclaimed envelopes again.
        hongbaoNum = 0;
        // One more item than maxSection: the last one renders as the imgNew placeholder and clicks
        // on it are ignored.
        list.numItems = MyGameInfo.Instance.maxSection + 1;
        // Example: with maxLevel 60 the total reads as earned stars over 180.
        UiObjs["txtAllStar"].asTextField.text = $"{MyGameInfo.Instance.AllGetStars}/{MyGameInfo.Instance.maxLevel* 3}";
        MyGameManager.Instance.DoHint += Instance_DoHint;
        // List indices are zero-based, so newSection-1 scrolls to that chapter's item.
        list.ScrollToView(MyGameInfo.Instance.newSection-1);
        pro.value = MyGameInfo.Instance.newSection;
    }

    private void Instance_DoHint()
    {
        // This hint, raised from elsewhere, uses the chapter after currSection, which is the next
        // one to unlock.
        SectionConfig sc = MyGameInfo.Instance.GetSectionConfig(MyGameInfo.Instance.currSection + 1);
        UiObjs["txtStar"].asTextField.text = sc.unlockStars.ToString();
        UiObjs["groudHint"].asGroup.visible = true;
    }

    private void OnClickItem(EventContext context)
    {
       
        GComponent item = (GComponent)context.data;
        // Child index plus one gives the chapter number, matching the renderer's index++.
        int index = list.GetChildIndex(item) + 1;
        if (index > MyGameInfo.Instance.maxSection)
        {
            return;
        }
        if (MyGameInfo.Instance.IsLockSection(index))
        {
            // A first click on an open chapter only claims its envelope as type 3; entering the
            // chapter takes another click.
            if (!MyGameInfo.Instance.hongbaoInfo.GetSectionHongbao(index))
            {
                MyGameInfo.Instance.hongbaoInfo.SetSectionHongbao(index);
                MyGameInfo.Instance.hongbaoInfo.currHongbaoType = 3;
                MyGameInfo.Instance.hongbaoInfo.currHongbao = MyGameInfo.Instance.hongbaoInfo.GetHongbao();
                UiManager.Instance.ShowWind("ObtainView");
                item.GetChild("hongbao").asGroup.visible = false;

                // Both counters drop together; sectionRedNum mirrors the hongbaoNum that rendering
                // set.
                hongbaoNum -= 1;
                MyGameInfo.Instance.sectionRedNum -= 1;
                // The red dot goes once no unclaimed envelope is left.
                if (hongbaoNum < 1)
                {
                    MyGameInfo.Instance.RedSection.Value = false;
                }
                Debug.Log("hongbaoNum:" + hongbaoNum);
            }
            else
            {
                MyGameInfo.Instance.currSection = index;
                UiManager.Instance.ShowWind("LevelView");
                DoHideAnimation();
            }
        }
        else
        {
            SectionConfig sc = MyGameInfo.Instance.GetSectionConfig(index);
            UiObjs["txtStar"].asTextField.text = sc.unlockStars.ToString();
            UiObjs["groudHint"].asGroup.visible = true;
        }
    }

    private void OnItemRenderer(int index, GObject item)
    {
        // Shifts the zero-based list index to the one-based chapter number used by configs and
        // saved envelope keys.
        index++;
        if (index > MyGameInfo.Instance.maxSection)
        {
            item.asCom.GetChild("imgNew").asImage.visible = true;
            item.asCom.GetChild("Section").asGroup.visible= false;
            item.asCom.GetChild("hongbao").asGroup.visible = false;
        }
        else
        {
            SectionConfig sc = MyGameInfo.Instance.GetSectionConfig(index);
            item.asCom.GetChild("txtName").asTextField.text = sc.name;
            item.asCom.GetChild("txtLevel").asTextField.text = sc.startLevel + "-" + sc.endLevel;
            // The cover image is looked up by the name fm0 plus the chapter number, so chapter 3
            // uses fm03.
            item.asCom.GetChild("imgMask").asCom.GetChild("loder").asLoader.url= UIPackage.GetItemURL("MainPanel", $"fm0{index}");
            int star = 0;
            int allStar = 0;
            if (MyGameInfo.Instance.IsLockSection(index))
            {
                
                // Sums stars over the chapter's inclusive level range at three possible per level;
                // levels 1-10 give allStar 30, and imgWin shows only when all 30 are earned.
                for (int i = sc.startLevel; i < sc.endLevel + 1; i++)
                {
                    star += MyGameInfo.Instance.GetLevelStar(i);
                    allStar += 3;
                }
                if (allStar== star)
                {
                    item.asCom.GetChild("imgWin").asImage.visible = true;
                }
                item.asCom.GetChild("imgMask").asCom.GetChild("imgLock").asImage.visible= false;
                

                if (!MyGameInfo.Instance.hongbaoInfo.GetSectionHongbao(index))
                {
                    item.asCom.GetChild("hongbao").asGroup.visible = true;
                    // Counts this render's unclaimed envelopes, once per chapter.
                    hongbaoNum += 1;
                    // sectionRedNum takes the running count, so it ends at the value reached by
                    // the last render.
                    MyGameInfo.Instance.sectionRedNum = hongbaoNum;
                    MyGameInfo.Instance.RedSection.Value = true;
                    Debug.Log("hongbaoNum:" + hongbaoNum);
                }
                else
                {
                    item.asCom.GetChild("hongbao").asGroup.visible = false;
                }
            }
            else
            {
                item.asCom.GetChild("hongbao").asGroup.visible = false;
            }
            // Chapters drawn locked show 0/0, because the sums are only taken for open ones.
            item.asCom.GetChild("txtStar").asTextField.text = star + "/" + allStar;
        }
    }

    private void OnHome()
    {
        UiManager.Instance.ShowWind("MainView");
        DoHideAnimation();
    }
    

    protected override void OnHide()
    {
        base.OnHide();
        // Detaching here pairs with the += in OnShown, so repeated shows do not stack handlers.
        MyGameManager.Instance.DoHint -= Instance_DoHint;
    }
    
}
