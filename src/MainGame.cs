/*
 * Bootstraps the game scene. Awake fits the camera, the UI root and the plan transform to the
 * screen and initialises game info. Start sets up the UI sound and font and initialises
 * MyGameManager. It then either loads the current level straight away (isEditor) or opens the main
 * panel, and runs the first-login or splash ad path. The static m_this lets other classes call
 * LoadFile, which fetches the current level's hint bytes into MyGameManager.
 */
using BayatGames.SaveGamePro;
using DG.Tweening;
using ETModel;
using FairyGUI;
using FUIFramework;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Util;

public class MainGame : MonoBehaviour {
    public static MainGame m_this;
    public AudioClip click;
    public Transform plan;
    public bool isEditor;

    void Awake()
    {
        m_this = this;
        Application.targetFrameRate = 60;//设定帧率每秒60帧
        // Size grows with the height-to-width ratio: a 1080×2340 screen gives 5 × 0.5622189 ×
        // 2.1667 ≈ 6.09.
        Camera.main.orthographicSize = 5 * (0.5622189f * Screen.height / Screen.width);
        GRoot.inst.height = Screen.height;
        GRoot.inst.width = Screen.width;

        Singleton<MyGameInfo>.Instance.OnInit();

        //禁止多点同时操作
        Input.multiTouchEnabled = false;
        // The *= multiplies the scene's existing scale by the same factor used for the camera
        // size.
        plan.localScale *= (0.5622189f * Screen.height / Screen.width);
    }

    void Start()
    {
        UIConfig.buttonSound = new NAudioClip(click);
        FontManager.RegisterFont(FontManager.GetFont("FZY4"), "FZY4");
        UIConfig.defaultFont = "FZY4";

        
        Singleton<MyGameManager>.Instance.OnInit();
        if (isEditor)
        {
            Singleton<MyGameManager>.Instance.LoadLevel(Singleton<MyGameInfo>.Instance.currLevel);
        }
        else
        {
            //进入主面板
            Singleton<PanelManager>.Instance.GoToPanel("MainPanel");
        }
       
        //播放背景音乐
        AudioController.Play("bgm");
        ShowSplash();
        
    }
    void ShowSplash()
    {
        if (Singleton<MyGameInfo>.Instance.IsFristLogin == 0)
        { 
            //第一次进行广告发送统计             
            Singleton<AdControl>.Instance.SendEvent("FristEnterGameLoading");
            // IsFristLogin 0 marks the first run; it is set to 1 so later launches take the splash
            // branch.
            Singleton<MyGameInfo>.Instance.IsFristLogin = 1; 
            WeChatContral.Instance.Init(); 
        }
        else
        {

            Singleton<AdControl>.Instance.ShowSplash();            
            WeChatContral.Instance.mInit();
        }
        Singleton<AdControl>.Instance.MyOnLogin();
        MyGameInfo.isVedioing = false;
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape, which Unity also reports for the Android back key, requests the exit_game
            // interstitial with an empty callback and opens ExitView.
            Singleton<AdControl>.Instance.ShowIntAd("exit_game",
                () =>
                {

                }
                );
            //显示操作界面
            Singleton<UiManager>.Instance.ShowWind("ExitView");
        }
    }
    bool isSp = true; 
    /// <summary>
    /// The parameter is true when the app pauses. isSp starts true, so the first false call only
    /// clears it; later resumes show the game_awaken interstitial unless a video is playing.
    /// </summary>
    void OnApplicationPause(bool focus)
    {
        if (focus)
        {

            Debug.Log("进入后台");
        }
        else
        { 
            if (!MyGameInfo.isVedioing&&!isSp)
            {  
                Singleton<AdControl>.Instance.ShowIntAd("game_awaken");
            }
            else
            {
                isSp = false;
            }
        }
    }

    public void LoadFile()
    {
        StartCoroutine("LoadHintF");
    }

    IEnumerator LoadHintF()
    {
        WWW www = new WWW(Application.streamingAssetsPath + "/HintConfig/hint" 
            + Singleton<MyGameInfo>.Instance.currLevel+".txt");
        yield return www;
        // E.g. level 3 reads StreamingAssets/HintConfig/hint3.txt; the bytes are only stored here
        // and parsed later by MyGameManager.Hint.
        if (www.isDone)
        {
            Singleton<MyGameManager>.Instance.bytes = www.bytes;
        
        }
    }

}
