/*
 * Shows the reward popup. MyGameInfo.propType picks the layout: 0 is a dividend part, 1 is the
 * item named by MyGameInfo.url, and 2 is three sign-in rewards from signInConfig. Types 0 and 2
 * grant their rewards while the popup opens, not when Get is pressed. OnGet advances the level
 * when the GameView win path set isWining, and opens NewSkinView when Show3 unlocked a new skin.
 * The effects are spawned once in OnInit and stay attached to their holder graphs.
 */
using DG.Tweening;
using EasyExcelGenerated;
using FairyGUI;
using FUIFramework;
using UnityEngine;
using Util;

public class GetPropView : UiBase
{
    public override string WinName { get { return "GetPropView"; } }
    public override string PanelName { get { return "MainPanel"; } }
    /// <summary>
    /// Copied from propType in OnShown. Show1 and OnGet read it later.
    /// </summary>
    private int showType;
    /// <summary>
    /// Dividend part number, from 1 to 5. It picks the fenhong image in Show1.
    /// </summary>
    private int n;
    /// <summary>
    /// Spawns the five pooled effects once and wraps each in a GoWrapper so it renders inside its
    /// graph: h1 to h4 and holder.
    /// </summary>
    protected override void OnInit()
    {
        base.OnInit();
        UiObjs["btnGet"].asButton.onClick.Add(OnGet);


        Transform tranEffectScope = Util.Singleton<MyGameManager>.Instance.pool.Spawn("effect_qiandao", Vector2.zero, Quaternion.identity);
        GGraph h1 = UiObjs["h1"].asGraph;
        tranEffectScope.localPosition =Vector3.zero;
        GoWrapper wrapper = new GoWrapper(tranEffectScope.gameObject);
        h1.SetNativeObject(wrapper);



        Transform tranEffectScope1 = Util.Singleton<MyGameManager>.Instance.pool.Spawn("effect_shanxx", Vector2.zero, Quaternion.identity);
        GGraph h2 = UiObjs["h2"].asGraph;
        tranEffectScope1.localPosition =Vector3.zero;
        GoWrapper wrapper02 = new GoWrapper(tranEffectScope1.gameObject);
        h2.SetNativeObject(wrapper02);


        Transform tranEffectScope2 = Util.Singleton<MyGameManager>.Instance.pool.Spawn("effect_shanxx", Vector2.zero, Quaternion.identity);
        GGraph h3 = UiObjs["h3"].asGraph;
        tranEffectScope2.localPosition =Vector3.zero;
        GoWrapper wrapper03 = new GoWrapper(tranEffectScope2.gameObject);
        h3.SetNativeObject(wrapper03);


        Transform tranEffectScope3 = Util.Singleton<MyGameManager>.Instance.pool.Spawn("effect_shanxx", Vector2.zero, Quaternion.identity);
        GGraph h4 = UiObjs["h4"].asGraph;
        tranEffectScope3.localPosition =Vector3.zero;
        GoWrapper wrapper04 = new GoWrapper(tranEffectScope3.gameObject);
        h4.SetNativeObject(wrapper04);

        Transform tranEffectScope4 = Util.Singleton<MyGameManager>.Instance.pool.Spawn("uieffect_caidai", Vector2.zero, Quaternion.identity);
        GGraph holder = UiObjs["holder"].asGraph;
        tranEffectScope4.localPosition =Vector3.zero;
        GoWrapper wrapper05 = new GoWrapper(tranEffectScope4.gameObject);
        holder.SetNativeObject(wrapper05);
    }

    protected override void OnShown()
    {
        base.OnShown();
        showType=Util.Singleton<MyGameInfo>.Instance.propType;
        // Every dividend showing counts toward AllAnims before a part is chosen.
        if (showType==0)//分红
        {
            Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.AllAnims+=1;
            // While ComAnimNum is 0, the first five showings hand out parts in order: AllAnims 1
            // gives part 1, up to 5. After that the part is random.
            if (Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.ComAnimNum==0&&Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.AllAnims<=5)
            {
                n = Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.AllAnims;
            }
            else{
                System.Random rm=new System.Random();
                // Next's upper bound is exclusive, so n is from 1 to 5.
                n = rm.Next(1, 6);
            }
            Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.SetAnimNum(n);
        }
        if (showType==0||showType==1)
        {
            Show1();
            UiObjs["Group3"].asGroup.visible =false;
            UiObjs["Group1"].asGroup.visible =true;
        }
        // For other propType values, neither group's visibility is changed.
        if (showType==2)
        {
            Show3();
            UiObjs["Group3"].asGroup.visible =true;
            UiObjs["Group1"].asGroup.visible =false;
        }
    }

