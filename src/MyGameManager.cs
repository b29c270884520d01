/*
 * Runs a level's life cycle. OnInit finds scene objects, spawns the hidden hint finger and fetches
 * interstitial settings. LoadLevel swaps in a level prefab, resets stars and the water flag, and
 * reports analytics, while the water, fail and next-level paths raise events and open windows.
 * Hints replay a recorded timeline: bytes loaded by MainGame.LoadFile become a time-to-position
 * map, SetSequence turns it into chained tweens, and each step freezes time and shows the finger
 * until ClickDestory resumes. The Have*IntAd methods decide from fetched "start,interval" strings
 * whether an interstitial shows for a level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Util;
using FairyGUI;
using DG.Tweening;
using PathologicalGames;
using EasyExcelGenerated;
using BayatGames.SaveGamePro;
using FUIFramework;
using UniRx;

/// <summary>
/// 主要游戏管理类
/// </summary>
public class MyGameManager : Singleton<MyGameManager>
{ 


    //提示的手指
    Finger fingerHint;

    //已读取提示数据
    Dictionary<float, Vector2> loadHintData;

    //当前关卡物体
    Transform currLevelObj;

    //关卡的父节点
    Transform levelParent;

    //火柴人管理类
    SparkMen men;

    //检测星星数量
    public LevelsConfig levelsConfig;

    #region 插屏参数
    /// <summary>
    /// Raw "start,interval" settings per interstitial placement, filled by GetAdIntExtraParams;
    /// while one is null or empty, the matching Have*IntAd method returns true.
    /// </summary>
    string winExtraParams;

    string failExtraParams;

    string refreshExtraParams;

    string awakenExtraParams;

    #endregion

    #region 插屏参数

    /// <summary>
    /// Parsed from those strings; they stay 0 when a string is empty.
    /// </summary>
    int winStart;
    int failStart;
    int winInterval;
    int failInterval;
    int refreshStart;
    int refreshInterval;
    int awakenStart;
    int awakenInterval;
    #endregion

    //游戏成功失败
    public delegate void Wining();  

    //胜利
    public event Wining OnWin;
    //失败
    public event Wining OnFail; 

    //结束提示
    public event Wining EndHint;

    //点击播放
    public event Wining ClickStart;

    //提示
    public event Wining DoHint;
    /// <summary>
    /// Raised only through OnClickHint, which checks for subscribers first.
    /// </summary>
    public event Wining ClickHint;



    //提示
    public void OnClickHint()
    {
        if (ClickHint != null)
        {
            ClickHint();
        }
    }

    //节奏动画
    Tween tween;

    //对象池
    public SpawnPool pool;


    // 当前星星
    public int currStars=3;

    //点击管理类
    ClickInput input;

    //提示动画
    Sequence sequence;

    public Transform cuiz;

    public Transform zhen;

    //关卡开始时间
    int levelTimes;

    /// <summary>
    /// 设置火柴人对象
    /// </summary> 
    public void SetMen(SparkMen m)
    {
        men = m;
    }

    /// <summary>
    /// 开始管理器
    /// </summary>
    public void OnInit()
    {  
        // Hint replaces this map wholesale before building a sequence, so this entry only matters
        // until a hint has played.
        loadHintData = new Dictionary<float, Vector2>();

        //占位对象防止卡顿
        loadHintData.Add(1, new Vector2(1, 1));

        //初始化对象池
        pool = PoolManager.Pools["pool"];

        //关卡父节点
        levelParent = GameObject.Find("Level").transform;
        //输入
        input = GameObject.Find("MainGame").GetComponent<ClickInput>(); 

        //创建提示手指
        fingerHint = GameObject.Instantiate<Finger>(Resources.Load<Finger>("Prefabs/HintFinger"), levelParent);
        // Hidden until a hint, ShowFinger or ShowFingerOnClick reveals it; ClickDestory reads its
        // active state to tell a hint pause from a normal start.
        fingerHint.gameObject.SetActive(false);

        //把相机大小调成和unity一样
        GameObject.Find("HintCamera").GetComponent<Camera>().orthographicSize = Camera.main.orthographicSize;// 把相机大小调成和unity一样
        GetAdIntExtraParams();
    }
    void GetAdIntExtraParams()
    { 
        // The four placements are fetched one inside another's callback, in the order level_win,
        // level_fail, restart_game, game_awaken. Each request is sent only after the previous
        // answer is handled, so an exception while parsing one stops the later ones.
        Singleton<AdControl>.Instance.GetAdIntExtraParams("level_win", (info) =>
        {
            Debug.Log("胜利插屏信息：" + info);
            winExtraParams = info;
            //胜利插屏 
            if (winExtraParams.Length > 0)
            {
                // "start,interval": "2,3" gives start 2 and interval 3, "10,3" start 10.
                winStart = int.Parse(winExtraParams.Split(',')[0]);
                // Each string needs a comma: "5" alone has one part, and indexing [1] throws.
                winInterval = int.Parse(winExtraParams.Split(',')[1]);
            }
            Singleton<AdControl>.Instance.GetAdIntExtraParams("level_fail", (failInfo) =>
            {
                Debug.Log("失败插屏信息：" + failInfo);
                failExtraParams = failInfo;

                //失败插屏 
                if (failExtraParams.Length > 0)
                {
                    failStart = int.Parse(failExtraParams.Split(',')[0]);
                    failInterval = int.Parse(failExtraParams.Split(',')[1]);
                }

                Singleton<AdControl>.Instance.GetAdIntExtraParams("restart_game", (refreshInfo) =>
                {
                    Debug.Log("刷新插屏信息：" + refreshInfo);
                    refreshExtraParams = refreshInfo;

                    //刷新插屏 
                    if (refreshExtraParams.Length > 0)
                    {
                        refreshStart = int.Parse(refreshExtraParams.Split(',')[0]);
                        refreshInterval = int.Parse(refreshExtraParams.Split(',')[1]);
                    }

                    Singleton<AdControl>.Instance.GetAdIntExtraParams("game_awaken", (awakenInfo) =>
                    {
                        Debug.Log("唤醒插屏信息：" + awakenInfo);
                        awakenExtraParams = awakenInfo;

                        //唤醒插屏 
                        if (awakenExtraParams.Length > 0)
                        {
                            awakenStart = int.Parse(awakenExtraParams.Split(',')[0]);
                            awakenInterval = int.Parse(awakenExtraParams.Split(',')[1]);
                        }
                    });
                });
            });
        });
    } 
    /// <summary>
    /// 火柴人进入水中
    /// </summary>
    bool isWater;
    //在水中失败
    public void FallInWater()
    {
        // Makes the water outcome run once per level: ResetLevelData clears the flag, and
        // OnFailing sets it so a failed run cannot later reach this.
        if (isWater)
        {
            return;
        }
        isWater = true;
        //播放胜利动画
        if (OnWin != null)
        {
            // Falling into water raises OnWin, so win listeners run before the effects and sound
            // below.
            OnWin();
        }
        AudioController.Play("inWater");
        // Effects spawn at men.limbs[0] and, half a unit lower, at men.limbs[1], so limbs must
        // hold at least two entries.
        Transform tran = pool.Spawn("effect_2", men.limbs[0].transform.position, Quaternion.Euler(-90, 0, 0));
        Transform trans =  pool.Spawn("effect_shuis", men.limbs[1].transform.position + new Vector3(0, -0.5f, 0), Quaternion.Euler(-90, 0, 0));

        // Both effects go back to the pool after one second.
        pool.Despawn(tran,1);
        pool.Despawn(trans,1);

        men.OnHindFire();

        //设置红包
        Singleton<MyGameInfo>.Instance.hongbaoInfo.currHongbaoType = (int)MyGameInfo.HongbaoType.Circle;
        // Analytics call with the level, status 2 here (1 in LoadLevel, 3 in OnFailing) and the
        // run time elapsed since LoadLevel stored levelTimes.
        Singleton<AdControl>.Instance.MySendEvent(Singleton<MyGameInfo>.Instance.currLevel.ToString(), 2, ReckonTime.GetRunTime - levelTimes); 
    }

    /// <summary>
    /// 失败
    /// </summary>
    public void OnFailing()
    {
        men.Explosion();
        AudioController.Play("boon");
        isWater = true;
        // Hides any hint finger left on screen.
        HideFinger();
        Singleton<AdControl>.Instance.MySendEvent(Singleton<MyGameInfo>.Instance.currLevel.ToString(), 3, ReckonTime.GetRunTime - levelTimes); 
    }

    /// <summary>
    /// 销毁当前关卡预制体
    /// </summary>
    public void DestoryLevel()
    { 
        if (currLevelObj != null)
        {
            GameObject.Destroy(currLevelObj.gameObject);
        }
    }


    /// <summary>
    /// 加载关卡
    /// </summary>
    public void LoadLevel(int level)
    {

        // Destroy takes effect at the end of the frame, so the old and new level objects exist
        // together until then.
        if (currLevelObj != null)
        {
            GameObject.Destroy(currLevelObj.gameObject);
        }
        //获取关卡星星数量
        levelsConfig = Singleton<MyGameInfo>.Instance.GetLevelConfig(level);
        Singleton<MyGameInfo>.Instance.currLevel = level;

        // The prefab comes from Resources at Prefabs/Level/level plus the number, e.g. level 12
        // loads Prefabs/Level/level12; if none exists, Resources.Load returns null and Instantiate
        // throws.
        currLevelObj = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/Level/level" + level), levelParent).transform;

        //重置数据
        ResetLevelData();

        //显示banner
        Singleton<AdControl>.Instance.ShowBanner();

        //播放进入视频广告
        Singleton<AdControl>.Instance.SendEvent("level_startu",level.ToString());
        // level_startu is sent on every load, level_startp only while IsClick(0) is false.
        if (!Singleton<MyGameInfo>.Instance.IsClick(0))
        {
            Singleton<AdControl>.Instance.SendEvent("level_startp", level.ToString());
        }
        levelTimes = ReckonTime.GetRunTime;

        Singleton<AdControl>.Instance.MySendEvent(Singleton<MyGameInfo>.Instance.currLevel.ToString(),1,0);
        // Starts the hint-file read for this level; its bytes reach the bytes field later, when
        // the coroutine finishes.
        MainGame.m_this.LoadFile();
    }

    /// <summary>
    /// 重置数据
    /// </summary>
    void ResetLevelData()
    {
        currStars = 0;
        isWater = false;
    } 

    /// <summary>
    /// 进入某个关卡
    /// </summary>
    /// <param name="level"></param>
    public void GoToLevel(int level)
    {
        LoadLevel(level);
        //打开游戏界面
        if (!Singleton<UiManager>.Instance.IsOpenWindow("GameView"))
        {
            // GoToLevel and ReStart both load first, then open GameView only if it is not open
            // already.
            Singleton<UiManager>.Instance.ShowWind("GameView");
        }
    } 
    /// <summary>
    /// 重新进入当前关卡
    /// </summary>
    public void ReStart()
    { 
        LoadLevel(Singleton<MyGameInfo>.Instance.currLevel);
        //打开游戏界面
        if (!Singleton<UiManager>.Instance.IsOpenWindow("GameView"))
        {
            Singleton<UiManager>.Instance.ShowWind("GameView");
        }
    }

    /// <summary>
    /// 加载下一关卡
    /// </summary>
    public void NextLevel()
    {  
        // When CheckSection accepts the next level and it is past maxLevel, SectionView replaces
        // WinView and currLevel wraps to 1 without loading a level; otherwise the next level loads
        // and GameView opens. E.g. currLevel 20 with maxLevel 20 gives 21 > 20, so it wraps.
        if (Singleton<MyGameInfo>.Instance.CheckSection(Singleton<MyGameInfo>.Instance.currLevel + 1))
        {
            if (Singleton<MyGameInfo>.Instance.currLevel + 1 > Singleton<MyGameInfo>.Instance.maxLevel)
            {
                if (Singleton<UiManager>.Instance.IsOpenWindow("WinView"))
                {
                    Singleton<UiManager>.Instance.CloseWind("WinView");
                }
                Singleton<UiManager>.Instance.ShowWind("SectionView");

                Singleton<MyGameInfo>.Instance.currLevel = 1;
            }
            else
            {
                Singleton<MyGameInfo>.Instance.currLevel += 1;
                // LoadLevel also writes currLevel, so the increment and the load agree.
                LoadLevel(Singleton<MyGameInfo>.Instance.currLevel);
                Singleton<UiManager>.Instance.ShowWind("GameView");
            }

            return;
        }
        // When CheckSection refuses the next level, SectionView opens and DoHint fires after a
        // short delay.
        if (Singleton<UiManager>.Instance.IsOpenWindow("WinView"))
        {
            Singleton<UiManager>.Instance.CloseWind("WinView");
        }
        Singleton<UiManager>.Instance.ShowWind("SectionView");



        int progress = 0;

        // Tweening a dummy int to 1 over 0.2 s serves only as a delay; as a scaled-time tween it
        // does not advance while Time.timeScale is 0.
        DOTween.To(() => progress, x => progress = x, 1, 0.2f)
         .OnComplete(() =>
         {
             if (DoHint != null)
             {
                 DoHint();
             }
         });
    } 

    /// <summary>
    /// 倍数补偿
    /// </summary>
    public void BackFire()
    {
        men.OnTwoStar();
    }

    /// <summary>
    /// 点击开始
    /// </summary>
    public void ClickDestory()
    { 
        //定格播放正常速度
        Time.timeScale = 1;  
        //如果有提示手指，继续播放第一阶段
        if (fingerHint != null && fingerHint.gameObject.activeSelf)
        {
            fingerHint.gameObject.SetActive(false);
            // While the sequence still has steps to play, resuming time is enough; once it is no
            // longer playing, this click ends hint mode instead of starting the run.
            if (sequence != null && !sequence.IsPlaying())
            {
                EndHinting();
                return;
            }
        }
        else
        {
            //点击开始
            if (ClickStart != null)
            {
                // Normal start: ClickStart listeners run before men.OnStart.
                ClickStart();
            }
            //开始火柴人运动
            men.OnStart(); 
        }
    }

    /// <summary>
    /// 结束提示
    /// </summary>
    void EndHinting()
    {
        // Undoes the input.isHint = true set by Hint.
        input.isHint = false;
        if (EndHint != null)
        {
            EndHint();
        }
    }

    //加载提示文件
    IEnumerator LoadHintF()
    {
        WWW www = new WWW(Application.streamingAssetsPath + "/HintConfig/hint"
            + Singleton<MyGameInfo>.Instance.currLevel);
        yield return www;
        if (www.isDone)
        {
            bytes = www.bytes;
        }
    }

    /// <summary>
    /// 点击提示
    /// </summary>
    public void Hint()
    {

        // LoadLevel starts a new file load, but the bytes read here are from the previous load
        // (LevelEditer.Save loads its file again).
        LoadLevel(Singleton<MyGameInfo>.Instance.currLevel);
        //加载提示数据
        loadHintData = SaveGame.LoadWWW<Dictionary<float, Vector2>>("hint" + Singleton<MyGameInfo>.Instance.currLevel, bytes);

        // A fresh sequence is built on each call from the map just loaded.
        sequence = DOTween.Sequence();
        SetSequence(sequence);

        sequence.OnComplete(() =>
        {

        });

        sequence.Play();
        // input.isHint stays true until EndHinting clears it.
        input.isHint = true;
    }

    /// <summary>
    /// Filled by MainGame.LoadHintF and read by Hint.
    /// </summary>
    public byte[] bytes;

    //玩家输入后，生成DOtween 。 按顺序一步步去点击坐标
    void SetSequence(Sequence s)
    {
        float progress = 0;
        float targetA = 1;
        float beforeItem = 0;
        // Keys are the recorded times, and each step lasts the gap since the previous key, so
        // steps fire at the recorded moments. E.g. keys 1.5, 4.0 and 6.2 give durations 1.5, 2.5
        // and 2.2. Steps follow the dictionary's enumeration order.
        foreach (float item in loadHintData.Keys)
        {
            // progress itself is never read; the tween toward 1, 2, 3 and so on only serves as a
            // timer.
            s.Append(DOTween.To(() => progress, x => progress = x, targetA, item-beforeItem)
                .OnComplete(() =>
                {
                    // Each foreach iteration gets its own item, so every callback looks up its own
                    // position.
                    ShowHint(loadHintData[item]);
                }));
            targetA++;
            beforeItem = item;
        }

    }

    //坐标显示手指
    void ShowHint(Vector2 pos)
    {
        fingerHint.transform.position = pos + new Vector2(0.2f, 0.2f);
        fingerHint.gameObject.SetActive(true);
        // Stopping time freezes the game and the scaled-time sequence until ClickDestory sets
        // timeScale back to 1.
        Time.timeScale = 0;

        input.SetPos(pos);
    }

    //坐标显示手指
    public void ShowFinger(Vector2 pos)
    {
        // The finger is offset 0.8 to the right here, against (0.2, 0.2) in ShowHint.
        fingerHint.transform.position = pos + new Vector2(0.8f, 0);
        fingerHint.gameObject.SetActive(true);
    }

    //隐藏提示手指
    public void HideFinger()
    {
        fingerHint.gameObject.SetActive(false);
    }


    /// <summary>
    /// 显示第一次点击的手指
    /// </summary>
    public void ShowFingerOnClick()
    {
        // The level prefab needs a child named ClickDestory1; otherwise Find returns null and
        // reading its position throws.
        Transform trans = currLevelObj.Find("ClickDestory1");
        fingerHint.transform.position = trans.position + new Vector3(0.2f, 0.1f,0);
        fingerHint.gameObject.SetActive(true);
    }


    public void UpdataSkin()
    {
        // Skipped until SetMen has supplied men.
        if (men != null)
        {
            men.UpdataSkin(Singleton<MyGameInfo>.Instance.currSkin);
        }
    }

    //胜利插屏
    public bool HaveWinIntAd(int level)
    {
        // With no params configured, the ad always shows; otherwise it shows from winStart on,
        // every winInterval levels; an interval of 0 shows none.
        if (winExtraParams != null && winExtraParams.Length > 0)
        {
            //胜利插屏 
            if (level< winStart)
            {
                return false;
            }else  if (winInterval != 0 && level % winInterval == 0) 
            { 
                // Modulo counts from level 0, not from the start level: with "2,3", level 2 gives
                // false, 3 and 6 give true, and 4 gives false.
                return true;
            }else
            {
                return false;
            }
        }
        // Reached when no setting arrived, so the ad is allowed on every level.
        return true;
    }

    /// <summary>
    /// Same rule as HaveWinIntAd with the level_fail numbers; e.g. "1,2" allows levels 2, 4, 6 and
    /// so on.
    /// </summary>
    public bool HaveFailIntAd(int level)
    {
        if (failExtraParams != null && failExtraParams.Length > 0)
        { 
            //失败插屏 
            if (level < failStart)
            {
                return false;
            }
            else if (failInterval != 0 && level % failInterval == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Same rule with the restart_game numbers.
    /// </summary>
    public bool HaveRefreshIntAd(int level)
    {
        if (refreshExtraParams != null && refreshExtraParams.Length > 0)
        {
            //刷新插屏 
            if (level < refreshStart)
            {
                return false;
            }
            else if (refreshInterval != 0 && level % refreshInterval == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Same rule with the game_awaken numbers.
    /// </summary>
    public bool HaveAwakenIntAd(int level)
    {
        if (awakenExtraParams != null && awakenExtraParams.Length > 0)
        {
            //唤醒插屏 
            if (level < awakenStart)
            {
                return false;
            }
            else if (awakenInterval != 0 && level % awakenInterval == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        return true;
    }
}
