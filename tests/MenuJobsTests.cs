/*
 * Jobs 7 (hint, skip, restart, pause menu, stars, guide finger), 8 (chapters and levels), 9 (skins),
 * 10 (settings) and 17 (other windows), then the rules they rest on: chapter checks, skin unlock
 * ways, star thresholds. Started as the start program starts, driven by typed commands.
 */
using System;
using System.IO;
using System.Linq;
using FairyGUI;
using FUIFramework;
using UnityEngine;
using Util;
using Xunit;

public class MenuJobsTests : GameTest
{
    /// <summary>
    /// Starts a returning player (the first envelope taken, so MainView waits for btnPlay) with
    /// the given saved ints.
    /// </summary>
    static void StartWith(params (string key, int value)[] prefs)
    {
        PlayerPrefs.SetInt("haveNewHongbao", 1);
        foreach (var (key, value) in prefs)
        {
            PlayerPrefs.SetInt(key, value);
        }
        Start();
    }

    /// <summary>
    /// The screen lines of the first object whose line starts with head, with its children.
    /// </summary>
    static string Part(string head, string window = "")
    {
        var lines = Screen.Split('\n').ToList();
        int i = lines.FindIndex(lines.FindIndex(l => l.StartsWith(window)), l => l.StartsWith(head));
        int indent = head.Length - head.TrimStart().Length;
        int end = lines.FindIndex(i + 1, l => l.Length - l.TrimStart().Length <= indent);
        return string.Join("\n", lines.GetRange(i, end - i));
    }

    static string Item(int n, string window = "") => Part("    #" + n + " com", window);

    // Job 7
    [Fact]
    public void HintSpendsAHintAndReplaysOnlyTheHintedTap()
    {
        StartWith();
        Do("click MainView btnPlay\nclick GameView btnHint");
        Assert.Equal(0, Info.HaveHints);
        Assert.Contains("button btnSkip untouchable", Screen);
        Assert.Contains("group groupHint", Screen);
        Assert.DoesNotContain("btnHint", Screen);
        // Before the finger shows (hint1.txt: a tap at 0,1 after 1.02 s) no tap counts.
        Do("wait 0.5\ntap 0 1");
        Assert.Contains("ClickDestory1", Screen);
        Do("wait 0.6");
        Assert.Contains("HintFinger(Clone)", Screen);
        Assert.Equal(0f, Time.timeScale);
        Do("wait 2\ntap 0 1");
        Assert.DoesNotContain("ClickDestory1", Screen);
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("button btnSkip\n", Screen);
        Assert.DoesNotContain("groupHint", Screen);
        Assert.Contains("text txtTime \"9秒\"", Screen);
    }

    // Job 7: every level ships its hint file.
    [Fact]
    public void HintOnALaterLevelShowsTheFingerAtTheBlocker()
    {
        StartWith(("lockLevel", 57));
        Do("click MainView btnPlay\nclick GameView btnHint\nwait 1.1");
        Assert.Equal(57, Info.currLevel);
        Assert.InRange(Vector3.Distance(new Vector3(0, 1, 0), GameObject.Find("HintFinger(Clone)").transform.position), 0f, 0.7f);
        Do("tap 0 1");
        Assert.DoesNotContain("ClickDestory1", Screen);
    }

    // Job 7
    [Fact]
    public void SkipWatchesAVideoAndWinsTheLevelWithThreeStars()
    {
        StartWith();
        Do("click MainView btnPlay\nclick GameView btnSkip");
        Assert.Equal(3, Info.GetLevelStar(1));
        Assert.Equal(3, Info.AllGetStars);
        Assert.True(Info.IsLockLevel(2));
        Assert.Equal(2, Info.currLevel);
        Assert.StartsWith("GameView", Screen);
        Assert.Contains("ClickDestory1", Screen);
    }

