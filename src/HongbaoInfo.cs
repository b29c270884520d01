/*
 * Tracks the player's red-envelope grade and a daily dividend board. Most values live in
 * PlayerPrefs, and the board's three parallel lists live in SaveGame. UpdateGrade turns a gold
 * total into a grade and caches its HongBaoConfig, which GetHongbao draws amounts from. Once a day
 * MyGameInfo calls InitDividendDate or UpdateDividendDate, and both rebuild the board through
 * UpdateDividendList. Setting MyPigs spreads the change to the day and total counts, appends to
 * the saved board and raises MyGameInfo's dividend event.
 */
using BayatGames.SaveGamePro;
using EasyExcelGenerated;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Util;
public class HongbaoInfo
{
   private System.Random random = new System.Random();
    public float currHongbao;
    public int currHongbaoType;
    public int grade;
    public HongBaoConfig gradeConfig;
    public int currPigs;
    public bool isFengHong=false;


    /// <summary>
    /// Bands are half-open, so 75 gold gives grade 4 and 99.5 or more gives 11. Any value outside
    /// the bands, negative ones included, also reaches the final branch.
    /// </summary>
    public void UpdateGrade(float gold)
    {
        int newGrade=1;
        if (gold >= 0 && gold <40 )
        {
            newGrade = 1;
        }
        else if (gold >=40 && gold < 60)
        {
            newGrade = 2;
        }
        else if (gold >= 60 && gold < 70)
        {
            newGrade = 3;
        }
        else if (gold >= 70 && gold < 77)
        {
            newGrade = 4;
        }
        else if (gold >= 77 && gold < 83)
        {
            newGrade = 5;
        }
        else if (gold >= 83 && gold < 88)
        {
            newGrade = 6;
        }
        else if (gold >= 88 && gold < 92)
        {
            newGrade = 7;
        }
        else if (gold >= 92 && gold < 95)
        {
            newGrade = 8;
        }
        else if (gold >= 95 && gold < 97)
        {
            newGrade = 9;
        }
        else if (gold >= 97 && gold < 99.5)
        {
            newGrade = 10;
        }
        else
        {
            newGrade = 11;
        }

        // grade starts at 0, so the first call always loads a config; later calls reload it only
        // when the band changes.
        if (newGrade != grade)
        {
            grade = newGrade;
            gradeConfig = Singleton<MyGameInfo>.Instance.GetGradeConfig(grade);
        }

    }

    /// <summary>
    /// Needs gradeConfig, so UpdateGrade must have run first; MyGameInfo.OnInit triggers it through
    /// the Golds setter.
    /// </summary>
    public float GetHongbao()
    {
        System.Random hongbaoRandom = new System.Random();

        int currHongbao=0;
        if (grade == 7)
        {
            currHongbao = 1;
        }
        else
        {
            // Works in hundredths and adds 1 because Next excludes its upper bound. Min 0.3 and
            // max 0.5 give Next(30, 51), so 0.30 to 0.50 inclusive.
            currHongbao = hongbaoRandom.Next((int)(gradeConfig.min * 100), (int)(gradeConfig.max * 100+1));
        }

      
        return currHongbao /100f;
    }

    public float GetHongbaoHalf()
    {

      // Halves and truncates to two decimals, so 0.37 becomes 0.18. A halved 0.01 truncates to 0,
      // which the floor below lifts back to 0.01.
      float num= (int)(GetHongbao() / 2 * 100) / 100f;

        if (num<0.01f)
        {
            num = 0.01f;
        }
        return num;
    }

    #region 大红包
    public int haveNewHongbao
    {
        get
        {
         return  PlayerPrefs.GetInt("haveNewHongbao", 0);
        }
        set
        {
            PlayerPrefs.SetInt("haveNewHongbao", value);
        }
    }
    #endregion
    public int AllAnims
    {
        get
        {
            return PlayerPrefs.GetInt("AllAnims", 0);
        }
        set
        {
            PlayerPrefs.SetInt("AllAnims", value);
        }
    }

    public int ComAnimNum
    {
        get
        {
            return PlayerPrefs.GetInt("ComAnimNum", 0);
        }
        set
        {
            PlayerPrefs.SetInt("ComAnimNum", value);
        }
    } 



    public int GetAnimNum(int id)
    {
        return PlayerPrefs.GetInt("anim" + id, 0);
    }

