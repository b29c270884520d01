/*
 * Builds the skin shop screen: an eight-entry list whose rows are drawn from the player's owned
 * skins, the selected skin and each skin's config. Tapping a row either selects an owned skin, or
 * unlocks it by its config type: gold, a rewarded ad, or a level requirement followed by an ad.
 * Every change re-runs the row renderer over all eight rows through Refresh. The skin-update event
 * is subscribed in OnShown and removed in OnHide, so the window redraws when skins change while it
 * is open.
 */
using DG.Tweening;
using EasyExcelGenerated;
using FUIFramework;
using FairyGUI;
using UnityEngine;
using UnityEngine.UI;

public class SkinView : UiBase
{
    /// <summary>
    /// The shop's row list; rows are created through numItems and then redrawn in place by Refresh.
    /// </summary>
    private GList list;
    public override string WinName
    {
        get
        {
            return "SkinView";
        }
    }

    public override string PanelName
    {
        get
        {
            return "MainPanel";
        }
    }
    protected override void OnInit()
    {
        base.OnInit();
       
        // The element keys used with UiObjs here must match the element names in the panel.
        UiObjs["btnBack"].asButton.onClick.Add(OnBack);
        list = UiObjs["list"].asList;
        list.itemRenderer = OnItemRenderer;
        list.onClickItem.Add(OnClickItem);
    }

    protected override void OnShown()
    {
        base.OnShown();
        UiObjs["groupHint"].asGroup.visible = false;
        // Setting the item count makes the list call OnItemRenderer once for each of the eight
        // rows.
        list.numItems = 8;
        // This handler is paired with the removal in OnHide, so each show adds exactly one
        // subscription.
        Util.Singleton<MyGameInfo>.Instance.UpdataSkin += Instance_UpdataSkin;
        // The "p" event is sent only when IsClick(25) returns false; the "u" event is sent on
        // every show.
        if (!Util.Singleton<MyGameInfo>.Instance.IsClick(25))
        {
            Util.Singleton<AdControl>.Instance.SendEvent("shop_iconp");
        }
        Util.Singleton<AdControl>.Instance.SendEvent("shop_iconu");
    }

    private void Instance_UpdataSkin()
    {
        Refresh();
    }

    private void Refresh()
    {
        // Calls the renderer directly for each existing child, so rows redraw without the list
        // being rebuilt; the count of eight must match numItems in OnShown.
        for (int i = 0; i < 8; i++)
        {
            OnItemRenderer(i, list.GetChildAt(i));
        }
    }

    private void OnClickItem(EventContext context)
    {
        GComponent button = (GComponent)context.data;
        // Adds one to the child index, like the renderer does, so row 0 maps to skin id 1 and both
        // methods agree on the id.
        int index = list.GetChildIndex(button) + 1;
        if (Util.Singleton<MyGameInfo>.Instance.HaveSkin(index.ToString())) //如果有该皮肤
        {
            Util.Singleton<MyGameInfo>.Instance.currSkin = index;
            Refresh();
        }
        else//如果没有该皮肤
        {
            // Types 2 and 3 have no branch here, so tapping those rows does nothing; they are only
            // labelled by the renderer.
            SkinConfig conf = Util.Singleton<MyGameInfo>.Instance.GetSkinConfig(index);
            if (conf.getType == 0)
            {
                // Example: with 120 gold and a cost of 100, the player pays and keeps 20; with 80
                // gold, the hint group is shown instead.
                if (Util.Singleton<MyGameInfo>.Instance.Golds >= conf.pay)
                {
                    Util.Singleton<MyGameInfo>.Instance.Golds -= conf.pay;
                    Util.Singleton<MyGameInfo>.Instance.UnlockSkin(index.ToString());
                    // The unlocked id is stored before NewSkinView is opened.
                    Util.Singleton<MyGameInfo>.Instance.currLockSkin = index;
                    Util.Singleton<UiManager>.Instance.ShowWind("NewSkinView");
                    Refresh();
                }
                else
                {
                    UiObjs["groupHint"].asGroup.visible = true;
                    // The hint fades to full opacity over one second and is then hidden, so it
                    // stays on screen for about one second per failed purchase.
                    UiObjs["groupHint"].asGroup.TweenFade(1, 1).OnComplete(() =>
                    {
                        UiObjs["groupHint"].asGroup.visible = false;
                    });
                }
            }
            if (conf.getType == 1)//观看广告解锁
            {
                // Unlocking runs only inside the ad callback, so the skin is granted only when the
                // ad reports completion.
                Util.Singleton<AdControl>.Instance.ShowRwAd("shop_skin_video", () =>
                {
                    Util.Singleton<MyGameInfo>.Instance.UnlockSkin(index.ToString());
                    Util.Singleton<MyGameInfo>.Instance.currLockSkin = index;
                    Util.Singleton<UiManager>.Instance.ShowWind("NewSkinView");
                    Refresh();
                    if (!Util.Singleton<MyGameInfo>.Instance.IsClick(26))
                    {
                        Util.Singleton<AdControl>.Instance.SendEvent("shop_skinp");
                    }
                    Util.Singleton<AdControl>.Instance.SendEvent("shop_skinu");
                });
            }
            if (conf.getType == 4)//等级解锁
            {
                // The level must be strictly greater than pay; a level equal to pay is not enough.
                // Even after the level is reached, an ad still gates the unlock.
                if (Util.Singleton<MyGameInfo>.Instance.newLevel > conf.pay)
                {
                    Util.Singleton<AdControl>.Instance.ShowRwAd("skip_video", () =>
                    {
                        Util.Singleton<MyGameInfo>.Instance.UnlockSkin(index.ToString());
                        Util.Singleton<MyGameInfo>.Instance.currLockSkin = index;
                        Util.Singleton<UiManager>.Instance.ShowWind("NewSkinView");
                        Refresh();
                    });
                }
            }
        }
    }