    // Job 7
    [Fact]
    public void RestartReloadsTheLevelAndStopsTheCountdown()
    {
        StartWith(("lock2", 1));
        Do("click MainView btnPlay\ntap 0 1\nwait 2");
        Assert.Contains("text txtTime \"7秒\"", Screen);
        Do("click GameView btnRestart\nwait 2");
        Assert.Contains("ClickDestory1", Screen);
        Assert.Contains("text txtTime \"9秒\"", Screen);
        Assert.Contains("progress progress 100/100", Screen);
    }

    // Job 7
    [Fact]
    public void PauseMenuFreezesTimeMutesAndLeavesToLevelsOrHome()
    {
        StartWith();
        Do("click MainView btnPlay\nclick GameView btnMore");
        Assert.Contains("text txtLevel \"1\"", Part("  com NavigationView"));
        Assert.Equal(0f, Time.timeScale);
        Do("click GameView NavigationView/btnMuiceOpen\nclick GameView NavigationView/btnBGMOpen");
        Assert.Equal(0f, GRoot.inst.soundVolume);
        Do("click GameView NavigationView/btnClose");
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("NavigationView", Screen);
        // The level screen shows the muted icons when it opens again.
        Do("click GameView btnMore\nclick GameView NavigationView/btnLevel\nclick LevelView list/0\nclick GameView btnMore");
        Assert.Contains("com NavigationView [bgm=1 ms=1]", Screen);
        Do("click GameView NavigationView/btnMuiceClose\nclick GameView NavigationView/btnBGMClose\nclick GameView NavigationView/btnHome");
        Assert.Equal(1f, GRoot.inst.soundVolume);
        Assert.Equal(1f, Time.timeScale);
        Assert.StartsWith("MainView", Screen);
        Assert.DoesNotContain("GameView", Screen);
        Do("click MainView btnSetting");
        Assert.Contains("SettingView [bgm=0 mus=0]", Screen);
    }

    // Job 7 and the star thresholds: with the 9 s of every level, the guide (half time, 4 s
    // left) and the warning with the third fire (5 s or less) both come at 4 s left.
    [Fact]
    public void CountdownShowsTheGuideFingerAndTheWarningAtFourSecondsLeft()
    {
        StartWith(("lock2", 1));
        Do("click MainView btnPlay\ntap 0 1\nwait 4.3");
        Assert.Contains("text txtTime \"5秒\"", Screen);
        Assert.DoesNotContain("groupGuide", Screen);
        Assert.DoesNotContain("fire2", Screen);
        Do("wait 0.4");
        Assert.Contains("text txtTime \"4秒\"", Screen);
        Assert.Contains("group groupGuide", Screen);
        Assert.Contains("fire2", Screen);
        // The guide finger points at the hint button, top left, not at the level.
        Assert.True(GameObject.Find("HintFinger(Clone)").transform.position.y > 4);
    }

    // Job 7 rules: with no hints left a video pays for the hint; none is given while the win's
    // delay runs.
    [Fact]
    public void HintIsRefusedDuringAWinAndPaidByVideoWhenNoneLeft()
    {
        StartWith(("hints", 0));
        Do("click MainView btnPlay");
        Assert.Contains("image n5", Screen);
        Assert.DoesNotContain("txtHint", Screen);
        Do("trigger Limb0 Water\nclick GameView btnHint");
        Assert.DoesNotContain("groupHint", Screen);
        Assert.Contains("button btnHint", Screen);
        Do("click GameView btnRestart\nclick GameView btnHint");
        Assert.Equal(0, Info.HaveHints);
        Assert.Contains("group groupHint", Screen);
        Assert.Contains("button btnSkip untouchable", Screen);
    }

