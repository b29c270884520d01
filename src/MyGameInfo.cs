/*
 * Holds the game's progress, currency and daily state as a singleton, reading and writing nearly
 * every value through PlayerPrefs properties. OnInit must run before anything else: it loads the
 * EasyExcel tables, creates hongbaoInfo, restores the section and level, and detects a new day.
 * Setters for gold, keys, skin, hints, login and sign-in counts raise parameterless events so
 * views can refresh. Stars feed AllGetStars, which unlocks sections through nextSectionConfig.
 * CheckSection then decides which levels UnLockLevel may open.
 */
using BayatGames.SaveGamePro;
using EasyExcel;
using FairyGUI;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

using EasyExcelGenerated;
using UniRx;
using UnityEngine;
using Util;

public class MyGameInfo : Singleton<MyGameInfo>
{
    /// <summary>
    /// Raised from the matching setters or methods below; ?.Invoke lets them fire with no
    /// subscriber.
    /// </summary>
    public event ChangeGolds UpdataGolds;
    public event ChangeGolds UpdataHints;
    public event ChangeGolds UpdataSkin;
    public event ChangeGolds UpdataKeys;
    public event ChangeGolds UpdateSecond;
    public event ChangeGolds UpdateFenghong;
    public event ChangeGolds UpdataRedPoint;

    /// <summary>
    /// 配置表管理器
    /// </summary>
    private readonly EEDataManager _eeDataManager = new EEDataManager();
    static public bool isVedioing = true;
    /// <summary>
    /// Gates UMCheck.Init in OnInit.
    /// </summary>
    bool isDebugUM = true;
    static public bool IsDebug = true;

    /// <summary>
    /// Red envelope kinds; a level's win envelope is 1, the kind OpenHongbaoView pays by "hb_video".
    /// </summary>
    public enum HongbaoType { Circle = 1 }

    #region 碎纸机红
    /// <summary>
    /// Starts true and follows sectionRedNum; UnLockSection also sets it.
    /// </summary>
    public ReactiveProperty<bool> RedSection = new ReactiveProperty<bool>(true) ;

    #endregion


    #region 属性
    /// <summary>
    /// 最大章节
    /// </summary>
    public int maxSection = 10;
    /// <summary>
    /// 当前章节
    /// </summary>
    public int currSection = 1;
    /// <summary>
    /// 最多关卡数
    /// </summary>
    public int maxLevel = 100;

   public int fengHongInv = 4;

    /// <summary>
    /// Config of the section after the newest unlocked one. OnInit and UnLockSection set it;
    /// CheckSection, UnLockSection and AllGetStars read it.
    /// </summary>
    SectionConfig nextSectionConfig;
    public int maxTime = 1;
    public int eachGold = 1;
    public float eachTime = 60;
    /// <summary>
    /// Taken once when the singleton is built, so day checks compare against start-up time.
    /// </summary>
    public DateTime today = DateTime.Now;

    #endregion
    public void OnInit()
    {
        // The tables load first, since every Get*Config call below reads them.
        _eeDataManager.Load();
        // hongbaoInfo must exist before the Golds setter runs, because that setter calls
        // UpdateGrade on it.
        hongbaoInfo = new HongbaoInfo();

        
        if (GetTime == "")
        {
            GetTime = System.DateTime.Now.ToString();
        }

        // Section 1 and level 1 are always open.
        PlayerPrefs.SetInt("unlock"+1, 1);
        PlayerPrefs.SetInt("lock" + 1, 1);
        currSection = newSection;
     currLevel = newLevel;

        // GetSectionConfig falls back to lower ids, so when no row follows this resolves to the
        // current section's config.
        nextSectionConfig = GetSectionConfig(currSection+1);


        // Writing the stored value back fires UpdataGolds and computes the envelope grade.
        Golds= Golds;



        if (currSkin==0)
        {
            UnlockSkin("1");
            currSkin = 1;

        }


        // While IsFristLogin is 0, a stored dividend date from another day, the MinValue default
        // included, gets fresh figures. Otherwise a new day rolls the figures over and resets the
        // daily counters.
        if (IsFristLogin==0)
        {
            if (!IsOneDay(today, Convert.ToDateTime(hongbaoInfo.DividendData)))
            {
                hongbaoInfo.InitDividendDate();
            }
        }
        else
        {
            if (!IsOneDay(today, Convert.ToDateTime(hongbaoInfo.DividendData)))
            {
                hongbaoInfo.UpdateDividendDate();
                UpdateDay();

            }

            // Rebuilds the red point from the saved count, since RedSection always starts true.
            if (sectionRedNum>0)
            {
                RedSection.Value = true;
            }
            else
            {
                RedSection.Value = false;
            }
        }

        if (isDebugUM)
        {
            UMCheck.Init();
        }

        // isRim opens sections and skins 0 to 9 and levels 0 to 199.
        if (isRim)
        {
            for (int i = 0; i < 10; i++)
            {
                PlayerPrefs.SetInt("unlock" + i, 1);
                UnlockSkin(i.ToString());
            }

            for (int i = 0; i < 200; i++)
            {
                PlayerPrefs.SetInt("lock" + i, 1);
            }
        }
    }