    public void SetAnimNum(int id)
    {
        PlayerPrefs.SetInt("anim" + id, PlayerPrefs.GetInt("anim" + id, 0)+1);
    } 

    public void ReduceAnimNum(int id)
    {
        PlayerPrefs.SetInt("anim" + id, PlayerPrefs.GetInt("anim" + id, 0) - 1);
    }


    public float lastEarnings
    {
        get
        {
           return PlayerPrefs.GetFloat("lastEarnings", 0);
        }
        set
        {
            PlayerPrefs.SetFloat("lastEarnings",value);
        }
    }


    public float HistoryEarnings
    {
        get
        {
            return PlayerPrefs.GetFloat("HistoryEarnings", 0);
        }
        set
        {
            PlayerPrefs.SetFloat("HistoryEarnings", value);
        }
    }

    public float dayEarnings
    {
        get
        {
            return PlayerPrefs.GetFloat("dayEarnings", 0);
        }
        set
        {
            PlayerPrefs.SetFloat("dayEarnings", value);
        }
    }




    public int AllPigs
    {
        get
        {
            return PlayerPrefs.GetInt("AllPigs", 0);
        }
        set
        {


            PlayerPrefs.SetInt("AllPigs", value);
        }
    }


    public int MyPigs
    {
        get
        {
            return PlayerPrefs.GetInt("MyPigs", 0);
        }
        set
        {
            // The old value must be read before it is overwritten: changing MyPigs from 3 to 5
            // adds 2 to both DayPigs and AllPigs.
            DayPigs += value - PlayerPrefs.GetInt("MyPigs");
            AllPigs += value - PlayerPrefs.GetInt("MyPigs");
            PlayerPrefs.SetInt("MyPigs", value);
            // Appends the new total to the saved board, which needs the lists UpdateDividendList
            // saved earlier.
            AddOne();
            Singleton<MyGameInfo>.Instance.UpdateFH();
        }
    }

    public int DayPigs
    {
        get
        {
            return PlayerPrefs.GetInt("DayPigs", 0);
        }
        set
        {
            PlayerPrefs.SetInt("DayPigs", value);
        }
    }
    public string DividendData
    {
        get
        {
            // The MinValue default makes a fresh install count as a different day in
            // MyGameInfo.OnInit.
            return PlayerPrefs.GetString("DividendData", DateTime.MinValue.ToString());
        }
        set
        {
            PlayerPrefs.SetString("DividendData", value);
        }
    }


    public int PlayerID
    {
        get
        {
            return PlayerPrefs.GetInt("PlayerID", 0);
        }
        set
        {
            PlayerPrefs.SetInt("PlayerID", value);
        }
    }


    public void InitDividendDate()
    {
        // Upper bounds are exclusive. Earnings land in 200.00 to 499.99, history in 30000.00 to
        // 39999.99, AllPigs in 30 to 50, DayPigs in 12 to 18, and the ID has seven digits.
        lastEarnings = random.Next(20000, 50000) / 100.0f;
        dayEarnings = random.Next(20000, 50000) / 100.0f;
        HistoryEarnings = random.Next(3000000,4000000)/100.0f;
        AllPigs = random.Next(30,51);
        DayPigs = random.Next(12,19);
        PlayerID = random.Next(1000000, 9000000);
        DividendData = Singleton<MyGameInfo>.Instance.today.ToString();
        UpdateDividendList();
    }

    public  void UpdateDividendDate()
    {

        // Rolls the day over: the last day's figure joins the history and becomes lastEarnings
        // before a new one is drawn.
        HistoryEarnings = HistoryEarnings+ dayEarnings;
        lastEarnings = dayEarnings;
        dayEarnings =  random.Next(20000, 50000) / 100.0f;
        if (MyPigs == 0)
        {
            // With no pigs held, the old DayPigs join the total and the new count scales with
            // sign-ins. SignNum 3 gives Next(5, 21), so 5 to 20, and SignNum 0 is treated as 1,
            // giving 5 or 6.
            int i= Singleton<MyGameInfo>.Instance.SignNum;
            AllPigs += DayPigs;
            if (i==0)
            {
                i = 1;
            }
            DayPigs = random.Next(5,7* i);
        }
        else
        {
            int oldAll= AllPigs;
            // With pigs held, the total is rebuilt from earnings: dayEarnings 300, MyPigs 2 and an
            // envelope of 0.5 give 1200. DayPigs becomes the size of the change.
            AllPigs=(int)((dayEarnings* MyPigs) / GetHongbao());
            DayPigs = Mathf.Abs(AllPigs - oldAll) ;
        }
        DividendData = Singleton<MyGameInfo>.Instance.today.ToString();
        UpdateDividendList(); 
        haveFengHong = 0;
        // After the seventh sign-in both keys are removed, so SignNum reads 0 and SignData reads
        // MinValue again and the cycle restarts.
        if (Singleton<MyGameInfo>.Instance.SignNum == 7)
        {
            PlayerPrefs.DeleteKey("SignNum");
            PlayerPrefs.DeleteKey("SignData");

        }



    }