    // Job 8
    [Fact]
    public void ChapterPaysItsEnvelopeOnceThenOpensItsLevels()
    {
        StartWith();
        Do("click MainView btnLevel\nclick SectionView list/1");
        Assert.Contains("group groudHint", Screen);
        Assert.Contains("text txtStar \"20\"", Screen);
        Assert.Contains("image imgLock", Item(1));
        Do("click SectionView btnSure\nclick SectionView list/0");
        Assert.DoesNotContain("groudHint", Screen);
        Assert.Contains("ObtainView", Screen);
        Assert.DoesNotContain("hongbao", Item(0));
        Assert.True(Info.hongbaoInfo.GetSectionHongbao(1));
        Do("click ObtainView btnClose\nclick SectionView list/0");
        Assert.StartsWith("LevelView", Screen);
        Assert.Contains("text txtLevelsStar \"0/30\"", Screen);
        Assert.Contains("image imgLock", Item(1));
        Do("click LevelView list/1");
        Assert.StartsWith("LevelView", Screen);
        Do("click LevelView list/0");
        Assert.StartsWith("GameView", Screen);
        Assert.Equal(1, Info.currLevel);
    }

    // Job 8: the red dot stays while another chapter's envelope waits; each is counted once.
    [Fact]
    public void ChapterRedDotCountsEachUnclaimedEnvelopeOnce()
    {
        StartWith(("unlock2", 1), ("lockSection", 2));
        Do("click MainView btnLevel\nclick SectionView btnHome\nclick MainView btnLevel");
        Assert.Equal(2, Info.sectionRedNum);
        Do("click SectionView list/0");
        Assert.Equal(1, Info.sectionRedNum);
        Assert.True(Info.RedSection.Value);
    }

    // Job 8: the level screen's bar counts the chapter's unlocked levels out of its ten.
    [Fact]
    public void LevelBarCountsTheUnlockedLevelsOfTen()
    {
        StartWith(("lock2", 1));
        Do("click MainView btnPlay\nclick GameView btnMore\nclick GameView NavigationView/btnLevel");
        Assert.Contains("progress progress 2/10\n", Screen);
    }

    // Job 8 rules: the all-chapter envelope needs the last chapter and pays once.
    [Fact]
    public void AllChapterEnvelopeNeedsTheLastChapterAndPaysOnce()
    {
        StartWith(("lockSection", 9));
        Do("click MainView btnLevel\nclick SectionView btnAll");
        Assert.DoesNotContain("ObtainView", Screen);
        Info.newSection = 10;
        Do("click SectionView btnAll");
        Assert.Contains("ObtainView", Screen);
        Assert.True(Info.hongbaoInfo.GetSectionHongbao(100));
        Do("click ObtainView btnClose\nclick SectionView btnAll");
        Assert.DoesNotContain("ObtainView", Screen);
    }

    // Job 8 rules: a win at a chapter's end with too few stars stops at SectionView with the
    // stars the next chapter needs.
    [Fact]
    public void ChapterEndWinShowsTheStarsTheNextChapterNeeds()
    {
        StartWith(("lock10", 1), ("lockLevel", 10));
        Do("click MainView btnPlay\nclick GameView btnSkip\nwait 0.3");
        Assert.Equal(10, Info.currLevel);
        Assert.False(Info.IsLockLevel(11));
        Assert.Contains("group groudHint", Part("SectionView"));
        Assert.Contains("text txtStar \"20\"", Part("SectionView"));
    }

    // Rules: CheckSection, IsLockLevel/IsLockSection and the chapter unlock by stars, called as
    // WinView calls them (SetLevelStar, then UnLockLevel).
    [Fact]
    public void NextChapterOpensOnlyWithItsStars()
    {
        Start();
        Info.currLevel = 10;
        Assert.False(Info.CheckSection(11));
        Info.UnLockLevel();
        Assert.False(Info.IsLockLevel(11));
        for (int level = 1; level <= 6; level++)
        {
            Info.SetLevelStar(level, 3);
        }
        Info.SetLevelStar(7, 1);
        Info.SetLevelStar(7, 1);
        Assert.Equal(19, Info.AllGetStars);
        Assert.False(Info.IsLockSection(2));
        Info.SetLevelStar(7, 2);
        Assert.Equal(20, Info.AllGetStars);
        Assert.True(Info.IsLockSection(2));
        Assert.Equal(2, Info.newSection);
        Assert.True(Info.IsLockLevel(11));
        Info.UnLockLevel();
        Assert.Equal(11, Info.newLevel);
        Assert.True(Info.CheckSection(20));
        Assert.False(Info.CheckSection(21));
        Assert.False(Info.IsLockSection(11));
        Assert.False(Info.IsLockLevel(101));
        // From the chapter before the last, the last chapter's levels wait for its stars.
        Info.UnLockSection(9);
        Assert.False(Info.CheckSection(91));
        Info.AllGetStars = 180;
        Assert.Equal(10, Info.newSection);
        Assert.True(Info.CheckSection(95));
    }

