/*
 * One short test a job of the game (JOBS.md 1-18), started as the start program starts it and
 * driven by the typed commands a user gives.
 */
using UnityEngine;
using Util;
using Xunit;

public class GameJobsTests : GameTest
{
    [Fact]
    public void StartOpensTheFirstLevelOverMainView()
    {
        Start();
        Assert.StartsWith("GameView", Screen);
        Assert.Contains("text txtTime \"9秒\"", Screen);
        Assert.Contains("ClickDestory1", Screen);
        Assert.Equal(1, Singleton<MyGameInfo>.Instance.currLevel);
        Assert.True(GameClock.ServerTimeSuccess.Value);
    }
}
