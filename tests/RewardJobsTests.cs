/*
 * Reward jobs (JOBS.md 11 withdraw, 12 red-envelope rain, 13 compound, 14 sign-in, 15 lucky
 * wheel, 16 dividend) and the rules they rest on (51 HongbaoInfo: grades, envelope amounts,
 * dividend lists; withdraw history, wheel prize by slot, daily roll-over).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BayatGames.SaveGamePro;
using ETModel;
using UnityEngine;
using Util;
using Xunit;

/// <summary>
/// Each test writes the saved keys it needs through PlayerPrefs before calling Start, then checks
/// the outcome in the Screen text, in the Info and Hongbao fields, and in the lists SaveGame keeps.
/// </summary>
public class RewardJobsTests : GameTest
{
    /// <summary>
    /// The property reads the singleton again on every access, so it always gives the instance in
    /// use after Start.
    /// </summary>
    static HongbaoInfo Hongbao => Singleton<MyGameInfo>.Instance.hongbaoInfo;

    // Saved state of a player past the first envelope (the game opens on MainView); with date
    // keys, of a returning player whose last run saved them a day ago.
    static void Returning(params string[] yesterdayKeys)
    {
        // This is set on every call, even when no date keys are passed.
        PlayerPrefs.SetInt("haveNewHongbao", 1);
        // With no keys the loop does nothing, so only the envelope flag above is saved.
        foreach (var key in yesterdayKeys)
        {
            PlayerPrefs.SetInt("fristLogin", 1);
            // Each key gets this moment minus one day, written in the current culture's default
            // DateTime format.
            PlayerPrefs.SetString(key, DateTime.Now.AddDays(-1).ToString());
        }
    }

    // The text of the first object name shown after window win's line.
    static string Text(string win, string name)
    {
        // The leading newline lets a window named on the very first line of Screen still match
        // "\n" + win.
        string screen = "\n" + Screen;
        // If the window is absent, IndexOf gives -1 and Substring throws, so the test fails at
        // this point.
        string part = screen.Substring(screen.IndexOf("\n" + win));
        // The first match after the window's line wins. A missing name can therefore return text
        // from a later window. When nothing matches at all, Groups[1].Value is the empty string.
        return Regex.Match(part, "text " + Regex.Escape(name) + " \"([^\"]*)\"").Groups[1].Value;
    }

    static float Amount(string text)
    {
        // The first run of digits and dots is taken, so "0.00元已存入" gives 0. The invariant culture
        // keeps the dot as the decimal separator on any machine. Text with no digits makes
        // float.Parse throw.
        return float.Parse(Regex.Match(text, @"[\d.]+").Value, System.Globalization.CultureInfo.InvariantCulture);
    }

    [Fact]
    public void WithdrawPaysTheFirstTierAndGreysIt()
    {
        Returning();
        PlayerPrefs.SetInt("lockLevel", 10);
        Start();
        WeChatContral.Instance.Pays = true;
        // Logged in with no withdrawal yet, the history answers {}.
        WeChatContral.Instance.mWexinIsLogin.Value = true;
        Do("click MainView btnWithDraw");
        Assert.Contains("WithdrawView [c1=0]", Screen);
        Assert.Matches("text n1 \"恭喜ID:\\d{6}提现(100|150|200)元\"", Screen);
        Do("click WithdrawView btnWithdraw");
        Assert.Equal("提现已提交，请注意微信消息！", Text("WithdrawView", "n56"));
        // Only the paid tier moves the page on.
        Assert.Contains("WithdrawView [c1=1]", Screen);
        // A second later the history from the stand-in settles the tiers: 0.3 done, 0.5 next.
        Do("wait 1.5");
        // History key "1" now counts one paid withdrawal.
        Assert.Equal(1, Info.GetWithdrawHistory("1"));
        Assert.Contains("WithdrawView [c1=1]", Screen);
        Assert.Contains("button btn0.3 grayed untouchable", Screen);
        // The newline right after the name means no flags follow it: btn0.4 is neither grayed nor
        // untouchable.
        Assert.Contains("button btn0.4\n", Screen);
        Assert.DoesNotContain("group group1", Screen);
    }

    [Fact]
    public void WithdrawTiersFollowTheSavedHistoryAndConditions()
    {
        Returning();
        PlayerPrefs.SetInt("lockLevel", 10);
        Start();
        Do("click MainView btnWithDraw\nclick WithdrawView btnWithdraw");
        // WeChatContral.Instance.Pays is not set in this test, unlike the one above, and the
        // result is a failure message.
        Assert.Equal("提现失败！", Text("WithdrawView", "n56"));
        // The button stays locked while the message shows. The 1.6 s wait below is what unlocks it
        // again.
        Assert.Contains("button btnWithdraw untouchable", Screen);
        Do("wait 1.6");
        Assert.DoesNotContain("group group1", Screen);
        Assert.DoesNotContain("btnWithdraw untouchable", Screen);
        // Back over MainView only closes; each show rebuilds the tiers from the history keys.
        Do("click WithdrawView btnBack");
        Assert.DoesNotContain("WithdrawView", Screen);
        // "1tx" is the same saved key the first test expects after a paid 0.3 withdrawal.
        PlayerPrefs.SetInt("1tx", 1);
        Do("click MainView btnWithDraw");
        Assert.Contains("WithdrawView [c1=1]", Screen);
        // "\\n" in the C# literal is a backslash followed by n, so the screen text holds those two
        // characters, not a line break.
        Assert.Equal("1.通关10关：\\n目前0/10", Text("WithdrawView", "txtCondition0.5-1"));
        Assert.Equal("2.连续登陆7天：\\n目前1/7", Text("WithdrawView", "txtCondition0.5-2"));
        Do("click WithdrawView btnWithdraw");
        Assert.Equal("余额不足，继续游戏，赚取红包！", Text("WithdrawView", "n56"));
        Do("wait 1.6\nclick WithdrawView btnBack");
        // Taken with the asserts below, "3tx" greys btn0.4 and "2tx" greys btn0.5. The key numbers
        // do not follow the button order.
        PlayerPrefs.SetInt("3tx", 1);
        Do("click MainView btnWithDraw");
        Assert.Contains("WithdrawView [c1=3]", Screen);
        Assert.Contains("button btn0.4 grayed untouchable", Screen);
        Assert.Contains("button btn0.5\n", Screen);
        Do("click WithdrawView btnBack");
        PlayerPrefs.SetInt("2tx", 1);
        Do("click MainView btnWithDraw");
        Assert.Contains("button btn0.5 grayed untouchable", Screen);
    }

    // A tier button selects its page of c1: the 0.5 tier, not yet open, asks for its conditions.
    [Fact]
    public void WithdrawTierButtonSelectsItsTier()
    {
        Returning();
        PlayerPrefs.SetInt("lockLevel", 10);
        Start();
        // Log returns what was logged during these clicks. The check below confirms that no
        // withdrawal call was reached.
        string log = Log(() => Do("click MainView btnWithDraw\nclick WithdrawView btn0.5\nclick WithdrawView btnWithdraw"));
        Assert.Contains("WithdrawView [c1=2]", Screen);
        Assert.Equal("完成提现条件后可提现!", Text("WithdrawView", "n56"));
        Assert.DoesNotContain("WeChatContral.Withdraw", log);
    }

    // Withdraw opened in a level whose clock runs out behind it: GameView closes, FailView opens.
    static void WithdrawOverAFailedLevel(int keys)
    {
        Returning();
        // lockLevel and lock2 both give level 2. This is the value the "目前2/10" progress text
        // below shows.
        PlayerPrefs.SetInt("lockLevel", 2);
        PlayerPrefs.SetInt("lock2", 1);
        PlayerPrefs.SetInt("keys", keys);
        Start();
        // The withdraw window is opened from GameView, so the level keeps running behind it.
        Do("click MainView btnPlay\ntap 0 1\nclick GameView btnWithDraw");
        Assert.Equal("通过10关:\\n目前2/10", Text("WithdrawView", "txtTongguo"));
        Do("click WithdrawView btnWithdraw");
        Assert.Equal("完成提现条件后可提现!", Text("WithdrawView", "n56"));
        // Eleven seconds is long enough for the level's clock to run out while WithdrawView stays
        // open.
        Do("wait 11");
        Assert.Contains("FailView", Screen);
    }

    [Fact]
    public void WithdrawBackOpensBoxViewAtThreeKeys()
    {
        // Three saved keys are the case that sends back to BoxView instead of FailView.
        WithdrawOverAFailedLevel(3);
        Do("click WithdrawView btnBack");
        Assert.Contains("BoxView", Screen);
        Assert.DoesNotContain("WithdrawView", Screen);
    }

    [Fact]
    public void WithdrawBackAfterAWinOpensWinView()
    {
        // With zero keys the BoxView case above is not taken.
        WithdrawOverAFailedLevel(0);
        // The flag a won level keeps until its rewards are taken.
        Info.isWining = true;
        Do("click WithdrawView btnBack");
        // WinView scores the level, then plays on to the next one.
        Assert.Equal(3, Info.GetLevelStar(2));
        // The player started with zero keys, so the win added exactly one.
        Assert.Equal(1, Info.keys);
        Assert.Equal(3, Info.currLevel);
        Assert.Contains("GameView", Screen);
    }

    [Fact]
    public void RainCatchPaysHalfAnEnvelopeAndStartsTheCooldown()
    {
        Returning();
        Start();
        // A second touch of the same envelope catches nothing more.
        Do("click MainView btnHBRain\nwait 3\nclick HongBaoRainView HongBaoIcon\nclick HongBaoRainView HongBaoIcon");
        Assert.Equal("已接到红包1个", Text("HongBaoRainView", "txtNum"));
        // Eight more seconds end the rain and open ObtainView with the amount caught.
        Do("wait 8");
        // Grade 1 envelopes are 1.00-3.00, so half of one is 0.50-1.50.
        float got = Amount(Text("ObtainView", "txtGet2"));
        Assert.InRange(got, 0.5f, 1.5f);
        // The third argument compares to two decimal places, the precision the text shows.
        Assert.Equal(got, Info.Golds, 2);
        Assert.DoesNotContain("HongBaoRainView", Screen);
        // One run was used from the day's count, leaving 2. This matches the "剩余次数：2" text after
        // the cooldown.
        Assert.Equal(2, Info.TodayRedRun);
        // Right after the run the countdown reads between 01:40 and 01:59. The 110 s wait below
        // outlasts it.
        Assert.Matches("01:[45]\\d", Text("MainView", "txtHbTime"));
        Assert.Contains("button btnHBRain untouchable", Screen);
        Do("wait 110");
        Assert.Equal("剩余次数：2", Text("MainView", "txtHbTime"));
        Assert.Contains("button btnHBRain\n", Screen);
    }

    [Fact]
    public void RainWithoutCatchesPaysNothingAndTheLastRunEndsTheDay()
    {
        Returning();
        // With a single run left, this run ends the day.
        PlayerPrefs.SetInt("TodayRedRun", 1);
        Start();
        Do("click MainView btnHBRain\nwait 11");
        // No envelopes were touched, so the amount is 0.00 and no gold is added.
        Assert.Equal("0.00元已存入", Text("ObtainView", "txtGet2"));
        Assert.Equal(0, Info.Golds);
        Assert.Equal("明日再来!", Text("MainView", "txtHbTime"));
        Assert.DoesNotContain("graph hintRain", Screen);
        // With no runs left, pressing the button again opens no rain view.
        Do("click ObtainView btnGet\nclick MainView btnHBRain\nwait 3");
        Assert.DoesNotContain("HongBaoRainView", Screen);
        Assert.Equal(0, Info.TodayRedRun);
    }

    [Fact]
    public void CompoundSpendsFivePartsForAPigAndShowsTheBoard()
    {
        Returning();
        // Only parts 1 to 4 are saved (i < 5), one short of the five the button needs.
        for (int i = 1; i < 5; i++)
        {
            PlayerPrefs.SetInt("anim" + i, 1);
        }
        Start();
        Do("click MainView btnCompound");
        // With four parts the button stays grayed.
        Assert.Contains("button btnCompound grayed untouchable", Screen);
        // The fifth part comes in; the view counts again when shown.
        Do("click CompoundView btnBack");
        PlayerPrefs.SetInt("anim5", 1);
        Do("click MainView btnCompound\nclick CompoundView btnCompound\nwait 2");
        Assert.Contains("AcquirePigView", Screen);
        // After compounding, part 5's count is spent down to zero, and part 1's is too (below).
        Assert.Equal("0", Text("CompoundView", "txt5"));
        Assert.Equal(0, Hongbao.GetAnimNum(1));
        Assert.Equal(1, Hongbao.MyPigs);
        // The first pig's dividend starts tomorrow: MainView counts down to it.
        Assert.Equal(1, Hongbao.haveFengHong);
        Do("click AcquirePigView btnGo\nwait 1");
        Assert.Equal("1", Text("DividendView", "txtMyPig"));
        // The player's row shows the player's id and head.
        Assert.Contains("text txtID \"" + Hongbao.PlayerID + "\"", Screen);
        // Exactly one object named loder shows image 0, with nothing after it on its line.
        Assert.Single(Regex.Matches(Screen, "loder ui://MainPanel/0\n"));
        Assert.Contains("可领取分红", Text("MainView", "txtfh"));
    }

    [Fact]
    public void SignInDayThreeCreditsCashPartAndSpinOncePerDay()
    {
        // SignData dated yesterday makes today's sign-in claimable.
        Returning("SignData");
        // SignNum 2 means days 1 and 2 are already claimed. list/2 is the third entry of the
        // zero-based list.
        PlayerPrefs.SetInt("SignNum", 2);
        Start();
        Do("click MainView btnSigin\nclick SignInView list/2/btnGet");
        Assert.Contains("GetPropView", Screen);
        Assert.Equal(3, Info.SignNum);
        // The test saves no gold, and the payout falls in the 1.00–3.00 range shown for grade 1 in
        // CoinGradesSetEnvelopeAmounts.
        Assert.InRange(Info.Golds, 1f, 3f);
        // The shown amount is the credited gold formatted to two decimals.
        Assert.Equal("+" + Info.Golds.ToString("f2") + "元", Text("GetPropView", "txt1"));
        Assert.Equal(1, Hongbao.GetAnimNum(2));
        Assert.Equal(2, Info.panNum);
        Do("click GetPropView btnGet\nclick MainView btnSigin");
        // Three haveGet loaders: days 1, 2 and 3 are claimed.
        Assert.Equal(3, Regex.Matches(Screen, "loader haveGet").Count);
        // Claimed today: day 4 waits for tomorrow (bg2 marks the claimable day).
        Assert.DoesNotContain("ui://MainPanel/bg2", Screen);
    }

    [Fact]
    public void SignInDaySevenGivesSkinAndPigAndOpensItself()
    {
        Returning("SignData");
        // SignNum 6 leaves only day 7, at list/6.
        PlayerPrefs.SetInt("SignNum", 6);
        // At the withdraw level MainView opens the sign-in by itself on a new day.
        PlayerPrefs.SetInt("lockLevel", 10);
        Start();
        // btnSigin is never clicked; SignInView opens without it.
        Do("click SignInView list/6/btnGet");
        Assert.Contains("loader loder2 ui://MainPanel/7", Screen);
        Assert.Contains("loader loder3 ui://MainPanel/0", Screen);
        Assert.InRange(Info.Golds, 5f, 15f);
        Assert.True(Info.HaveSkin("7"));
        Assert.Equal(1, Hongbao.MyPigs);
        Do("click GetPropView btnGet");
        // The skin is new, so closing GetPropView leads on to NewSkinView.
        Assert.Contains("NewSkinView", Screen);
    }

    [Fact]
    public void SignInSkinAlreadyOwnedGivesAHint()
    {
        Returning("SignData");
        PlayerPrefs.SetInt("SignNum", 6);
        // Key "7" is saved as 1, so Info.HaveSkin("7") would already hold before the claim.
        PlayerPrefs.SetInt("7", 1);
        Start();
        int hints = Info.HaveHints;
        Do("click MainView btnSigin\nclick SignInView list/6/btnGet");
        Assert.Contains("loader loder2 ui://MainPanel/hint", Screen);
        Assert.Equal(hints + 1, Info.HaveHints);
    }

    // Closes whatever prize window a wheel slot opened.
    static void ClosePrize()
    {
        // Windows are closed in this order, and Screen is read again before each one. A
        // DividendView that AcquirePigView btnGo opens is therefore closed by the last entry.
        foreach (var close in new[] { "ObtainView btnGet", "GetPropView btnGet", "NewSkinView btnLater", "AcquirePigView btnGo", "DividendView btnBack" })
        {
            // This is a plain substring test on the window name, the part before the space.
            if (Screen.Contains(close.Split(' ')[0]))
            {
                Do("click " + close);
            }
        }
    }

    [Fact]
    public void WheelFreeThenVideoSpinCountTowardTheGift()
    {
        Returning();
        Start();
        Do("click MainView btnTurntable");
        // The free-spin button shows "1".
        Assert.Contains("button btnStartFree \"1\"", Screen);
        Assert.Equal("再抽5次可以领奖", Text("TurntableView", "txtGit"));
        Do("click TurntableView btnStartFree\nwait 5");
        Assert.Matches("\n(ObtainView|GetPropView|NewSkinView|AcquirePigView)", Screen);
        // panNum is 0 after the free spin, so the next spin is the btnStart one.
        Assert.Equal(0, Info.panNum);
        Assert.Contains("button btnStart \"再来一次\"", Screen);
        Assert.Contains("image imgTime1", Screen);
        ClosePrize();
        Do("click TurntableView btnStart\nwait 5");
        // One free spin plus one btnStart spin count 2. That leaves 5 − 2 = 3 before the gift, as
        // the text shows.
        Assert.Equal(2, Info.TurntableNum);
        Assert.Equal("再抽3次可以领奖", Text("TurntableView", "txtGit"));
    }

    [Fact]
    public void VideoSpinLeavesTheSpinALuckyVideoGrants()
    {
        Returning();
        // With panNum at zero, the btnStart spin below is the only kind used before the lucky
        // grant.
        PlayerPrefs.SetInt("panNum", 0);
        PlayerPrefs.SetInt("lockLevel", 2);
        Start();
        Do("click MainView btnTurntable\nclick TurntableView btnStart\nwait 5");
        ClosePrize();
        // The btnStart spin leaves panNum at 0.
        Assert.Equal(0, Info.panNum);
        // The 11.5 s wait lets the level time out to FailView. btnLucky then brings back a free
        // spin showing "1".
        Do("click TurntableView btnBack\nclick MainView btnPlay\ntap 0 1\nwait 11.5\nclick FailView btnLucky");
        Assert.Contains("button btnStartFree \"1\"", Screen);
    }

    // The skin slot shows the hint once skin 6 is owned, and pays one.
    [Fact]
    public void WheelSkinSlotGivesAHintOnceItsSkinIsOwned()
    {
        Returning();
        // Key "6" marks skin 6 as owned before the game starts.
        PlayerPrefs.SetInt("6", 1);
        // 500 free spins keep the loop from running out before slot 8 comes up.
        PlayerPrefs.SetInt("panNum", 500);
        Start();
        Do("click MainView btnTurntable");
        Assert.Contains("loader loder8 ui://MainPanel/hint", Screen);
        int hints;
        // Each pass first closes the previous prize, then records the hint count, so the count
        // holds the value just before the winning spin.
        do
        {
            ClosePrize();
            hints = Info.HaveHints;
        }
        // Spins until the wheel stops on slot 8 (index 7), one spin in 22 on average.
        while (!Regex.IsMatch(Log(() => Do("click TurntableView btnStartFree\nwait 5")), @"(?m)^7\r?$"));
        // The owned skin turns slot 8 into GetPropView with a hint.
        Assert.Contains("GetPropView", Screen);
        Assert.Equal(hints + 1, Info.HaveHints);
        Assert.False(Info.HaveSkin("0"));
        // currSkin stays 1 after the spin.
        Assert.Equal(1, Info.currSkin);
    }

    [Fact]
    public void WheelPaysThePrizeOfTheSlotItStopsOn()
    {
        Returning();
        // Six free spins: loop passes 0–5 use them, and pass 6 takes the gift.
        PlayerPrefs.SetInt("panNum", 6);
        Start();
        Do("click MainView btnTurntable");
        // Each pass snapshots gold, hints, pigs and skin 6 before its spin, so the switch can
        // check the prize as a difference.
        for (int spin = 0; spin < 7; spin++)
        {
            float golds = Info.Golds;
            int hints = Info.HaveHints, pigs = Hongbao.MyPigs;
            bool skin = Info.HaveSkin("6");
            // Five spins earn the gift, and a sixth keeps it; it draws a prize the same way.
            if (spin >= 5)
            {
                Assert.Equal("点击领取神秘礼物！", Text("TurntableView", "txtGit"));
            }
            string log = Log(() => Do(spin < 6 ? "click TurntableView btnStartFree\nwait 5" : "click TurntableView btnGetGit"));
            if (spin == 6)
            {
                // Taking the gift resets the spin count to zero.
                Assert.Equal(0, Info.TurntableNum);
            }
            // The slot is the logged digit plus one. For example, a logged "2" gives slot 3, which
            // is a cash slot.
            int slot = int.Parse(Regex.Match(log, @"(?m)^(\d)\r?$").Groups[1].Value) + 1;
            string screen = Screen;
            switch (slot)
            {
                case 1: case 3: case 7:
                    // Cash, slot 1 paid double: grade 1 envelopes are 1.00-3.00.
                    Assert.Contains("ObtainView", screen);
                    // With the 1.00–3.00 envelope range at this gold, slot 1's double pays
                    // 2.00–6.00. The 0.01 margins absorb float rounding.
                    Assert.InRange(Info.Golds - golds, slot == 1 ? 1.99f : 0.99f, slot == 1 ? 6.01f : 3.01f);
                    break;
                case 2: case 5:
                    Assert.Contains("GetPropView", screen);
                    // Slot 2 gives two hints and slot 5 gives one.
                    Assert.Equal(hints + (slot == 2 ? 2 : 1), Info.HaveHints);
                    break;
                case 4:
                    Assert.Contains("AcquirePigView", screen);
                    Assert.Equal(pigs + 1, Hongbao.MyPigs);
                    break;
                case 8:
                    // Skin 6, or a hint once it is owned.
                    Assert.Contains(skin ? "GetPropView" : "NewSkinView", screen);
                    Assert.True(Info.HaveSkin("6"));
                    // An owned skin turns the prize into one hint. A new skin leaves hints
                    // unchanged.
                    Assert.Equal(hints + (skin ? 1 : 0), Info.HaveHints);
                    break;
                default:
                    // Slot 6 is not among the cases, so landing there fails the test.
                    Assert.Fail("slot " + slot);
                    break;
            }
            ClosePrize();
        }
        // All six free spins were used, bringing panNum from 6 to 0.
        Assert.Equal(0, Info.panNum);
    }

    [Fact]
    public void DividendClaimedOnMainViewThenCountsDownToMidnight()
    {
        // DividendData dated yesterday, with one pig saved, makes yesterday's dividend claimable
        // at start.
        Returning("DividendData");
        PlayerPrefs.SetInt("MyPigs", 1);
        Start();
        Assert.Equal("昨日分红已到账", Text("MainView", "txtfh"));
        // The 0.6 s wait lets ObtainView show the amount.
        Do("click MainView btnGet\nwait 0.6");
        float got = Amount(Text("ObtainView", "txtGet2"));
        Assert.InRange(got, 1f, 3f);
        Assert.Equal(got, Info.Golds, 2);
        Assert.Equal(1, Hongbao.haveFengHong);
        Do("click ObtainView btnGet\nwait 1.1");
        // No btnGet is left anywhere: ObtainView is closed, and MainView no longer offers the
        // claim.
        Assert.DoesNotContain("button btnGet", Screen);
        // The brackets of the color markup are escaped, so they match literally.
        Assert.Matches("还剩\\[color=#FF0000\\]\\d\\d:\\d\\d:\\d\\d\\[/color\\]可领取分红", Text("MainView", "txtfh"));
    }

    [Fact]
    public void NewDayRollsOverEarningsPigsRunsAndTheSignInCycle()
    {
        Returning("DividendData", "SignData");
        PlayerPrefs.SetFloat("dayEarnings", 300);
        PlayerPrefs.SetFloat("HistoryEarnings", 1000);
        PlayerPrefs.SetInt("AllPigs", 40);
        PlayerPrefs.SetInt("DayPigs", 10);
        PlayerPrefs.SetInt("TodayRedRun", 0);
        PlayerPrefs.SetInt("TodayLevel", 5);
        PlayerPrefs.SetInt("SignNum", 7);
        PlayerPrefs.SetInt("haveFengHong", 1);
        Start();
        // Yesterday's 300 is added to the history: 1000 + 300 = 1300.
        Assert.Equal(1300, Hongbao.HistoryEarnings, 2);
        Assert.Equal(300, Hongbao.lastEarnings);
        Assert.InRange(Hongbao.dayEarnings, 200, 500);
        // Yesterday's 10 day pigs join the total: 40 + 10 = 50.
        Assert.Equal(50, Hongbao.AllPigs);
        int day = Hongbao.DayPigs;
        Assert.InRange(day, 5, 48);
        Assert.Equal(3, Info.TodayRedRun);
        Assert.Equal(0, Info.TodayLevel);
        // Yesterday's SignData makes the login count 2.
        Assert.Equal(2, Info.LoginNum);
        // SignNum 7 finished the seven-day cycle, so it restarts at 0.
        Assert.Equal(0, Info.SignNum);
        Assert.Equal(0, Hongbao.haveFengHong);
        Assert.Equal("剩余次数：3", Text("MainView", "txtHbTime"));
        // The board: equal shares of DayPigs/20 rounded up, as many as cover the day's pigs.
        var board = SaveGame.Load<List<int>>("fengHongNum");
        // Integer ceiling of day / 20. For example, 45 pigs give (45 + 19) / 20 = 3.
        int share = (day + 19) / 20;
        Assert.All(board, n => Assert.Equal(share, n));
        // Ceiling of day / share rows. For example, (45 + 3 − 1) / 3 = 15 rows of 3, matching the
        // list checked in the next test.
        Assert.Equal((day + share - 1) / share, board.Count);
        Do("click MainView btnDividend");
        Assert.Equal("1300", Text("DividendView", "txtHistory"));
        Assert.Equal("50", Text("DividendView", "txtAllPig"));
        // The view shows at most 20 DividendItem rows, even if the board holds more.
        Assert.Equal(Math.Min(board.Count, 20), Regex.Matches(Screen, "com DividendItem").Count);
    }

    [Fact]
    public void CoinGradesSetEnvelopeAmounts()
    {
        Start();
        // The pairs check each grade boundary. 39.99 is still grade 1, and 40 starts grade 2.
        // 99.49 is grade 10, and 99.5 is grade 11. A negative gold of −1 lands in grade 11.
        var grades = new (float gold, int grade)[] { (0, 1), (39.99f, 1), (40, 2), (85, 6), (88, 7), (99.49f, 10), (99.5f, 11), (-1, 11) };
        foreach (var (gold, grade) in grades)
        {
            // Each assignment is checked against Hongbao.grade right away, which tracks the new
            // gold.
            Info.Golds = gold;
            Assert.Equal(grade, Hongbao.grade);
        }
        Info.Golds = 0;
        for (int i = 0; i < 50; i++)
        {
            float amount = Hongbao.GetHongbao();
            Assert.InRange(amount, 1f, 3f);
            // The amount has at most two decimals, compared to four places.
            Assert.Equal(Math.Round(amount, 2), amount, 4);
            Assert.InRange(Hongbao.GetHongbaoHalf(), 0.5f, 1.5f);
        }
        // Grade 7 pays a fixed cent; half of the last grade's cent stays a cent.
        Info.Golds = 88;
        // At 88 gold (grade 7) the envelope is exactly one cent.
        Assert.Equal(0.01f, Hongbao.GetHongbao());
        Info.Golds = 99.5f;
        Assert.Equal(0.01f, Hongbao.GetHongbaoHalf());
    }

    [Fact]
    public void DividendListsShareTheDayPigsAndStopAtTwentyOneRows()
    {
        Start();
        // 45 pigs give a share of 3, so 15 rows of 3 are expected.
        Hongbao.DayPigs = 45;
        Hongbao.UpdateDividendList();
        Assert.Equal(Enumerable.Repeat(3, 15), SaveGame.Load<List<int>>("fengHongNum"));
        // A new pig joins today's pigs and is added to the end of the saved board.
        Hongbao.MyPigs = 2;
        Assert.Equal(47, Hongbao.DayPigs);
        var board = SaveGame.Load<List<int>>("fengHongNum");
        Assert.Equal(16, board.Count);
        Assert.Equal(2, board.Last());
        Assert.Equal(16, SaveGame.Load<List<int>>("fengHongId").Count);
        // 400 pigs give a share of (400 + 19) / 20 = 20, and 400 / 20 = 20 rows. The player's row
        // of 2 makes 21, which sorts last.
        Hongbao.DayPigs = 400;
        Hongbao.UpdateDividendList();
        board = SaveGame.Load<List<int>>("fengHongNum");
        Assert.Equal(21, board.Count);
        Assert.Equal(board.OrderByDescending(n => n), board);
        Assert.Equal(2, board.Last());
        Assert.Equal(21, SaveGame.Load<List<int>>("fengHongHead").Count);
        // Every saved head number is between 1 and 20.
        Assert.All(SaveGame.Load<List<int>>("fengHongHead"), h => Assert.InRange(h, 1, 20));
    }
}
