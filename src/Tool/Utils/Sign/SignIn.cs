/*
 * Keeps a player's daily check-in record and turns it into a slot in a repeating reward cycle. All
 * state is static: the constructor calls LoadData, which reads the saved record once, and later
 * instances reuse it. StartSignIn sets the cycle start date, AddSignIn and Retroactive mark days,
 * and GetSignInfo_order counts marked days while GetSignInfo_Skip counts calendar days. Nothing
 * reaches storage until SaveData is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Tool.Utils.Sign
{
    public class SignIn : ISignIn
    {
        static string LocalKeyBase = "GALLARIO_PUBLICK_GAME_";
        static SignIn mSignin;
        /// <summary>
        /// One result object reused by both getters, so a caller that keeps it sees it change on
        /// the next call.
        /// </summary>
        static SignInfo mSigninfo = new SignInfo();
        static SignInfoData mSignInfoData;


        public SignIn()
        {
            LoadData();
        }
        /// <summary>
        /// Counts recorded days, so missed days do not advance the cycle; the result runs from 1 to
        /// orderDistance. Example with orderDistance 7: nine days recorded including today gives 9
        /// % 7 = 2, and seven recorded with today not yet gives 8 % 7 = 1.
        /// </summary>
        public SignInfo GetSignInfo_order(int orderDistance)
        {

            DateTime nowTime = GameClock.GetGameTime.GetTimeSpan_day();
            if (mSignInfoData.mDic_Signin_state.ContainsKey(nowTime))
            {
                mSigninfo.IsHadSingin = true;
                mSigninfo.SigninIndex = mSignInfoData.mDic_Signin_state.Count % orderDistance;
                
            }
            else
            {
                mSigninfo.IsHadSingin = false;
                if (nowTime == mSignInfoData.StartTime)
                {
                    mSigninfo.SigninIndex = 1;
                }
                else
                {
                    mSigninfo.SigninIndex = (mSignInfoData.mDic_Signin_state.Count + 1) % orderDistance;
                }
                
            }

            // A remainder of 0 is the cycle's last slot: with orderDistance 7, 7 % 7 = 0 becomes
            // 7.
            if (mSigninfo.SigninIndex == 0)
            {
                mSigninfo.SigninIndex = orderDistance;
            }
            return mSigninfo;
        }

        /// <summary>
        /// Counts calendar days since StartTime, so missed days still advance the cycle. Example:
        /// start day 0, today day 9, orderDistance 7 gives (9 + 1) % 7 = 3 whether or not today is
        /// marked.
        /// </summary>
        public SignInfo GetSignInfo_Skip(int orderDistance,out List<int> noSignIndex)
        {
            DateTime nowTime = GameClock.GetGameTime.GetTimeSpan_day();

            //判断今天有没有签到
            if (mSignInfoData.mDic_Signin_state.ContainsKey(nowTime))
            {
                mSigninfo.IsHadSingin = true;
                if (nowTime == mSignInfoData.StartTime)
                {
                    mSigninfo.SigninIndex = 1;
                }
                else
                {
                    mSigninfo.SigninIndex = ((nowTime - mSignInfoData.StartTime).Days + 1) % orderDistance;
                }
             
            }
            else
            {
                mSigninfo.IsHadSingin = false;
                mSigninfo.SigninIndex = ((nowTime - mSignInfoData.StartTime).Days + 1)% orderDistance;
            }

            if(mSigninfo.SigninIndex == 0)
            {
                mSigninfo.SigninIndex = orderDistance;
            }
            noSignIndex = GetNoSignIndex(mSignInfoData.StartTime, nowTime, mSignInfoData.mDic_Signin_state,orderDistance);

            return mSigninfo;
        }

        /// <summary>
        /// 获取没有签到的下标
        /// 返回List里面的value 等于 签到的回滚列表的下标加1，方便UI这边的代码处理
        /// </summary>
        /// <param name="startTime"></param>签到的开始时间，是存到存档里面的时间
        /// <param name="today"></param>今天的时间
        /// <param name="mdic"></param>判断是否签到的字典
        /// <param name="orderDistance"></param>签到奖励的回滚间隔，比如7天的列表
        /// <returns></returns>
        private List<int> GetNoSignIndex(DateTime startTime,DateTime today,Dictionary<DateTime,bool> mdic,int orderDistance)
        {
            // Lists every slot in the current cycle window, except today, whose date has no key in
            // mdic. Keys are matched by exact DateTime equality, so they must be normalised the
            // same way as today.
            List<int> tempOut = new List<int>(7);

            int timeToday = (today - startTime).Days + 1;
            // Example: start day 0, today day 9, orderDistance 7 gives timeToday 10 and loopTime
            // 1, so the window holds days 7 to 13; on day 6 (timeToday 7) it is still days 0 to 6.
            // Today (i = 2, today's slot 3) is skipped, and other unmarked days, future ones
            // included, come back as i + 1.
            int loopTime = (timeToday - 1) / orderDistance;
            //最近的是第几轮滚动抽屉的时间
            DateTime tempDatetime = new DateTime(mSignInfoData.StartTime.Year,mSignInfoData.StartTime.Month,mSignInfoData.StartTime.Day).AddDays(loopTime * orderDistance);
            //新建一个列表，保存 这几天的时间
            List<DateTime> timeList = new List<DateTime>(7);
            for (int i = 0; i < orderDistance; i++)
            {
                timeList.Add(tempDatetime.AddDays(i));
            }
            for (int i = 0; i < timeList.Count; i++)
            {
                if (timeList[i] == today)
                {
                    continue;
                }
                if (!mdic.ContainsKey(timeList[i]))
                {
                    //返回的list里面的value = 签到的下标+1 ，方便外部使用

                    int d = i + 1;
                    tempOut.Add(d);
                }
            }
            return tempOut;
        }

        /// <summary>
        /// Moves only the start date; recorded days and IsSetedStartTime stay as they were.
        /// </summary>
        public void ReStartSignIn()
        {
            mSignInfoData.StartTime = GameClock.GetGameTime.GetTimeSpan_day();
        }

        public void Retroactive(DateTime dateTime)
        {
            DateTime nowTime = GameClock.GetGameTime.GetTimeSpan_day();
            // Only strictly past days can be back-dated. No lower bound is checked, so days before
            // StartTime are accepted.
            if (dateTime >= nowTime)
            {
                Debug.LogWarning("补签失败:补签日期大于当前日期");
                return;
            }
            AddSignIn(dateTime);



        }

        public void StartSignIn()
        {
            if (mSignInfoData.IsSetedStartTime)
            {
                Debug.LogWarning("已经设置过签到初始时间,如果需要更改,ReStartSignIn()");
                return;
            }

            DateTime nowDateTime = GameClock.GetGameTime.GetTimeSpan_day();
            mSignInfoData.StartTime = nowDateTime;
            mSignInfoData.IsSetedStartTime = true;

        }
        public void LoadData()
        {
            // Loads once per process, so later constructors reuse the in-memory record, unsaved
            // changes included.
            if (mSignInfoData != null)
            {
                return;
            }
            mSignInfoData = BayatGames.SaveGamePro.SaveGame.Load<SignInfoData>(GetLocakKey("SigninInfo"));
            // A missing save starts an empty record and a missing dictionary is created, so
            // callers can rely on mDic_Signin_state being non-null.
            if (mSignInfoData == null)
            {
                mSignInfoData = new SignInfoData();
            }
            if (mSignInfoData.mDic_Signin_state == null)
            {
                mSignInfoData.mDic_Signin_state = new Dictionary<DateTime, bool>();
            }


        }
        public void AddSignIn(DateTime time)
        {
            mSignInfoData.mDic_Signin_state.AddData(time.GetTimeSpan_day(), true);
        }
        public void SaveData()
        {
            // Writes the whole record under the prefixed key; changes are lost unless this runs.
            BayatGames.SaveGamePro.SaveGame.Save<SignInfoData>(GetLocakKey("SigninInfo"), mSignInfoData);
        }
        private static string GetLocakKey(string key)
        {
            return LocalKeyBase + key;
        }
    }
}
