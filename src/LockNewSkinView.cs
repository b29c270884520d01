/*
 * Shows the skin stored in currLockSkin in loader n3 and offers two paths. Get plays the rewarded
 * video "level_skin_video"; the delegate given to it unlocks that skin, makes it current, then
 * runs the Later path. Later opens BoxView when at least 3 keys are held, otherwise shows a
 * message ad and hides the banner, and then hides this view.
 */
using UnityEngine;
using FairyGUI;
using FUIFramework;

//新皮肤解锁界面
public class LockNewSkinView : UiBase
    {
        public override string WinName {
            get { return "LockNewSkinView"; }
        }

        public override string PanelName {
            get { return "MainPanel"; }
        }

        protected override void OnInit()
        {
            base.OnInit();

            // OnNo takes no EventContext, unlike OnGet; the listener accepts both kinds of
            // handler.
            UiObjs["btnGet"].asButton.onClick.Add(OnGet);
            UiObjs["btnLater"].asButton.onClick.Add(OnNo);
        }

        private void OnNo()
        {
            // Holding 3 or more keys sends the player to BoxView instead of the message ad.
            if (Util.Singleton<MyGameInfo>.Instance.keys >= 3)
			{
				Util.Singleton<UiManager>.Instance.ShowWind("BoxView");
			}else
			{
				ShowAD();
			}
			

            DoHideAnimation();
        }

        private void OnGet(EventContext context)
        {
        // The skin is unlocked and equipped only inside this delegate, so the view stays open
        // until ShowRwAd invokes it.
        Util.Singleton<AdControl>.Instance.ShowRwAd("level_skin_video", delegate
        {
            int id = Util.Singleton<MyGameInfo>.Instance.currLockSkin;
            Util.Singleton<MyGameInfo>.Instance.UnlockSkin(id.ToString());
            Util.Singleton<MyGameInfo>.Instance.currSkin = id;
            OnNo();

        }, null, null);
    }

        protected override void OnShown()
        {
            base.OnShown();

            UiObjs["n3"].asLoader.url = UIPackage.GetItemURL("MainPanel", Util.Singleton<MyGameInfo>.Instance.currLockSkin.ToString());
        }

        private void ShowAD()
        {
            Util.Singleton<AdControl>.Instance.ShowMessageAd("msg", 0, 0, null, null, null);
            Util.Singleton<AdControl>.Instance.HideBanner();
        }

        private void HideAD()
        {
            Util.Singleton<AdControl>.Instance.HideMessageAd();
        }

        protected override void OnHide()
        {
            base.OnHide();
        }

    }
