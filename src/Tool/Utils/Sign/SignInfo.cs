/*
 * SignInfo is the per-call result; SignInfoData is the saved start date, its set-once flag and the
 * checked-in days.
 */
using System;
using System.Collections.Generic;

namespace Tool.Utils.Sign
{
    public class SignInfo
    {
        public int SigninIndex;
        public bool IsHadSingin;
      
    }
    [Serializable]
    public class SignInfoData
    {
        public bool IsSetedStartTime;
        public DateTime StartTime;
        public Dictionary<DateTime, bool> mDic_Signin_state;

    }
}
