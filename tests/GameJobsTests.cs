/*
 * One short test a job of the game (JOBS.md 1-18), started as the start program starts it and
 * driven by the typed commands a user gives; then the rules those jobs rest on.
 * Here: 1 Start, 2 Timed coins, 3 Play, 4 Tap to clear, 5 Win (envelopes, WinView, BoxView,
 * GetPropView, SectionView, stars and unlocks), 6 Fail, 52 MyGameManager interstitial params.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Util;
using Xunit;

/// <summary>
/// Each test sets up player prefs or fields of Info, starts the game, and feeds newline-separated
/// commands to Do. It then reads Screen, which lists each open window as an unindented header line
/// followed by its indented element lines.
/// </summary>
public class GameJobsTests : GameTest
{
    /// <summary>
    /// Saves these player prefs as an earlier run left them, then starts the game.
    /// </summary>
    static void StartWith(params (string key, int value)[] prefs)
    {
        // The prefs are written before Start runs, so the game sees them on its first frame, as if
        // a previous session had saved them.
        foreach (var (key, value) in prefs)
        {
            PlayerPrefs.SetInt(key, value);
        }
        Start();
    }

    /// <summary>
    /// The lines of one open window in the screen ("" when it is not open).
    /// </summary>
    static string View(string name)
    {
        // Where walks the lines once, in order, and this flag carries over from line to line. An
        // unindented line is a window header: it switches capture on only when it is exactly name
        // or starts with name plus a space, so "Main" does not match "MainView". Indented lines
        // follow the last header's setting. For "GameView\n  a\nMainView\n  b\n", View("MainView")
        // gives "MainView\n  b\n". The empty piece after the final \n is unindented and matches
        // nothing, so it adds no stray line.
        bool inside = false;
        return string.Concat(Screen.Split('\n').Where(line =>
        {
            if (!line.StartsWith(" "))
            {
                inside = line == name || line.StartsWith(name + " ");
            }
            return inside;
        }).Select(line => line + "\n"));
    }

    // Clears the blocker and drops the man into the water; the envelope opens a second later.
    const string Win = "tap 0 1\ntrigger Limb0 Water\nwait 1.1";

    [Fact]
    public void StartOpensTheFirstLevelOverMainView()
    {
        // The first launch skips MainView and goes straight into level 1, with a 9-second timer
        // and the blocker in place.
        Start();
        Assert.StartsWith("GameView", Screen);
        Assert.Contains("text txtTime \"9秒\"", Screen);
        Assert.Contains("ClickDestory1", Screen);
        Assert.Equal(1, Singleton<MyGameInfo>.Instance.currLevel);
        Assert.True(GameClock.ServerTimeSuccess.Value);
    }

    [Fact]
    public void TimedCoinsCountAMinuteAndOpenAnEnvelope()
    {
        StartWith(("haveNewHongbao", 1));
        // Before a minute has passed, the counter is 0 and collecting opens no ObtainView.
        Do("click MainView GetGold");
        Assert.Equal("", View("ObtainView"));
        Do("wait 60");
        Assert.Contains("text txtGetGold \"1\"", View("MainView"));
        // Collecting at 1 resets the counter to 0 and opens ObtainView with the double button,
        // counting one collection in goldsTimes.
        Do("click MainView GetGold");
        Assert.Contains("text txtGetGold \"0\"", View("MainView"));
        Assert.Contains("button btnDouble", View("ObtainView"));
        Assert.Equal(1, Info.goldsTimes);
        Assert.True(Info.Golds > 0);
    }

    [Fact]
    public void TimedCoinsCountFromTheLastCollectAndStopAtSixty()
    {
        // The last collection is saved as local time 59 minutes ago, written in the current
        // culture's format, so the counter already reads 59 at start.
        PlayerPrefs.SetString("getTime", DateTime.Now.AddMinutes(-59).ToString());
        StartWith(("haveNewHongbao", 1));
        Assert.Contains("text txtGetGold \"59\"", View("MainView"));
        Do("wait 60");
        Assert.Contains("text txtGetGold \"60\"", View("MainView"));
        // Another minute past the cap still reads 60; img11 is checked for alongside the capped
        // counter.
        Do("wait 60");
        Assert.Contains("text txtGetGold \"60\"", View("MainView"));
        Assert.Contains("image img11", View("MainView"));
    }

    [Fact]
    public void PlayGoesToTheNextUnlockedLevelElseReplays()
    {
        // lock2 set to 1 makes level 2 the one Play goes to.
        StartWith(("haveNewHongbao", 1), ("lock2", 1));
        Do("click MainView btnPlay");
        Assert.Equal(2, Info.currLevel);
        Assert.Contains("text txtTime \"9秒\"", View("GameView"));
        // Leaving through the More menu's home button closes GameView, and playing again stays on
        // level 2 rather than moving on.
        Do("click GameView btnMore\nclick GameView NavigationView/btnHome");
        Assert.Equal("", View("GameView"));
        Do("click MainView btnPlay");
        Assert.Equal(2, Info.currLevel);
        Assert.Contains("ClickDestory1", Screen);
    }

    [Fact]
    public void TapClearsTheBlockerAndStartsTheCountdown()
    {
        StartWith(("haveNewHongbao", 1), ("lockLevel", 2));
        // A tap at (3, 3) misses the blocker, which stays on screen, and it does not start the
        // countdown either.
        Do("click MainView btnPlay\ntap 3 3");
        Assert.Contains("ClickDestory1", Screen);
        // After the blocker is cleared, one second of waiting takes the timer from 9秒 to 8秒.
        Do("tap 0 1\nwait 1");
        Assert.DoesNotContain("ClickDestory1", Screen);
        Assert.Contains("text txtTime \"8秒\"", View("GameView"));
    }

    [Fact]
    public void FirstTapOfLevelOneOnlyHidesTheFinger()
    {
        Start();
        Assert.Contains("HintFinger", Screen);
        // In level 1 the first tap removes both the finger hint and the blocker, yet two seconds
        // later the timer still reads 9秒.
        Do("tap 0 1\nwait 2");
        Assert.DoesNotContain("HintFinger", Screen);
        Assert.DoesNotContain("ClickDestory1", Screen);
        Assert.Contains("text txtTime \"9秒\"", View("GameView"));
    }

    [Fact]
    public void WinPaysTheFreeFirstEnvelopeThenGoesToTheNextLevel()
    {
        Start();
        Do(Win);
        // The first envelope shows groupNew and has no close button.
        Assert.Contains("group groupNew", View("OpenHongbaoView"));
        Assert.DoesNotContain("btnClose", View("OpenHongbaoView"));
        Do("click OpenHongbaoView btnOpen");
        Assert.Contains("button btnGet", View("ObtainView"));
        // The first envelope offers only btnGet, no double, and pays 18.88, compared to two
        // decimals.
        Assert.DoesNotContain("btnDouble", View("ObtainView"));
        Assert.Equal(18.88f, Info.Golds, 2);
        Do("click ObtainView btnGet");
        Assert.Equal(2, Info.currLevel);
        Assert.Contains("ClickDestory1", Screen);
        // Winning level 1 records 3 stars for it, unlocks level 2 as the newest level, and gives
        // one key and 20 skin progress.
        Assert.Equal(3, Info.GetLevelStar(1));
        Assert.True(Info.IsLockLevel(2));
        Assert.Equal(2, Info.newLevel);
        Assert.Equal(1, Info.keys);
        Assert.Equal(20, Info.SkinProgress);
        Assert.Equal(1, Info.hongbaoInfo.haveNewHongbao);
    }

    [Fact]
    public void LaterEnvelopesOpenByVideoAndDoubleByVideo()
    {
        StartWith(("haveNewHongbao", 1), ("lockLevel", 2));
        Do("click MainView btnPlay\n" + Win);
        // Later envelopes show groupOther; their close button appears only after three seconds.
        Assert.Contains("group groupOther", View("OpenHongbaoView"));
        Assert.DoesNotContain("btnClose", View("OpenHongbaoView"));
        Do("wait 3");
        Assert.Contains("button btnClose", View("OpenHongbaoView"));
        Do("click OpenHongbaoView btnOpen");
        // The payout is read before doubling, so the double is checked against exactly this
        // amount.
        float paid = Info.Golds;
        Assert.True(paid > 0);
        Assert.Contains("button btnDouble", View("ObtainView"));
        Assert.DoesNotContain("btnGet", View("ObtainView"));
        Do("click ObtainView btnDouble");
        Assert.Equal(2 * paid, Info.Golds, 2);
        Do("click ObtainView btnGet");
        Assert.Equal(3, Info.currLevel);
    }

    [Fact]
    public void ReplayedWinKeepsStarsAndTheNewestLevel()
    {
        // Level 2 already has 3 stars and the star total is 3, while level 5 is the newest level
        // reached.
        StartWith(("haveNewHongbao", 1), ("lockLevel", 5), ("lock2", 1), ("lock5", 1), ("levelStar2", 3),
            ("allStars", 3), ("SectionHongbao1", 1));
        // SectionView entry 0 opens the level list, and LevelView entry 1 starts level 2.
        Do("click MainView btnLevel\nclick SectionView list/0\nclick LevelView list/1");
        Assert.Equal(2, Info.currLevel);
        Do(Win + "\nclick OpenHongbaoView btnOpen\nclick ObtainView btnDouble\nclick ObtainView btnGet");
        Assert.Equal(3, Info.GetLevelStar(2));
        // Replaying a 3-star level adds no stars: the total stays 3 and newLevel stays 5, while
        // play moves on to level 3.
        Assert.Equal(3, Info.AllGetStars);
        Assert.Equal(5, Info.newLevel);
        Assert.Equal(3, Info.currLevel);
        Assert.Equal(1, Info.TodayLevel);
    }

    [Fact]
    public void ChapterEndOpensSectionViewWhenStarsFallShort()
    {
        StartWith(("haveNewHongbao", 1), ("lockLevel", 10), ("lock10", 1));
        Do("click MainView btnPlay\n" + Win + "\nclick OpenHongbaoView btnOpen\nclick ObtainView btnDouble\nclick ObtainView btnGet");
        // Level 10 ends the chapter; with only 3 stars in total, the game shows SectionView
        // instead of a level, leaves level 11 locked and keeps currLevel at 10.
        Assert.Contains("text txtAllStar \"3/300\"", View("SectionView"));
        Assert.Equal("", View("GameView"));
        Assert.False(Info.IsLockLevel(11));
        Assert.Equal(10, Info.currLevel);
    }

    [Fact]
    public void StarsReachingTheNextChapterUnlockItAndPlayGoesOn()
    {
        // 17 stored stars plus the 3 from this win make 20, which unlocks section 2 and level 11
        // and continues straight into play.
        StartWith(("haveNewHongbao", 1), ("lockLevel", 10), ("lock10", 1), ("allStars", 17));
        Do("click MainView btnPlay\n" + Win + "\nclick OpenHongbaoView btnOpen\nclick ObtainView btnDouble\nclick ObtainView btnGet");
        Assert.Equal(20, Info.AllGetStars);
        Assert.True(Info.IsLockSection(2));
        Assert.Equal(2, Info.newSection);
        Assert.Equal(11, Info.newLevel);
        Assert.Equal(11, Info.currLevel);
        Assert.Contains("ClickDestory1", Screen);
    }

    // With isRim the plain WinView stays open; its buttons wake after the delay.
    [Fact]
    public void RimWinViewWakesItsButtonsAfterTheDelay()
    {
        StartWith(("haveNewHongbao", 1), ("lockLevel", 2));
        // isRim is set after Start but before the level is played, so only this win sees it.
        Info.isRim = true;
        Do("click MainView btnPlay\n" + Win);
        // WinView's Next button cannot be touched at first; after 1.2 seconds it takes the player
        // to level 3.
        Assert.Contains("button btnNext untouchable", View("WinView"));
        Do("wait 1.2\nclick WinView btnNext");
        Assert.Equal(3, Info.currLevel);
        Assert.Contains("ClickDestory1", Screen);
    }

    [Fact]
    public void ThirdKeyOpensBoxesThatPayAndDoubleByVideo()
    {
        // Two stored keys plus the key from this win make three, which opens BoxView after the
        // envelope.
        StartWith(("haveNewHongbao", 1), ("lockLevel", 2), ("keys", 2));
        Do("click MainView btnPlay\n" + Win + "\nclick OpenHongbaoView btnOpen\nclick ObtainView btnDouble\nclick ObtainView btnGet");
        float before = Info.Golds;
        Do("click BoxView list/0\nclick BoxView list/1\nclick BoxView list/2");
        // Three boxes use all three keys; btnThree then appears, and each of the six closed boxes
        // shows a video mark.
        Assert.Equal(0, Info.keys);
        Assert.Contains("button btnThree", View("BoxView"));
        Assert.Equal(6, Regex.Matches(View("BoxView"), "imgVideo").Count);
        // A box tapped with no keys is opened after the key video.
        Do("click BoxView list/3");
        // After the key video, one key is spent on box 3, leaving two.
        Assert.Equal(2, Info.keys);
        for (int i = 4; i < 9; i++)
        {
            // Boxes 4 to 8 are opened in turn, and btnThree is pressed first whenever the keys run
            // out.
            Do((Info.keys == 0 ? "click BoxView btnThree\n" : "") + "click BoxView list/" + i);
        }
        // Each opened box shows its payout as "+x.xx元"; all nine must be on screen, and together
        // they account for the gold gained.
        var paid = Regex.Matches(View("BoxView"), @"\+(\d+\.\d\d)元").Select(m => float.Parse(m.Groups[1].Value)).ToList();
        Assert.Equal(9, paid.Count);
        Assert.Equal(before + paid.Sum(), Info.Golds, 2);
        Assert.DoesNotContain("btnNo", View("BoxView"));
        Do("click BoxView btnDouble");
        // Doubling adds the same sum again, closes BoxView and moves on to level 3.
        Assert.Equal(before + 2 * paid.Sum(), Info.Golds, 2);
        Assert.Equal(3, Info.currLevel);
        Assert.Equal("", View("BoxView"));
    }

    [Fact]
    public void SecondBoxRoundStartsWithEveryBoxClosed()
    {
        const string Boxes = Win + "\nclick OpenHongbaoView btnOpen\nclick ObtainView btnDouble\nclick ObtainView btnGet";
        StartWith(("haveNewHongbao", 1), ("lockLevel", 2), ("keys", 2));
        // The first round opens three boxes, waits three seconds, and leaves through btnNo.
        Do("click MainView btnPlay\n" + Boxes + "\nclick BoxView list/0\nclick BoxView list/1\nclick BoxView list/2\nwait 3\nclick BoxView btnNo");
        // Keys are topped up directly, so the next win gives the third key without another video.
        Info.keys = 2;
        // No btnPlay click comes first: the win commands run on the level that btnNo led to.
        Do(Boxes);
        Assert.Contains("image key3", View("BoxView"));
        // The new round shows key3 and no payout labels, so no box from the first round stays
        // open.
        Assert.DoesNotContain("元", View("BoxView"));
    }

    [Fact]
    public void EveryFourthWinOpensGetPropViewBeforeTheBox()
    {
        // A fengHongPro count of 3 makes this win the fourth.
        StartWith(("haveNewHongbao", 1), ("lockLevel", 2), ("keys", 2), ("fengHongPro", 3));
        Do("click MainView btnPlay\n" + Win + "\nclick OpenHongbaoView btnOpen\nclick ObtainView btnDouble\nclick ObtainView btnGet");
        Assert.Contains("loader loder ui://MainPanel/fenhong1", View("GetPropView"));
        Assert.Equal("", View("BoxView"));
        // GetPropView opens in place of BoxView. The count resets to 0, and the third key is still
        // given while the box round is skipped.
        Assert.Equal(0, Info.fengHongPro);
        Assert.Equal(3, Info.keys);
        Do("click GetPropView btnGet");
        Assert.Equal(3, Info.currLevel);
        Assert.Contains("ClickDestory1", Screen);
    }

    [Fact]
    public void CountdownRunningOutBlowsTheManApartAndOpensFailView()
    {
        StartWith(("haveNewHongbao", 1), ("lockLevel", 2));
        // The countdown starts at 9 seconds, so after 9.5 seconds it has run out.
        Do("click MainView btnPlay\ntap 0 1\nwait 9.5");
        Assert.Contains("  effect (", Screen);
        // When the countdown runs out, an effect line appears and Limb0 is given a velocity.
        Assert.NotEqual(Vector2.zero, GameObject.Find("Limb0").GetComponent<Rigidbody2D>().velocity);
        Do("wait 1");
        Assert.Contains("text txtLevel \"2\"", View("FailView"));
        // FailView opens one second later, and its Restart button stays untouchable for another
        // second.
        Assert.Contains("button btnRestart untouchable", View("FailView"));
        Do("wait 1\nclick FailView btnRestart");
        Assert.Equal("", View("FailView"));
        // Restart resets the timer to 9秒 and puts the blocker back.
        Assert.Contains("text txtTime \"9秒\"", View("GameView"));
        Assert.Contains("ClickDestory1", Screen);
    }

    [Fact]
    public void FailViewLeadsToTheWheelByVideoHomeAndLevels()
    {
        // 11.5 seconds covers the 9-second countdown plus the two one-second delays before
        // FailView's buttons respond.
        const string Fail = "tap 0 1\nwait 11.5";
        StartWith(("haveNewHongbao", 1), ("lockLevel", 2));
        Do("click MainView btnPlay\n" + Fail + "\nclick FailView btnLucky");
        Assert.Contains("TurntableView", Screen);
        // Opening the wheel from FailView sets panNum to 2 and luckyN to 1; restarting the level
        // resets luckyN to 0.
        Assert.Equal(2, Info.panNum);
        Assert.Equal(1, Info.luckyN);
        Do("click TurntableView btnBack\nclick FailView btnRestart");
        Assert.Equal(0, Info.luckyN);
        Do(Fail + "\nclick FailView btnHome");
        Assert.Contains("button btnPlay", View("MainView"));
        Do("click MainView btnPlay\n" + Fail + "\nclick FailView btnLevel");
        // btnLevel closes FailView and opens SectionView.
        Assert.Contains("list list", View("SectionView"));
        Assert.Equal("", View("FailView"));
    }

    // Start 4, every second level: level 2 is a multiple but comes before the start. A start of
    // two digits is read whole; an interval of 0 shows none.
    [Theory]
    [InlineData("4,2", new[] { 4, 6, 8, 10, 12 })]
    [InlineData("10,3", new[] { 12 })]
    [InlineData("2,0", new int[0])]
    public void InterstitialsFollowStartAndInterval(string extraParams, int[] shown)
    {
        // The params are set before Start runs.
        AdControl.ExtraParams = extraParams;
        Start();
        var manager = Singleton<MyGameManager>.Instance;
        foreach (var rule in new Func<int, bool>[] { manager.HaveWinIntAd, manager.HaveFailIntAd, manager.HaveRefreshIntAd, manager.HaveAwakenIntAd })
        {
            // Each of the four rules must give the same levels from 1 to 12. For "10,3", only 12
            // is at least 10 and a multiple of 3; if the start were read as 1, levels 3, 6, 9 and
            // 12 would show.
            Assert.Equal(shown, Enumerable.Range(1, 12).Where(rule));
        }
    }

    [Fact]
    public void InterstitialsAlwaysShowWithoutParams()
    {
        AdControl.ExtraParams = "";
        Start();
        var manager = Singleton<MyGameManager>.Instance;
        // With empty params, each of the four rules allows an interstitial on every level from 1
        // to 6.
        Assert.All(Enumerable.Range(1, 6), level => Assert.True(manager.HaveWinIntAd(level) && manager.HaveFailIntAd(level)
            && manager.HaveRefreshIntAd(level) && manager.HaveAwakenIntAd(level)));
    }
}