    /// <summary>
    /// TodayRedRun returns to its default of 3, and LoginNum's setter raises UpdataRedPoint.
    /// </summary>
    void  UpdateDay()
    {
        TodayLevel = 0;
        TodayRedRun = 3;
        LoginNum += 1;
    }

    #region Test

    /// <summary>
    /// The keys 0 to 8 are also the skin flags written by UnlockSkin, so this relocks those skins.
    /// </summary>
    void Test()
    {

        for (int i = 0; i < 9; i++)
        {
            PlayerPrefs.SetInt(i.ToString(),0);
            
        }
    }

    #endregion

    #region 碎纸机
    /// <summary>
    /// 碎纸机  
    /// 1没纸  2纸1  3纸2
    /// </summary>
    public int panNum
    {
        get
        {
            return PlayerPrefs.GetInt("panNum", 1);
        }
        set
        {
            PlayerPrefs.SetInt("panNum", value);

        }
    }

    #endregion


    #region 碎纸机红点
    public int sectionRedNum
    {
        get
        {
            return PlayerPrefs.GetInt("sectionRedNum",0);
        }
        set
        {
            // Mirrors into RedSection on every write: above 0 shows the red point, while 0 or less
            // hides it.
            PlayerPrefs.SetInt("sectionRedNum", value);
            if (value>0)
            {
                RedSection.Value = true;
            }
            else
            {
                RedSection.Value = false;
                
            }
        }
    }

    #endregion
    #region 金币

    /// <summary>
    /// 金币
    /// </summary>
    public float Golds
    {
        get
        {
            return PlayerPrefs.GetFloat("golds", 0);
        }
        set
        {
            // Saves, notifies listeners, then regrades; setting 65 gold moves hongbaoInfo to grade
            // 3.
            PlayerPrefs.SetFloat("golds", value);
            UpdataGolds?.Invoke();
            hongbaoInfo.UpdateGrade(value);
        }
    }
    #endregion
    #region 钥匙
    public int keys
    {
        get
        {
            return PlayerPrefs.GetInt("keys", 0);
        }
        set
        {
            // Values above 3 are stored as 3; there is no lower clamp.
            if (value >3)
            {
                value = 3;
            }
            PlayerPrefs.SetInt("keys", value);
            UpdataKeys?.Invoke();
        }
    }


    public void  UpdateEachSecond()
    {
        UpdateSecond?.Invoke();
    }

    public void UpdateFH()
    {
        UpdateFenghong?.Invoke();
    }
    #endregion

    #region 皮肤

    public int currSkin
    {
        get
        {
            return PlayerPrefs.GetInt("currSkin", 0);

        }
        set
        {
            PlayerPrefs.SetInt("currSkin", value);
            // MyGameManager refreshes before the event's listeners run.
            Singleton<MyGameManager>.Instance.UpdataSkin();
            UpdataSkin?.Invoke();
        }
    }



