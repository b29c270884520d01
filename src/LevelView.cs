/*
 * Lists the levels of the current section, from startLevel to endLevel inclusive, with their stars
 * and lock state. The item renderer fills each item and updates currLockLevel and allLocks.
 * OnShown resets these, sets numItems to trigger rendering, and then reads them to scroll the list
 * and set the progress bar. Clicking an item turns its child index into a level number and enters
 * that level if IsLockLevel allows it. The back button opens SectionView.
 */
using FairyGUI;
using UnityEngine;

public class LevelView : FUIFramework.UiBase
    {
    private EasyExcelGenerated.SectionConfig config;

    private GList list;

    /// <summary>
    ///     最后渲染到的已解锁关卡
    /// </summary>
    private int currLockLevel;

    /// <summary>
    ///     已解锁关卡数
    /// </summary>
    private int allLocks;

    public override string WinName => "LevelView";

    public override string PanelName => "MainPanel";

    protected override void OnInit()
    {
        base.OnInit();

        UiObjs["btnBack"].asButton.onClick.Add(OnClick);
        list = UiObjs["list"].asList;
        list.itemRenderer = OnItemRenderer;
        list.onClickItem.Add(OnClickItem);
    }

        protected override void OnShown()
        {
            base.OnShown();

        // This must be reset before numItems is set, because the renderer increments it once for
        // each item that passes IsLockLevel.
        allLocks = 0;

        config = Util.Singleton<MyGameInfo>.Instance.GetSectionConfig(Util.Singleton<MyGameInfo>.Instance.currSection);
        currLockLevel = config.startLevel;

        UiObjs["txtAllStar"].asTextField.text = Util.Singleton<MyGameInfo>.Instance.AllGetStars+"/"+ (Util.Singleton<MyGameInfo>.Instance.maxLevel * 3);
        UiObjs["txtName"].asTextField.text = config.name;
        int s1 = 0;
        int s2 = 0;
        // The loop includes endLevel, and each level can give at most 3 stars, so levels 11 to 20
        // give s2 = 30.
        for (int i = config.startLevel; i < config.endLevel + 1; i++)
        {
            int star = Util.Singleton<MyGameInfo>.Instance.GetLevelStar(i);
            s1 += star;
            s2 += 3;
        }
        UiObjs["txtLevelsStar"].asTextField.text = s1 + "/" + s2;


        // With startLevel 11 and endLevel 20, this makes 10 items; assigning it calls
        // OnItemRenderer for them.
        list.numItems = config.endLevel - config.startLevel + 1;
            // Scrolls to the last level the renderer marked as passing IsLockLevel. If none
            // passed, it stays at startLevel, which is list index 0.
            list.ScrollToView(currLockLevel - config.startLevel);

        UiObjs["progress"].asProgress.value = allLocks;
    }

    private void OnClickItem(EventContext context)
    {
        GComponent item = (GComponent)context.data;
        // The child index plus startLevel gives the level, so child 2 with startLevel 11 is level
        // 13.
        int index = list.GetChildIndex(item) + config.startLevel;
        if (Util.Singleton<MyGameInfo>.Instance.IsLockLevel(index))
        {
            Util.Singleton<MyGameManager>.Instance.GoToLevel(index);

            DoHideAnimation();
        }
    }

    private void OnItemRenderer(int index, GObject item) {
        // The list index is shifted to the real level number used for the label, the image "gq" +
        // level and the star lookup.
        index += config.startLevel;
        item.asCom.GetChild("txtLevel").asTextField.text = "关卡" + index;
        item.asCom.GetChild("imgMask").asCom.GetChild("loder").asLoader.url = UIPackage.GetItemURL("MainPanel", "gq" + index);

        //星级
        int star = Util.Singleton<MyGameInfo>.Instance.GetLevelStar(index);

        // Stars 1 to 3 are colored up to the level's star count, so a count of 2 leaves star3
        // grayed.
        for (int i = 1; i < 4; i++)
        {
            if(i <= star)
            {
                item.asCom.GetChild("star"+i).asImage.grayed = false;
            }
            else
            {
                item.asCom.GetChild("star" + i).asImage.grayed = true;
            }            
        }

        //锁
        if (Util.Singleton<MyGameInfo>.Instance.IsLockLevel(index))
        {
            // When IsLockLevel passes, the lock icon is hidden, this level becomes the scroll
            // target and the count for the progress bar goes up.
            item.asCom.GetChild("imgMask").asCom.GetChild("imgLock").asImage.visible = false;
            currLockLevel = index;
            allLocks++;
        }
        else
        {
            item.asCom.GetChild("imgMask").asCom.GetChild("imgLock").asImage.visible = true;
        }
    }

        private void OnClick(EventContext context)
        {
        Util.Singleton<FUIFramework.UiManager>.Instance.ShowWind("SectionView");

            DoHideAnimation();
        }

        protected override void OnHide()
        {
            base.OnHide();
        }
    }
