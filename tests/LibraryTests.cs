/*
 * Services and library calls (JOBS.md 33-50): one test a job, called as its caller in src/ calls it
 * (or as a library user would, where nothing calls it), then the rules they rest on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BayatGames.SaveGamePro;
using FairyGUI;
using Tool.Utils.Sign;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Util;
using Xunit;

public class LibraryTests : GameTest
{
    /// <summary>
    /// Save key of the sign-in record; the tests write and read SignInfoData under it and expect
    /// SignIn.SaveData to use the same key.
    /// </summary>
    const string SignKey = "GALLARIO_PUBLICK_GAME_SigninInfo";

    // Steps frames, in real time, until an answer from the network has come.
    static void Until(Func<bool> done)
    {
        // At most 500 frames with a 10 ms sleep each, so about five seconds of wall time, ending
        // early once done is true; the final assert turns a timeout into a failure.
        for (int i = 0; i < 500 && !done(); i++)
        {
            EngineHost.Step();
            Thread.Sleep(10);
        }
        Assert.True(done());
    }

    // The time server answers this local time once, and GameClock asks it again.
    static void ServerSays(DateTime local)
    {
        // Port 0 lets the system pick a free loopback port, which is read back from LocalEndpoint
        // below.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        // The body is the local time as Unix milliseconds in decimal text; DateTimeOffset takes
        // the machine's offset for a local DateTime.
        string body = new DateTimeOffset(local).ToUnixTimeMilliseconds().ToString();
        // One connection is served on a pool thread; the request head must fit in the 4096-byte
        // buffer, and after the answer the listener stops, so a second request finds the port
        // closed.
        Task.Run(() =>
        {
            using (var socket = listener.AcceptSocket())
            {
                var head = new byte[4096];
                // n is the byte count so far; the whole received part is decoded again on each
                // pass until the blank line that ends the headers.
                for (int n = 0; !Encoding.ASCII.GetString(head, 0, n).Contains("\r\n\r\n");)
                {
                    n += socket.Receive(head, n, head.Length - n, SocketFlags.None);
                }
                // Content-Length uses body.Length, which equals the byte count because the body
                // holds only ASCII digits.
                socket.Send(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body));
            }
            listener.Stop();
        });
        // HostMap sends requests for time.example to this listener instead of a real host.
        EngineHost.HostMap["time.example"] = "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
        // The flag is cleared first so Until waits for this answer, not for a true left by an
        // earlier check.
        GameClock.ServerTimeSuccess.Value = false;
        GameClock.CheckServerTime();
        Until(() => GameClock.ServerTimeSuccess.Value);
    }

    // Steps frames until the clock's next fixed step has moved it.
    static TimeSpan NextStep()
    {
        // The difference covers one change of the clock, which can be several fixed steps when a
        // frame runs more than one.
        var t = GameClock.GetGameTime;
        while (GameClock.GetGameTime == t)
        {
            EngineHost.Step();
        }
        return GameClock.GetGameTime - t;
    }

    // A UI object with six image slots under it, as a wheel is built.
    static RectTransform Wheel()
    {
        // The slots start at (7, 7) so the random-spin test can see that a zero radius leaves them
        // there; SetParent with false keeps those local values.
        var wheel = new GameObject("wheel").AddComponent<RectTransform>();
        wheel.sizeDelta = new Vector2(400, 400);
        for (int i = 0; i < 6; i++)
        {
            var slot = new GameObject("slot" + i);
            slot.AddComponent<Image>();
            slot.AddComponent<RectTransform>().anchoredPosition = new Vector2(7, 7);
            slot.transform.SetParent(wheel, false);
        }
        return wheel;
    }

    // 33
    [Fact]
    public void GameClockStartsAtTheServerTimeAndAdvancesByFixedSteps()
    {
        Start();
        // Before any answer of its own server the clock is expected to be within one second ahead
        // and five behind machine time.
        Assert.InRange((DateTime.Now - GameClock.GetGameTime).TotalSeconds, -1, 5);
        var t = new DateTime(2024, 3, 10, 12, 0, 0);
        ServerSays(t);
        // After the answer the clock holds exactly the served time, and one waited second moves it
        // by exactly one second.
        Assert.Equal(t, GameClock.GetGameTime);
        Do("wait 1");
        Assert.Equal(t.AddSeconds(1), GameClock.GetGameTime);
    }

    // 33
    [Fact]
    public void SignInMarksTodayAndSavesTheRecord()
    {
        Start();
        var today = GameClock.GetGameTime.Date;
        var sign = new SignIn();
        sign.StartSignIn();
        // Slot 7 is asked before marking, and today is not yet marked.
        Assert.False(sign.GetSignInfo_order(7).IsHadSingin);
        sign.AddSignIn(GameClock.GetGameTime);
        var info = sign.GetSignInfo_order(7);
        // Once today is marked it fills slot 1 of a seven-day cycle.
        Assert.Equal((true, 1), (info.IsHadSingin, info.SigninIndex));
        // Marking alone writes nothing; only SaveData stores the record.
        Assert.Null(SaveGame.Load<SignInfoData>(SignKey));
        sign.SaveData();
        var saved = SaveGame.Load<SignInfoData>(SignKey);
        // The record keeps dates with the time of day dropped: the start and the only key are
        // today's date.
        Assert.Equal((true, today), (saved.IsSetedStartTime, saved.StartTime));
        Assert.Equal(new[] { today }, saved.mDic_Signin_state.Keys);
    }

    // 34
    [Fact]
    public void ReckonTimeCountsSecondsAndReportsEachMinute()
    {
        Start();
        int before = ReckonTime.GetRunTime;
        Do("wait 3");
        // GetRunTime counts whole seconds, three for a three-second wait.
        Assert.Equal(before + 3, ReckonTime.GetRunTime);
        // A minute of running logs one AdControl.RYGameTime line carrying 60000, the minute in
        // milliseconds.
        string log = Log(() => Do("wait 60"));
        Assert.Single(log.Split('\n'), l => l.Trim() == "AdControl.RYGameTime 60000");
    }

    // 34
    [Fact]
    public void CheckRunBansPlayForFiveSeconds()
    {
        Start();
        new GameObject("check").AddComponent<CheckRun>();
        // The ban starts as the component is added and lasts until between 4.9 and 5.1 seconds
        // later.
        Assert.True(CheckRun.isBanPlay);
        Do("wait 4.9");
        Assert.True(CheckRun.isBanPlay);
        Do("wait 0.2");
        Assert.False(CheckRun.isBanPlay);
    }

    // 35
    [Fact]
    public void WWWRequestGetsTheTimeServersAnswer()
    {
        Start();
        string text = null;
        bool ok = false;
        // The callback gets the answer text and a success flag.
        MUniRxWWWRequest.Instance.GetWWW("http://time.example/api/apps/game/timestamp.action", (t, b) => { text = t; ok = b; });
        Until(() => text != null);
        Assert.True(ok);
        // The text must parse as Unix milliseconds no more than five seconds older than now.
        Assert.InRange(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - long.Parse(text), 0, 5000);
    }

    // 36
    [Fact]
    public void QuickSortsSortAscending()
    {
        // QuickSort takes an inclusive range, hence Count - 1; the other three sort the whole list
        // in place.
        var sorts = new Action<List<int>>[] { Quick.BubbleSort, Quick.SelectSort, Quick.InsertionSort, l => Quick.QuickSort(l, 0, l.Count - 1) };
        foreach (var sort in sorts)
        {
            var list = new List<int> { 1, 2, 7, 5, 3, 9, 0 };
            sort(list);
            Assert.Equal(new[] { 0, 1, 2, 3, 5, 7, 9 }, list);
        }
    }

    // 37
    [Fact]
    public void MMathSolvesTheLineThroughTwoPoints()
    {
        // y = 2x + 1 through (0, 1) and (2, 5).
        Assert.Equal(7f, M_Math.GetY(0, 1, 2, 5, 3));
        // The inverse: y = 7 gives x = (7 - 1) / 2 = 3.
        Assert.Equal(3f, M_Math.GetX(0, 1, 2, 5, 7));
        // Two equal points fix no line, and the test expects NaN instead of an exception.
        Assert.True(float.IsNaN(M_Math.GetY(1, 1, 1, 1, 3)));
    }

    // 38
    [Fact]
    public void ExcelToolWritesReplacesAndAppendsFiles()
    {
        // DataPath points at a fresh temporary folder, and FileData is made by hand because the
        // tool makes no folders.
        string dir = EngineHost.DataPath = Directory.CreateTempSubdirectory("data").FullName;
        Directory.CreateDirectory(dir + "/Resources/FileData");
        ExcelTool.SaveAsLocalFile("a", "one");
        ExcelTool.SaveAsLocalFile("a", "two");
        // The file name is joined with a backslash; a second save of the same name replaces the
        // first.
        Assert.Equal("two", File.ReadAllText(dir + "/Resources/FileData\\a.txt"));
        ExcelTool.SaveAsLocalFile("b", "three", "sub");
        // The optional folder argument goes between FileData and the file name.
        Assert.Equal("three", File.ReadAllText(dir + "/Resources/FileData/sub\\b.txt"));
        string path = ExcelTool.GetFilePath("/Resources", "c");
        // GetFilePath leaves an empty file at the path it returns.
        Assert.Equal("", File.ReadAllText(path));
        ExcelTool.EditorFile(path, "x");
        ExcelTool.EditorFile(path, "y");
        // EditorFile appends by default, so "x" then "y" gives "xy"; passing true replaces the
        // text.
        Assert.Equal("xy", File.ReadAllText(path));
        ExcelTool.EditorFile(path, "z", true);
        Assert.Equal("z", File.ReadAllText(path));
        // No method makes folders.
        Assert.Throws<DirectoryNotFoundException>(() => ExcelTool.SaveAsLocalFile("d", "", "none/deeper"));
    }

    // 39
    [Fact]
    public void AndroidToastLogsAndSwallowsTheMissingJavaBridge()
    {
        // Without the Java bridge the toast only logs "Toast:" with its text and throws nothing.
        Assert.Equal("Toast:hello", Log(() => AndroidToast.Toast("hello", AndroidToast.eToastType.eLong)).Trim());
    }

    // 40
    [Fact]
    public void StartTurnLaysOutSixSlotsAndStopsOnTheChosenOne()
    {
        var wheel = Wheel();
        var sprites = Enumerable.Range(0, 6).Select(_ => new Sprite()).ToArray();
        bool done = false;
        // The return value is the chosen slot, 2 here; the radius is 0.35 of the 400-unit width,
        // 140, as checked below.
        Assert.Equal(2, wheel.StartTurn(0.35f, 2, true, 2, () => done = true, sprites));
        for (int i = 0; i < 6; i++)
        {
            var slot = wheel.GetChild(i);
            Assert.Same(sprites[i], slot.GetComponent<Image>().overrideSprite);
            Assert.Equal(140, slot.GetComponent<RectTransform>().anchoredPosition.magnitude, 3);
            // Slot i is turned by -i × 60 degrees, kept in 0 to 360: slot 1 at 300, slot 3 at 180.
            Assert.Equal((360 - i * 60) % 360, slot.eulerAngles.z, 1);
        }
        // Slot 0 sits straight above the centre.
        Assert.Equal(new Vector2(0, 140), wheel.GetChild(0).GetComponent<RectTransform>().anchoredPosition);
        EngineHost.Wait(1.9f);
        Assert.False(done);
        // With these arguments the callback comes between 1.9 and 2.1 seconds.
        EngineHost.Wait(0.2f);
        Assert.True(done);
        // 1800 + 2 * 60 degrees.
        Assert.Equal(120, wheel.localEulerAngles.z, 1);
    }

    // 41
    [Fact]
    public void TextJumpCountsTheTextToTheRoundedEnd()
    {
        var text = new GameObject("num").AddComponent<Text>();
        bool done = false;
        // Counts from 0 to 3.14159 over one second; between the ends the text shows its value as
        // "0.#".
        text.TextJump(0, 3.14159f, 1, () => done = true);
        EngineHost.Wait(0.5f);
        float mid = float.Parse(text.text);
        Assert.InRange(mid, 0.1f, 3.1f);
        Assert.Equal(mid.ToString("0.#"), text.text);
        Assert.False(done);
        EngineHost.Wait(0.6f);
        // The end value shows rounded to one decimal, and only then does the callback run.
        Assert.Equal("3.1", text.text);
        Assert.True(done);
    }

    // 42
    [Fact]
    public void UpdateSliderMapsTheValueToAnOffsetFromMinusWidth()
    {
        var bar = new GameObject("bar");
        bar.AddComponent<RectTransform>().sizeDelta = new Vector2(200, 20);
        // value × width − width: 0.25 × 200 − 200 = −150.
        Assert.Equal(-150, SliderExtension.UpdateSlider(0.25f, bar.transform));
    }

    // 43
    [Fact]
    public void AddTriggersListenerAddsOneEntryPerCallToOneTrigger()
    {
        var go = new GameObject("button");
        int calls = 0;
        go.AddTriggersListener(EventTriggerType.PointerClick, _ => calls++);
        // The second call reuses the EventTrigger made by the first, and invoking every entry runs
        // both listeners.
        var trigger = go.GetComponent<EventTrigger>();
        go.AddTriggersListener(EventTriggerType.PointerClick, _ => calls++);
        Assert.All(trigger.triggers, e => Assert.Equal(EventTriggerType.PointerClick, e.eventID));
        trigger.triggers.ForEach(e => e.callback.Invoke(new BaseEventData()));
        Assert.Equal(2, calls);
    }

    // 44
    [Fact]
    public void ConstraintPresetsEachReplaceTheWholeMask()
    {
        var body = new GameObject("body").AddComponent<Rigidbody2D>();
        body.Constraints_X();
        // Constraints_X sets every flag except FreezePositionX, so only x can move.
        Assert.Equal(~RigidbodyConstraints2D.FreezePositionX, body.constraints);
        body.AddForceAtPosition(new Vector2(50, 50), Vector2.zero);
        // A push with equal x and y parts moves the body along x alone.
        Assert.Equal(new Vector2(1, 0), body.velocity);
        var presets = new (Action<Rigidbody2D>, RigidbodyConstraints2D)[]
        {
            (b => b.ConstraintsX(), RigidbodyConstraints2D.FreezePositionX), (b => b.Constraints_Y(), ~RigidbodyConstraints2D.FreezePositionY),
            (b => b.ConstraintsY(), RigidbodyConstraints2D.FreezePositionY), (b => b.Constraints_XY(), RigidbodyConstraints2D.FreezePosition),
            (b => b.Constraints_Rotation(), RigidbodyConstraints2D.FreezeRotation), (b => b.Constraints_All(), RigidbodyConstraints2D.FreezeAll),
            (b => b.Constraints_NoAll(), RigidbodyConstraints2D.None),
        };
        // Each preset sets the whole mask instead of adding to it, so every result equals its own
        // mask whatever came before.
        foreach (var (preset, mask) in presets)
        {
            preset(body);
            Assert.Equal(mask, body.constraints);
        }
    }

    // 45
    [Fact]
    public void DestroyTransRemovesTheWholeObjectAtFrameEndOrLater()
    {
        new GameObject("now").transform.DestroyTrans();
        new GameObject("later").transform.DestroyTrans(2);
        // Without a delay the object is still found in the same frame and is gone after one step.
        Assert.NotNull(GameObject.Find("now"));
        EngineHost.Step();
        Assert.Null(GameObject.Find("now"));
        EngineHost.Wait(1.9f);
        // With 2 seconds it still exists at 1.9 and is gone by 2.1.
        Assert.NotNull(GameObject.Find("later"));
        EngineHost.Wait(0.2f);
        Assert.Null(GameObject.Find("later"));
    }

    // 46
    [Fact]
    public void DelayTimeRunsTheActionOnceAfterTheDelay()
    {
        int calls = 0;
        UniRxExtension.DelayTime(2, () => calls++);
        EngineHost.Wait(1.9f);
        Assert.Equal(0, calls);
        // By 4.9 seconds the action has run exactly once, so it does not repeat.
        EngineHost.Wait(3);
        Assert.Equal(1, calls);
    }

    // 47
    [Fact]
    public void DictionaryEnumAndMathfExtensions()
    {
        var dict = new Dictionary<string, int>();
        dict.AddData("a", 1);
        // AddData replaces the value of an existing key.
        dict.AddData("a", 2);
        Assert.Equal(2, dict.TryGet("a"));
        dict.RemoveKey("a");
        // Removing a missing key throws nothing, and TryGet gives 0 for a missing key.
        dict.RemoveKey("a");
        Assert.Equal(0, dict.TryGet("a"));
        Assert.Equal(2, EnumExtension.GetEnumLength(typeof(AndroidToast.eToastType)));
        // Max and Min compare the numbers the strings hold: 12 beats 5 although "5" sorts after
        // "12" as text.
        Assert.Equal("12", "5".Max("12"));
        Assert.Equal("5", "5".Min("12"));
        Assert.Equal(3.1, 3.14159.Value_F1());
        // One decimal, rounding to nearest: 3.14159 gives 3.1 and −2.46 gives −2.5.
        Assert.Equal(-2.5, (-2.46).Value_F1());
    }

    // 48
    [Fact]
    public void FGUIUtilConvertsBetweenWorldAndUIPositions()
    {
        Start();
        // UI y counts downward; the way back gives the world point again.
        Vector2 ui = FGUIUtil.WorldToUIPos(new Vector3(1, 2, 0));
        Vector2 above = FGUIUtil.WorldToUIPos(new Vector3(1, 3, 0));
        Assert.Equal(ui.x, above.x, 3);
        Assert.True(above.y < ui.y);
        Vector3 world = FGUIUtil.StagePosFairyGuiToWorld(ui);
        Assert.Equal(1, world.x, 3);
        Assert.Equal(2, world.y, 3);
        var box = new GComponent { x = 100, y = 200 };
        var item = new GImage { x = 10, y = 20, width = 40, height = 60 };
        GRoot.inst.AddChild(box);
        box.AddChild(item);
        // Centre by default: parent (100, 200) + child (10, 20) + half size (20, 30) = (130, 250);
        // false gives the top-left corner (110, 220).
        Assert.Equal(new Vector3(130, 250), FGUIUtil.FGUIGetGlobalPosByChildObj(item));
        Assert.Equal(new Vector3(110, 220), FGUIUtil.FGUIGetGlobalPosByChildObj(item, false));
        // A pivot used as anchor is taken off; an object off the tree counts as global.
        item.pivotX = item.pivotY = 0.5f;
        item.pivotAsAnchor = true;
        // With the pivot as anchor, x and y already mark the centre, so the half size is not
        // added.
        Assert.Equal(new Vector3(110, 220), FGUIUtil.FGUIGetGlobalPosByChildObj(item));
        box.RemoveChild(item);
        // Off the tree the item's own position plus half size is used: (10 + 20, 20 + 30) = (30,
        // 50).
        Assert.Equal(new Vector3(30, 50), FGUIUtil.FGUIGetGlobalPosByChildObj(item));
    }

    // 49
    [Fact]
    public void GoldAnimBurstsCoinsOnTheFrontWindowThatFlyAwayAndGo()
    {
        Start();
        var win = new Window { contentPane = UIPackage.CreateObject("MainPanel", "ExampleView").asCom };
        win.Show();
        // StrategyView opens on top so the test can see DoAnim bring the window from
        // MyGameInfo.com to the front.
        Singleton<FUIFramework.UiManager>.Instance.ShowWind("StrategyView");
        Singleton<MyGameInfo>.Instance.com = win;
        int children = win.contentPane.numChildren;
        Func<GObject> front = () => GRoot.inst.GetChildAt(GRoot.inst.numChildren - 1);
        Assert.NotSame(win, front());
        GoldAnim.DoAnim(10, new Vector2(100, 100), new Vector2(500, 900));
        Assert.Same(win, front());
        EngineHost.Wait(0.6f);
        // Ten coins are asked for; between 9 and 11 "icon" images exist after 0.6 seconds.
        Assert.InRange(Enumerable.Range(0, win.contentPane.numChildren).Count(i => win.contentPane.GetChildAt(i) is GImage { name: "icon" }), 9, 11);
        EngineHost.Wait(3);
        // Three seconds later every coin is gone and the child count is back where it was.
        Assert.Equal(children, win.contentPane.numChildren);
    }

    // 50
    [Fact]
    public void MyPanelManagerAddsCreatesAndRemovesPackages()
    {
        string dir = EngineHost.DataPath = Directory.CreateTempSubdirectory("data").FullName;
        Directory.CreateDirectory(dir + "/Resources");
        // A package is a Pop.xml file under Resources; its component PopView holds one text "t".
        File.WriteAllText(dir + "/Resources/Pop.xml", "<package name=\"Pop\"><component name=\"PopView\"><text name=\"t\" text=\"hi\"/></component></package>");
        var panels = Singleton<MyPanelManager>.Instance;
        GComponent view = null;
        panels.CreatePanel("Pop", "PopView", v => view = v);
        // CreatePanel loads the package and passes back the view sized to the full GRoot.
        Assert.Equal(("Pop", GRoot.inst.width, GRoot.inst.height), (view.name, view.width, view.height));
        Assert.Equal("hi", view.GetChild("t").text);
        Assert.NotNull(panels.CreateObj("Pop", "PopView"));
        Assert.Contains("com PopView\n  text t \"hi\"", UIHost.Dump().Replace("\r", ""));
        // RemovePackage unloads it, so looking it up by name finds nothing.
        panels.RemovePackage("Pop");
        Assert.Null(UIPackage.GetByName("Pop"));
    }

    // Rules

    [Fact]
    public void GameClockCarriesEveryFieldAndScalesItsStep()
    {
        Start();
        foreach (var (from, to) in new[]
        {
            (new DateTime(2024, 1, 31, 23, 59, 59, 990), new DateTime(2024, 2, 1, 0, 0, 0, 10)),
            (new DateTime(2024, 2, 28, 23, 59, 59, 990), new DateTime(2024, 2, 29, 0, 0, 0, 10)),
            (new DateTime(2024, 12, 31, 23, 59, 59, 990), new DateTime(2025, 1, 1, 0, 0, 0, 10)),
        })
        {
            ServerSays(from);
            NextStep();
            // Each case starts 10 ms before midnight and expects 10 ms after it, so one step at
            // normal speed is 20 ms, carrying into the next month, the leap day of 2024 and the
            // next year.
            Assert.Equal(to, GameClock.GetGameTime);
        }
        // At half speed a fixed step adds 40 ms; at three times speed 6 (two or three steps a frame).
        Time.timeScale = 0.5f;
        Assert.Equal(40, NextStep().TotalMilliseconds);
        Time.timeScale = 3;
        Assert.Contains(NextStep().TotalMilliseconds, new[] { 12.0, 18.0 });
    }

    [Fact]
    public void RequestsReportErrorsAndTheClockItsFailure()
    {
        Start();
        var answers = new List<(string, bool)>();
        Action<string> get = url => MUniRxWWWRequest.Instance.GetWWW(url, (t, b) => answers.Add((t, b)));
        // Three requests: an unmapped host, a missing file and an existing file.
        File.WriteAllText(EngineHost.PersistentDataPath + "/some.txt", "data");
        get("http://elsewhere.example/");
        get("file://" + EngineHost.PersistentDataPath + "/none.txt");
        get("file://" + EngineHost.PersistentDataPath + "/some.txt");
        // Answers can come in any order, so each is looked up by value.
        Until(() => answers.Count == 3);
        Assert.Contains(("Cannot resolve destination host", false), answers);
        Assert.Contains(("Cannot connect to destination host", false), answers);
        Assert.Contains(("data", true), answers);
        // A closed port: the clock reports failure and keeps running.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        EngineHost.HostMap["time.example"] = "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
        // The port is taken and at once closed, so the time request finds nobody listening.
        listener.Stop();
        GameClock.CheckServerTime();
        Until(() => GameClock.ServerTimeFaild.Value);
        // A failure does not clear ServerTimeSuccess, which keeps the true of the earlier check.
        Assert.True(GameClock.ServerTimeSuccess.Value);
    }

    [Fact]
    public void SignInOrderCountsMarkedDaysOnly()
    {
        Start();
        var day0 = new DateTime(2024, 3, 1, 12, 0, 0);
        ServerSays(day0);
        var sign = new SignIn();
        sign.StartSignIn();
        // Unmarked start day: slot 1.
        var info = sign.GetSignInfo_order(7);
        // info is kept from here on: each later call updates the same object instead of returning
        // a new one.
        Assert.Equal((false, 1), (info.IsHadSingin, info.SigninIndex));
        for (int d = 0; d < 7; d++)
        {
            sign.AddSignIn(day0.AddDays(d));
        }
        // Day 6, seven marked with today: 7 % 7 gives the last slot.
        ServerSays(day0.AddDays(6));
        sign.GetSignInfo_order(7);
        Assert.Equal((true, 7), (info.IsHadSingin, info.SigninIndex));
        // Day 10, today not yet marked: 8 % 7 = 1, the missed days do not count.
        ServerSays(day0.AddDays(10));
        sign.GetSignInfo_order(7);
        // Day 10 follows seven marked days; 8 % 7 = 1, since days not marked do not count.
        Assert.Equal((false, 1), (info.IsHadSingin, info.SigninIndex));
        sign.AddSignIn(day0.AddDays(10));
        sign.GetSignInfo_order(5);
        // Marking day 10 makes eight marked days, and with a cycle of five 8 % 5 = 3.
        Assert.Equal((true, 3), (info.IsHadSingin, info.SigninIndex));
    }

    [Fact]
    public void SignInSkipCountsCalendarDaysAndListsMissedOnes()
    {
        Start();
        var day0 = new DateTime(2024, 3, 1, 12, 0, 0);
        ServerSays(day0);
        var sign = new SignIn();
        sign.StartSignIn();
        sign.AddSignIn(day0);
        List<int> missed;
        var info = sign.GetSignInfo_Skip(7, out missed);
        // The slot is (days since start + 1) % cycle, with 0 as the last slot; day 0 gives 1.
        Assert.Equal((true, 1), (info.IsHadSingin, info.SigninIndex));
        // The missed list holds the unmarked slots of the current window except today's, future
        // days included.
        Assert.Equal(new[] { 2, 3, 4, 5, 6, 7 }, missed);
        // Day 9: (9 + 1) % 7 = 3, marked or not; the window is days 7 to 13, today left out.
        sign.AddSignIn(day0.AddDays(8));
        ServerSays(day0.AddDays(9));
        sign.GetSignInfo_Skip(7, out missed);
        Assert.Equal((false, 3), (info.IsHadSingin, info.SigninIndex));
        // Window days 7 to 13: day 8 (slot 2) is marked and today (slot 3) is left out, so 1, 4,
        // 5, 6 and 7 stay.
        Assert.Equal(new[] { 1, 4, 5, 6, 7 }, missed);
        sign.AddSignIn(GameClock.GetGameTime);
        sign.GetSignInfo_Skip(7, out missed);
        Assert.Equal((true, 3), (info.IsHadSingin, info.SigninIndex));
        // Day 13: 14 % 7 = 0 becomes the last slot, still of the window of days 7 to 13.
        ServerSays(day0.AddDays(13));
        Assert.Equal(7, sign.GetSignInfo_Skip(7, out missed).SigninIndex);
        // Slot 3 was marked at day 9 and slot 7 is today, so 1, 4, 5 and 6 stay.
        Assert.Equal(new[] { 1, 4, 5, 6 }, missed);
    }

    [Fact]
    public void SignInStartRetroactiveAndLoadRules()
    {
        Start();
        var day0 = new DateTime(2024, 3, 1, 12, 0, 0);
        // An earlier session's save is read by the first SignIn made.
        SaveGame.Save(SignKey, new SignInfoData { IsSetedStartTime = true, StartTime = day0.Date.AddDays(-3) });
        ServerSays(day0);
        var sign = new SignIn();
        sign.StartSignIn();
        List<int> missed;
        // The saved start, three days back, is used: (3 + 1) % 7 = 4.
        Assert.Equal(4, sign.GetSignInfo_Skip(7, out missed).SigninIndex);
        sign.ReStartSignIn();
        // ReStartSignIn moves the start to today, so slot 1.
        Assert.Equal(1, sign.GetSignInfo_Skip(7, out missed).SigninIndex);
        // Back-dating takes past days only, even before the start.
        sign.Retroactive(day0.Date);
        sign.Retroactive(day0.AddDays(1));
        // Neither today nor tomorrow can be back-dated, so today stays unmarked.
        Assert.False(sign.GetSignInfo_order(7).IsHadSingin);
        sign.Retroactive(day0.AddDays(-5));
        // Later instances share the record, which is saved whole.
        new SignIn().SaveData();
        var saved = SaveGame.Load<SignInfoData>(SignKey);
        Assert.Equal(day0.Date, saved.StartTime);
        // The saved start is today after the restart, and the only mark is the back-dated day.
        Assert.Equal(new[] { day0.Date.AddDays(-5) }, saved.mDic_Signin_state.Keys);
    }

    [Fact]
    public void ReckonTimeSkipsWhenStoppedAndCountsRealSecondsWhenFast()
    {
        Start();
        var reckon = GameObject.Find("MainGame").GetComponent<ReckonTime>();
        // RuningTime false stops the count entirely.
        reckon.RuningTime = false;
        int before = ReckonTime.GetRunTime;
        Do("wait 2");
        Assert.Equal(before, ReckonTime.GetRunTime);
        reckon.RuningTime = true;
        Time.timeScale = 2;
        Do("wait 3");
        // At double speed three seconds still count as three, so scaled time is not used.
        Assert.Equal(before + 3, ReckonTime.GetRunTime);
    }

    [Fact]
    public void CheckRunKeepsTheBanWhenDestroyedEarly()
    {
        Start();
        var check = new GameObject("check");
        check.AddComponent<CheckRun>();
        UnityEngine.Object.Destroy(check);
        Do("wait 6");
        // Destroying the component before five seconds leaves the ban on even after six.
        Assert.True(CheckRun.isBanPlay);
    }

    [Fact]
    public void SortsHandleDuplicatesNegativesRangesAndShortLists()
    {
        var list = new List<int> { 5, -2, 1, -4, 3, -3, 2, 1 };
        Quick.QuickSort(list, 0, list.Count - 1);
        // Equal values and negatives come out in order, the two 1s side by side.
        Assert.Equal(new[] { -4, -3, -2, 1, 1, 2, 3, 5 }, list);
        // Only the given range, end included.
        list = new List<int> { 9, 3, 2, 1, 0 };
        Quick.QuickSort(list, 1, 3);
        // Only indexes 1 to 3 are sorted: 3, 2, 1 becomes 1, 2, 3, and 9 and 0 stay put.
        Assert.Equal(new[] { 9, 1, 2, 3, 0 }, list);
        // A null list in SelectSort or InsertionSort, and empty lists in the other two, throw
        // nothing.
        Quick.SelectSort(null);
        Quick.InsertionSort(null);
        Quick.BubbleSort(new List<int>());
        Quick.QuickSort(new List<int>(), 0, -1);
    }

    [Fact]
    public void StartTurnRandomSpinReturnsTheSlotItStopsOn()
    {
        var wheel = Wheel();
        wheel.GetChild(0).GetComponent<Image>().overrideSprite = new Sprite();
        for (int spin = 0; spin < 20; spin++)
        {
            int slot = wheel.StartTurn(0, 1, false, 0);
            // The result is the slot nearest the stop angle: the check maps the gap into −180 to
            // 180, as z = 125 with slot 2 gives (125 − 120 + 540) % 360 − 180 = 5, within 30.
            EngineHost.Wait(1.1f);
            // The slot whose centre is nearest where the wheel stops.
            Assert.InRange((wheel.localEulerAngles.z - slot * 60 + 540) % 360 - 180, -30.01f, 30.01f);
        }
        // No radius keeps the slots where they are; no sprites clears them.
        Assert.Equal(new Vector2(7, 7), wheel.GetChild(3).GetComponent<RectTransform>().anchoredPosition);
        // Giving no sprites clears a sprite set beforehand.
        Assert.Null(wheel.GetChild(0).GetComponent<Image>().overrideSprite);
    }

    [Fact]
    public void MaxAndMinTakeTextAsZeroAndTheSecondOnATie()
    {
        // Text that is no number counts as 0, and on a tie both Max and Min return the second
        // string.
        Assert.Equal("b", "a".Max("b"));
        Assert.Equal("b", "a".Min("b"));
        Assert.Equal("abc", "abc".Max("-1"));
        Assert.Equal("-1", "abc".Min("-1"));
        // "7" and "07" hold the same number, so the second one is returned.
        Assert.Equal("07", "7".Max("07"));
    }

    [Fact]
    public void MyPanelManagerMissingPackagesCallNothing()
    {
        var panels = Singleton<MyPanelManager>.Instance;
        bool called = false;
        // A missing package only logs its message, and the callback is not run.
        Assert.Contains("加载失败！", Log(() => panels.AddPackage("FGUI/None", () => called = true)));
        panels.CreatePanel("FGUI/None", "MainView", v => called = true);
        // An empty path runs no callback either.
        panels.AddPackage("", () => called = true);
        Assert.False(called);
        panels.AddPackage("FGUI/MainPanel", () => called = true);
        // A package that loads runs its callback.
        Assert.True(called);
        Assert.Null(panels.CreateObj("MainPanel", "NoSuchView"));
        // RemovePackage takes the name without its folder, and an unknown name throws nothing.
        panels.RemovePackage("None");
        panels.RemovePackage("MainPanel");
        // Once removed, the package's components can no longer be created.
        Assert.Null(UIPackage.CreateObject("MainPanel", "MainView"));
    }
}