    private void OnItemRenderer(int index, GObject item)
    {
        // Converts the 0-based row index into the 1-based skin id used for HaveSkin, the config
        // lookup and the image name in MainPanel.
        index++;
        // Every state widget is hidden first, so nothing drawn for a row's earlier state stays
        // visible after a redraw.
        item.asCom.GetChild("txtState").asTextField.visible = false;
        item.asCom.GetChild("groupGold").asGroup.visible = false;
        item.asCom.GetChild("groupVideo").asGroup.visible = false;
        item.asCom.GetChild("groupLevelVideo").asGroup.visible = false;
        item.asCom.GetChild("imgCheck").asImage.visible = false;
        item.asCom.GetChild("loderSkin").asLoader.url = UIPackage.GetItemURL("MainPanel", index.ToString());
        if (Util.Singleton<MyGameInfo>.Instance.HaveSkin(index.ToString()))
        {
            item.asCom.GetChild("txtState").asTextField.visible = true;
            if (Util.Singleton<MyGameInfo>.Instance.currSkin == index)
            {
                item.asCom.GetChild("loderBG").asLoader.url = UIPackage.GetItemURL("MainPanel", "Useing");
                // Text reads "in use"; the check mark is shown only on the current skin.
                item.asCom.GetChild("txtState").asTextField.text = "使用中";
                item.asCom.GetChild("txtState").asTextField.color = Color.white;
                item.asCom.GetChild("imgCheck").asImage.visible = true;
            }
            else
            {
                item.asCom.GetChild("loderBG").asLoader.url = UIPackage.GetItemURL("MainPanel", "Unlock");
                item.asCom.GetChild("txtState").asTextField.text = "已解锁";
                item.asCom.GetChild("txtState").asTextField.color = new Color(0.3176470f, 0.7529412f, 0.1450980f);
            }
        }
        else
        {
            SkinConfig conf = Util.Singleton<MyGameInfo>.Instance.GetSkinConfig(index);
            // With no config the row keeps its skin image and hidden widgets, and its background
            // is left as it was.
            if (conf == null)
            {
                Debug.LogError("无皮肤配置");
                return;
            }
            if (conf.getType == 0)
            {
                item.asCom.GetChild("loderBG").asLoader.url = UIPackage.GetItemURL("MainPanel", "Unlock");
                item.asCom.GetChild("groupGold").asGroup.visible = true;
                item.asCom.GetChild("txtCost").asTextField.text = conf.pay.ToString();
            }
            if (conf.getType == 1)
            {
                item.asCom.GetChild("loderBG").asLoader.url = UIPackage.GetItemURL("MainPanel", "Roulette");
                item.asCom.GetChild("groupVideo").asGroup.visible = true;
            }
            if (conf.getType == 2)
            {
                item.asCom.GetChild("txtState").asTextField.visible = true;
                item.asCom.GetChild("loderBG").asLoader.url = UIPackage.GetItemURL("MainPanel", "Roulette");
                item.asCom.GetChild("txtState").asTextField.text = "转盘中获得";
                item.asCom.GetChild("txtState").asTextField.color = new Color(0.8352941f, 0.2901961f, 0.4745098f);
            }
            if (conf.getType == 3)
            {
                item.asCom.GetChild("txtState").asTextField.visible = true;
                item.asCom.GetChild("loderBG").asLoader.url = UIPackage.GetItemURL("MainPanel", "Roulette");
                item.asCom.GetChild("txtState").asTextField.text = "签到中获得";
                item.asCom.GetChild("txtState").asTextField.color = new Color(0.8352941f, 0.2901961f, 0.4745098f);
            }
            if (conf.getType == 4)
            {
                item.asCom.GetChild("loderBG").asLoader.url = UIPackage.GetItemURL("MainPanel", "Roulette");
                item.asCom.GetChild("groupLevelVideo").asGroup.visible = true;
                // Example: pay 10 and currLevel 4 give a bar at 3 of 10; once newLevel exceeds 10
                // the bar is full and the text asks the player to tap to unlock.
                item.asCom.GetChild("progress2").asProgress.max = conf.pay;
                if (Util.Singleton<MyGameInfo>.Instance.newLevel > conf.pay)
                {
                    item.asCom.GetChild("progress2").asProgress.value = conf.pay;
                    item.asCom.GetChild("txtt").asTextField.text = "点击解锁";
                }
                else
                {
                    item.asCom.GetChild("progress2").asProgress.value = Util.Singleton<MyGameInfo>.Instance.currLevel - 1;
                }
            }
        }
    }

    private void Instance_UpdataGolds()
    {
        // Shows gold with two decimal places.
        UiObjs["txtGold"].asTextField.text = Util.Singleton<MyGameInfo>.Instance.Golds.ToString("f2");
    }

    private void OnBack(EventContext context)
    {
        // MainView is shown first, and then this window plays its hide animation.
        Util.Singleton<UiManager>.Instance.ShowWind("MainView");
        DoHideAnimation();
    }

    protected override void OnHide()
    {
        base.OnHide();
        // Removes the handler added in OnShown, so a hidden window does not redraw on skin
        // changes.
        Util.Singleton<MyGameInfo>.Instance.UpdataSkin -= Instance_UpdataSkin;
    }
}