    /// <summary>
    /// Grants and shows three rewards. Index i of signInConfig.type and num fills loader i+1 and
    /// txt i+1. An unmatched type leaves both url and text empty.
    /// </summary>
    private void Show3()
    {
        // Reset so only skins unlocked by this showing open NewSkinView.
        haveSkin = false;
        SignInConfig	 signInConfig=Util.Singleton<MyGameInfo>.Instance.signInConfig;
        for (int i = 0; i < 3; i++)
        {
            string url="";
            string num="";

            if (signInConfig.type[i]==0)
            {
                // The cash reward scales GetHongbao by the configured amount. For example, 0.5 and
                // 2 add 1.0 to Golds and show "+1.00元".
                float n=Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.GetHongbao()*signInConfig.num[i];
                url="hongbao1";
                num="+"+n.ToString("f2")+"元";
                Util.Singleton<MyGameInfo>.Instance.Golds+=n;
            }
            else if (signInConfig.type[i]==1)
            {
                url="hint";
                num=signInConfig.num[i].ToString();
                Util.Singleton<MyGameInfo>.Instance.HaveHints+=signInConfig.num[i];
            }
            else if (signInConfig.type[i]==2)
            {
                url="pan";
                num=signInConfig.num[i].ToString();
                Util.Singleton<MyGameInfo>.Instance.panNum+=signInConfig.num[i];
            }
            else if (signInConfig.type[i]==3)
            {
                // A skin the player already owns gives one hint instead. A new skin is unlocked
                // and marks haveSkin, so NewSkinView opens on Get.
                if (Util.Singleton<MyGameInfo>.Instance.HaveSkin(signInConfig.num[i].ToString()))
                {
                    url="hint";
                    Util.Singleton<MyGameInfo>.Instance.HaveHints+=1;
                }
                else{
                    url=signInConfig.num[i].ToString();
                    haveSkin= true;
                    Util.Singleton<MyGameInfo>.Instance.UnlockSkin(signInConfig.num[i].ToString());
                    Util.Singleton<MyGameInfo>.Instance.currLockSkin=signInConfig.num[i];
                }
                num="1";
                
            }
            else if (signInConfig.type[i]==4)
            {
                // The icon name is "anim" followed by the configured number.
                url="anim"+signInConfig.num[i];
                num="1";
                Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.SetAnimNum(signInConfig.num[i]);
            }
            else if (signInConfig.type[i]==5)
            {
                url="0";
                num="1";
                Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.MyPigs+=1;
            }

            UiObjs["loder"+(i+1).ToString()].asLoader.url= UIPackage.GetItemURL("MainPanel",url);
            UiObjs["txt"+(i+1).ToString()].asTextField.text=num;
        }
    }

    private void Show1()
    {
        if (showType==0)
        {
            UiObjs["loder"].asLoader.url= UIPackage.GetItemURL("MainPanel","fenhong"+n);
            UiObjs["loderToo"].asLoader.url="";
        }
        if (showType==1)
        {
            UiObjs["loder"].asLoader.url=null;
            UiObjs["loderToo"].asLoader.url= UIPackage.GetItemURL("MainPanel",Util.Singleton<MyGameInfo>.Instance.url);
        }
        UiObjs["txt"].asTextField.text="x1";
    }

    bool haveSkin;
    /// <summary>
    /// Closes the popup. The winning level is advanced first, and a new skin from Show3 is shown
    /// next.
    /// </summary>
    private void OnGet(EventContext context)
    {
        // The flag is cleared before NextLevel, so a later popup does not advance the level again.
        if (Util.Singleton<MyGameInfo>.Instance.isWining)
        {
            Util.Singleton<MyGameInfo>.Instance.isWining =false;
            Util.Singleton<MyGameManager>.Instance.NextLevel();
        }
        if (showType==2&&haveSkin)
        {
            Util.Singleton<UiManager>.Instance.ShowWind("NewSkinView");
        }
        DoHideAnimation();
    }
    protected override void OnHide()
    {
        base.OnHide();
       
    }
}