    /// <summary>
    /// 解锁
    /// </summary>
    /// <param name="id"></param>
    public void UnlockSkin(string id)
    {
        // The bare id is the key, so skin flags share key space with every other PlayerPrefs key.
        // HaveSkin counts only a stored 1.
        PlayerPrefs.SetInt(id, 1);

    }

    public bool HaveSkin(string id)
    {
        if (PlayerPrefs.GetInt(id, 0)==1)
        {
            return true;
        }

        return false;
    }

    public void SetShowSkin(string id)
    {
        PlayerPrefs.SetInt("show"+id, 1);
    }

     public bool HaveShowSkin(string id)
    {
        if (PlayerPrefs.GetInt("show" + id, 0) == 1)
        {
            return true;
        }

        return false;
    }

    public int SkinProgress
    {
        get
        {
            return PlayerPrefs.GetInt("SkinProgress",0);
        }
                                 
                     set     
        {
            PlayerPrefs.SetInt("SkinProgress", value);
        }
    }



    #endregion
    #region 解锁章节
    /// <summary>
    /// 解锁的章节
    /// </summary>
    public int newSection
    {
        get
        {
            return PlayerPrefs.GetInt("lockSection", 1);
        }
        set
        {
            PlayerPrefs.SetInt("lockSection", value);
        }
    }


    /// <summary>
    /// 是否解锁
    /// </summary>
    /// <param name="section"></param>
    /// <returns></returns>
    public bool IsLockSection(int section)
    {
        // Returns true when the section is open: it must be within maxSection and have its unlock
        // flag at exactly 1.
        if (section > maxSection)
        {
            return false;
        }
        if (PlayerPrefs.GetInt("unlock"+section)==1)
        {
            return true;

        }
        return false;
    }
    /// <summary>
    /// 解锁一个章节
    /// </summary>
    public void UnLockSection(int n)
    {

        // Also opens nextSectionConfig.startLevel, which is the first level of the section being
        // unlocked when called from AllGetStars. Both flags are written even when n exceeds
        // maxSection; only the pointer update is skipped then.
        PlayerPrefs.SetInt("unlock" + n, 1);
        PlayerPrefs.SetInt("lock" + nextSectionConfig.startLevel, 1);
        if (n >maxSection)
        {
            return;
        }
        newSection = n;

        nextSectionConfig = GetSectionConfig(n + 1);
        UnityEngine.Debug.Log("解锁第"+n+"章");

        RedSection.Value = true;
    }

    #endregion

    #region 关卡


    /// <summary>
    /// 当前天气游戏进度   1 2上 3 上左 4 上右 5 中 6  下左 7 下右 8 下
    /// </summary>
    public int fengHongPro
    {
        get
        {
            return PlayerPrefs.GetInt("fengHongPro", 0);
        }
        set
        {
            PlayerPrefs.SetInt("fengHongPro", value);
        }
    }
    public int currLevel
    {
        get
        {
            return PlayerPrefs.GetInt("currLevel", 1);
        }
        set
        {
            PlayerPrefs.SetInt("currLevel", value);
        }
    }
    public int newLevel
    {
        get
        {
            return PlayerPrefs.GetInt("lockLevel", 1);
        }
        set
        {
            // Stored values never exceed maxLevel, so 105 is saved as 100.
            if (value> maxLevel)
            {
                PlayerPrefs.SetInt("lockLevel", maxLevel);
            }
            else
            {
                PlayerPrefs.SetInt("lockLevel", value);
            }

           
        }
    }