    /// <summary>
    /// Rebuilds the board as three index-matched lists: share size, a random seven-digit ID, and a
    /// head index from 1 to 20.
    /// </summary>
    public void UpdateDividendList()
    {
        dividendlist = new List<int>();
        iDlist = new List<int>();
        headlist = new List<int>();


        int currnum = DayPigs;
        int currNum2 = currnum;
        // The player's own holding goes first, is taken out of the day's pool and sets haveP.
        if (MyPigs>0)
        {
            currnum = currnum - MyPigs;
            dividendlist.Add(MyPigs);
            iDlist.Add(random.Next(1000000, 9000000));
            headlist.Add(random.Next(1, 21));
            haveP = true;
        }






        while (currnum > 0)
        {
            int num = random.Next(1, currnum+1);
            // Every other entry gets ceil(DayPigs / 20). With DayPigs 45 and no holding that is 3,
            // giving 15 entries of 3.
            num = (int)Mathf.Ceil(currNum2 / 20f);
           

            dividendlist.Add(num);
            iDlist.Add(random.Next(1000000, 9000000));
            headlist.Add(random.Next(1, 21));
            currnum -= num;

            // Stops once the board holds more than 20 entries, whatever is left in the pool.
            if (dividendlist.Count > 20)
            {

                currnum = -1;
            }
        }
        // Only the share list is sorted, largest first; the ID and head lists keep insertion
        // order.
        dividendlist.Sort((x, y) =>
        {
            return -x.CompareTo(y);
        });
        SaveGame.Save<List<int>>("fengHongNum", dividendlist);
        SaveGame.Save<List<int>>("fengHongId", iDlist);
        SaveGame.Save<List<int>>("fengHongHead", headlist);
    }

    void AddOne()
    {
        dividendlist = SaveGame.Load<List<int>>("fengHongNum");
        iDlist = SaveGame.Load<List<int>>("fengHongId");
        headlist = SaveGame.Load<List<int>>("fengHongHead");
        dividendlist.Add(MyPigs);
        iDlist.Add(random.Next(1000000, 9000000));
        headlist.Add(random.Next(1, 21));

        SaveGame.Save<List<int>>("fengHongNum", dividendlist);
        SaveGame.Save<List<int>>("fengHongId", iDlist);
        SaveGame.Save<List<int>>("fengHongHead", headlist);
    }
    public bool haveP = false;
    List<int> dividendlist ;
    List<int> iDlist;

    List<int> headlist;

    public int haveFengHong
    {
        get
        {
            return PlayerPrefs.GetInt("haveFengHong", 0);
        }
        set
        {
            PlayerPrefs.SetInt("haveFengHong", value);
        }
    }




    public bool GetSectionHongbao(int id)
    {



        // Any stored value other than 0 counts as claimed; SetSectionHongbao stores 1.
        if (PlayerPrefs.GetInt("SectionHongbao"+id, 0)==0)
        {
            return false;
        }

        return true;

    }
    public void SetSectionHongbao(int id)
    {
        PlayerPrefs.SetInt("SectionHongbao" + id,1);

    }

    public DateTime HongBaoYuData = DateTime.MinValue;
  /// <summary>
  /// 获得10次登录红包
  /// </summary>
    public int taskLevel03 = 10;
    /// <summary>
    /// 获得10次打赏红包
    /// </summary>
    public int taskLevel5_1 = 10;
    public int sigins=7;
    /// <summary>
    /// 获得30次打赏
    /// </summary>
    public int taskLevel5_2= 30 ;
    public int sigins2 = 90 ;
}