    // Job 9
    [Fact]
    public void SkinBoughtWithCoinsIsWornByTheMan()
    {
        PlayerPrefs.SetFloat("golds", 5);
        StartWith();
        Do("click MainView btnSkin\nclick SkinView list/4");
        Assert.Equal(0f, Info.Golds);
        Assert.True(Info.HaveSkin("5"));
        Assert.Contains("loader loder ui://MainPanel/5", Part("NewSkinView"));
        Do("click NewSkinView btnUse");
        Assert.Equal(5, Info.currSkin);
        Assert.Contains("使用中", Item(4));
        Assert.Contains("已解锁", Item(0));
        Do("click SkinView btnBack\nclick MainView btnPlay");
        var limb = GameObject.Find("Limb1").GetComponent<Limb>();
        Assert.Same(Resources.Load<Sprite>("Skin/5/1"), limb.sprite.sprite);
    }

    // Job 9 rules: getType 0 coins (too few: hint), 1 video, 2 wheel and 3 sign-in (no tap),
    // 4 level (past conf.pay); "later" keeps the skin worn.
    [Fact]
    public void SkinUnlockWaysFollowTheirType()
    {
        PlayerPrefs.SetFloat("golds", 1);
        StartWith(("lockLevel", 11));
        Do("click MainView btnSkin\nclick SkinView list/1");
        Assert.Contains("group groupHint", Screen);
        Assert.False(Info.HaveSkin("2"));
        Assert.Equal(1f, Info.Golds);
        Do("wait 1.1\nclick SkinView list/5\nclick SkinView list/6\nclick SkinView list/7");
        Assert.DoesNotContain("groupHint", Screen);
        Assert.DoesNotContain("NewSkinView", Screen);
        Assert.Contains("text txtt \"点击解锁\"", Item(3, "SkinView"));
        Assert.Contains("progress progress2 10/20", Item(7, "SkinView"));
        Do("click SkinView list/3");
        Assert.True(Info.HaveSkin("4"));
        Do("click NewSkinView btnLater\nclick SkinView list/2");
        Assert.True(Info.HaveSkin("3"));
        Do("click NewSkinView btnLater");
        Assert.Equal(1, Info.currSkin);
        Assert.Contains("已解锁", Item(2, "SkinView"));
    }

    // Job 9: the win that fills the skin bar offers skin 6, got by video and worn by the man at
    // once; the next win offers skin 7, and "later" leaves the box open at three keys.
    [Fact]
    public void FullSkinBarOffersSkinSixThenSevenAfterWins()
    {
        StartWith(("SkinProgress", 80), ("keys", 1), ("lockLevel", 2), ("lock2", 1));
        Do("click MainView btnPlay\nclick GameView btnSkip");
        Assert.Contains("loader n3 ui://MainPanel/6", Part("LockNewSkinView"));
        Assert.Contains("GameView", Screen);
        Do("click LockNewSkinView btnGet");
        Assert.Equal(6, Info.currSkin);
        Assert.Same(Resources.Load<Sprite>("Skin/6/1"), GameObject.Find("Limb1").GetComponent<Limb>().sprite.sprite);
        Assert.DoesNotContain("LockNewSkinView", Screen);
        Do("click GameView btnSkip");
        Assert.Contains("loader n3 ui://MainPanel/7", Part("LockNewSkinView"));
        Do("click LockNewSkinView btnLater");
        Assert.False(Info.HaveSkin("7"));
        Assert.StartsWith("BoxView", Screen);
    }