    /// <summary>
    /// 是否解锁
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public bool IsLockLevel(int level)
    {
        // As with IsLockSection, true means the level is open.
        if (level > maxLevel)
        {
            return false;
        }
        if (PlayerPrefs.GetInt("lock" + level) == 1)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 解锁一个关卡
    /// </summary>
    public void UnLockLevel()
    {
        // Opens the next level only if CheckSection allows it. newLevel only moves forward, so
        // replaying level 4 with newLevel at 10 sets flag 5 and keeps 10.
        int n = currLevel + 1;

        if (!CheckSection(n))
        {
            return;
        }
        PlayerPrefs.SetInt("lock" + n, 1);
        if (n < newLevel)
        {
            return;

        }


        newLevel = n;
        UnityEngine.Debug.Log("解锁第" + n + "关");
    }
    /// <summary>
    /// 检查关卡是否是最后一张
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public bool CheckSection(int level)
    {

        // True when every section is unlocked or the level comes before the next locked section.
        // With a start level of 21, level 20 passes and 21 does not.
        if (newSection == maxSection)
        {
            return true;

        }
        if (nextSectionConfig.startLevel > level )
        {
            return true;
        }

        return false;
    }
    #endregion


    public int IsVibrator
    {
        get
        {
            return PlayerPrefs.GetInt("vibrator", 0);
        }
        set
        {
            PlayerPrefs.SetInt("vibrator", value);
        }
    }

    public int IsFristLogin
    {
        get
        {
            return PlayerPrefs.GetInt("fristLogin", 0);
        }
        set
        {
            PlayerPrefs.SetInt("fristLogin", value);
        }
    }

    public bool IsClick(int clickId)
    {
         // A once-only check: the first call for an id stores the current time and returns false,
         // and every later call returns true.
         if (PlayerPrefs.GetString("click" + clickId, DateTime.MinValue.ToString()) == DateTime.MinValue.ToString())
        {
            PlayerPrefs.SetString("click" + clickId, DateTime.Now.ToString());
            return false;

        }

        return true;
}

    public bool IsOneDay(DateTime t1, DateTime t2)
    {
        // Compares calendar dates only, so 23:59 and 00:01 on the next day count as different
        // days.
        if (t1.Year==t2.Year&&t1.Month ==t2.Month &&t1.Day ==t2.Day)
        {
            return true;
        }
        return false;
    }



    public string GetTime
    {
        get
        {
            return PlayerPrefs.GetString("getTime", "");

        }
        set
        {
            PlayerPrefs.SetString("getTime", value);
        }
    }

    public void SetLevelStar(int level,int stars)
    {
        int oldStars = GetLevelStar(level);
        // Only an improvement is recorded. AllGetStars changes in two setter calls, so going from
        // 1 to 3 stars subtracts 1 then adds 3, and each call checks for a section unlock.
        if (stars<= oldStars)
        {
            return;
        }
        AllGetStars -= oldStars;
        AllGetStars += stars;
        PlayerPrefs.SetInt("levelStar" + level, stars);
    }

    public int GetLevelStar(int level)
    {
      return  PlayerPrefs.GetInt("levelStar" + level,0);
    }

    public int AllGetStars
    {
        get
        {
            return PlayerPrefs.GetInt("allStars", 0);
        }
        set
        {
            // Reaching the next section's unlockStars unlocks it. The id check skips a fallback
            // config that points at an already unlocked section.
            PlayerPrefs.SetInt("allStars", value);

            //解锁章节
            if (value>= nextSectionConfig.unlockStars && nextSectionConfig.id > newSection)
            {
                UnLockSection(nextSectionConfig.id);
            }
        }
    }

    #region 视频
    public int LookVideos
    {
        get
        {
            return PlayerPrefs.GetInt("lookVideos", 0);
        }
        set
        {
            PlayerPrefs.SetInt("lookVideos", value);
        }
    }

    #endregion
    #region 配置表
    /// <summary>
    /// 获取等级配置
    /// </summary>
    /// <param name="grade"></param>
    /// <returns></returns>
    public HongBaoConfig GetGradeConfig(int grade)
    {
        return _eeDataManager.Get<HongBaoConfig>(grade);

    }

    public SkinConfig GetSkinConfig(int id)
    {
        var config = _eeDataManager.Get<SkinConfig>(id);

        if (config==null)
        {
            return null;
        }

        return config;
    }  
    public LevelsConfig GetLevelConfig(int id)
    {
        var config = _eeDataManager.Get<LevelsConfig>(id);

        if (config==null)
        {
            return null;
        }

        return config;
    }

    public SectionConfig GetSectionConfig(int id)
    {
        var config = _eeDataManager.Get<SectionConfig>(id);

        if (config == null)
        {

          
            // A missing row falls back to the nearest lower id, so 11 resolves to 10 when the
            // table ends at 10.
            return GetSectionConfig(id-1);


        }

        return config;
    }

    public SignInConfig GetSignInConfig(int id)
    {
        var config = _eeDataManager.Get<SignInConfig>(id);

        if (config == null)
        {
            return null;
        }

        return config;
    }  
    public PanConfig GetPanConfig(int id)
    {
        var config = _eeDataManager.Get<PanConfig>(id);

        if (config==null)
        {
            return null;
        }

        return config;
    }

    public List<T> GetList<T>() where T : EERowData
    {
      return  _eeDataManager.GetList<T>();

    }

    #endregion

    #region 数据



    #region 小红点 
    public int LoginNum
    {
        get
        {
            // Starts at 1 and grows by one on each new day through UpdateDay.
            return PlayerPrefs.GetInt("LoginNum", 1);
        }
        set
        {
            PlayerPrefs.SetInt("LoginNum", value);
            UpdataRedPoint?.Invoke();
        }
    }

    public int SignNum
    {
        get
        {
            // HongbaoInfo deletes this key and SignData after the seventh sign-in, so they fall
            // back to 0 and MinValue.
            return PlayerPrefs.GetInt("SignNum", 0);
        }
        set
        {
            PlayerPrefs.SetInt("SignNum", value);
            UpdataRedPoint?.Invoke();
        }
    }  
    /// <summary>
    /// 签到日期
    /// </summary>
    public string SignData
    {
        get
        {
            return PlayerPrefs.GetString("SignData", DateTime.MinValue.ToString());
        }
        set
        {
            PlayerPrefs.SetString("SignData", value);


        }
    }

    public SignInConfig signInConfig;

    #endregion

    #region 提示

    /// <summary>
    /// 拥有提示
    /// 0 不拥有 1拥有
    /// </summary>
    public int HaveHints
    {
        get
        {
            // Defaults to 1, so a new player owns a hint.
            return PlayerPrefs.GetInt("hints", 1);

        }
        set
        {
            PlayerPrefs.SetInt("hints", value);
            UpdataHints?.Invoke();
        }
    }
    #endregion


    /// <summary>
    /// 转盘次数
    /// </summary>
    public int TurntableNum
    {
        get
        {
            return PlayerPrefs.GetInt("TurntableNum", 0);

        }
        set
        {
            PlayerPrefs.SetInt("TurntableNum", value);
        }
    }

    /// <summary>
    /// 当天通过关卡数
    /// </summary>
    public int TodayLevel
    {
        get
        {
            return PlayerPrefs.GetInt("TodayLevel", 0);

        }
        set
        {
            PlayerPrefs.SetInt("TodayLevel", value);
        }
    }
    public int TodayRedRun
    {
        get
        {
            return PlayerPrefs.GetInt("TodayRedRun", 3);

        }
        set
        {
            PlayerPrefs.SetInt("TodayRedRun", value);
        }
    }
    #endregion
    #region 红包逻
    public HongbaoInfo hongbaoInfo;

    public void SetWithdrawHistory(string n, int times)
    {
        PlayerPrefs.SetInt(n + "tx", times);
    }

    public int GetWithdrawHistory(string n)
    {
        // Per-name count stored under n plus tx, or 2 when nothing is stored.
        return PlayerPrefs.GetInt(n + "tx",2);
    }
    #endregion

    #region 视频广告
    public bool haveVideoing = false;


    #endregion

    #region 中奖面板
    public bool isWining= false;

    public Window com;
    public bool isRim = false;

    #region 结算方式
    public int currLockSkin = 0;

    #endregion
    #endregion
    #region 幸运红包

    public int luckyN;
    #endregion

    #region 道具

    public int propType;
    public int propId = 0;//0是引导
    #endregion

    #region dee界面用
    public string url;
    #endregion



    #region 结算用
    public int goldsTimes;

    #endregion


    #region 事件
   /// <summary>
   /// Parameterless handler type shared by all seven events above.
   /// </summary>
   public delegate void ChangeGolds();
    #endregion

}