    // Job 10
    [Fact]
    public void SettingsTurnBgmAndMusicOffAndOn()
    {
        StartWith();
        Do("click MainView btnSetting\nclick SettingView btnBGMOpen\nclick SettingView btnMuiceOpen\nclick SettingView btnClose");
        Assert.Equal(0f, GRoot.inst.soundVolume);
        Do("click MainView btnSetting");
        Assert.Contains("SettingView [bgm=1 mus=1]", Screen);
        Do("click SettingView btnMuiceClose\nclick SettingView btnClose\nclick MainView btnSetting");
        Assert.Contains("SettingView [bgm=1 mus=0]", Screen);
        Assert.Equal(1f, GRoot.inst.soundVolume);
        Do("click SettingView btnBGMClose\nclick SettingView btnClose\nclick MainView btnSetting");
        Assert.Contains("SettingView [bgm=0 mus=0]", Screen);
    }

    // Job 10: each pair shows the button of its page, and a click turns to the other.
    [Fact]
    public void SettingsShowOneButtonOfEachPair()
    {
        StartWith();
        Do("click MainView btnSetting");
        Assert.Contains("button btnBGMOpen", Part("SettingView"));
        Assert.DoesNotContain("btnBGMClose", Part("SettingView"));
        Do("click SettingView btnBGMOpen");
        Assert.Contains("SettingView [bgm=1 mus=0]\n  button btnClose\n  button btnBGMClose\n  button btnMuiceOpen", Screen);
    }

    // Job 17
    [Fact]
    public void EscapeAsksToQuitAndQuitEndsTheApplication()
    {
        StartWith();
        Do("key Escape");
        Assert.Contains("ExitView", Screen);
        Do("click ExitView btnNo");
        Assert.DoesNotContain("ExitView", Screen);
        Assert.False(EngineHost.QuitRequested);
        Do("key Escape\nclick ExitView btnQuit");
        Assert.True(EngineHost.QuitRequested);
    }

    // Job 17: an interstitial on each resume (MainGame skips the OnApplicationPause(false) of the
    // engine's start).
    [Fact]
    public void ResumeShowsAnInterstitialEachTime()
    {
        StartWith();
        Assert.Contains("AdControl.ShowIntAd game_awaken", Log(() => Do("pause\nresume")));
        Assert.Contains("AdControl.ShowIntAd game_awaken", Log(() => Do("pause\nresume")));
    }

    // Job 17
    [Fact]
    public void PerfectViewRaisesToThreeStarsByVideo()
    {
        StartWith();
        Do("click MainView btnPlay");
        Singleton<MyGameManager>.Instance.currStars = 2;
        UiManager.Instance.ShowWind("PerfectView");
        Assert.DoesNotContain("star3", Part("PerfectView"));
        Assert.DoesNotContain("btnNo", Screen);
        Do("wait 2.1");
        Assert.Contains("button btnNo", Screen);
        Do("click PerfectView btnPerfect");
        Assert.Equal(1, Info.luckyN);
        Assert.Equal(3, Info.GetLevelStar(1));
        Assert.DoesNotContain("PerfectView", Screen);
    }

    // Job 17
    [Fact]
    public void HelpAndExampleWindowsOpenAndClose()
    {
        StartWith();
        Do("click MainView btnPlay\nclick GameView BtnQuestion");
        Assert.Contains("StrategyView", Screen);
        Do("click StrategyView btnBaclk");
        Assert.DoesNotContain("StrategyView", Screen);
        UiManager.Instance.ShowWind("ExampleView");
        Assert.Contains("ExampleView", Screen);
    }
}
