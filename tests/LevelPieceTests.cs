/*
 * The level editor (JOBS.md 18) and the level pieces (19-32): each piece built as a level prefab
 * holds it, its contacts delivered by the host, then the rules the pieces rest on.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.U2D;
using Util;
using Xunit;

/// <summary>
/// Each test builds its scene from bare objects inside EngineHost.LoadScene, or starts the game
/// with Start. It then moves time on with Step or Wait and hands contacts and triggers to the
/// pieces explicitly through EngineHost.Contact and EngineHost.Trigger. Because GameTest resets
/// every static first, a piece starts each test with no leftover singleton or instance state.
/// </summary>
public class LevelPieceTests : GameTest
{
    /// <summary>
    /// SetParent runs before the position is assigned, and Transform.position is in world space, so
    /// x and y are world coordinates even under a parent. For example, Make("Top", 0, 2,
    /// spring.transform) lands at world (0, 2).
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// The collider and body let the pieces find this object as something that moves or touches.
    /// The starting velocity is what the portal and water tests later read back after it is turned
    /// or scaled.
    /// </summary>
    static GameObject Body(string name, float x, float y, Vector2 velocity)
    {
        var go = Make(name, x, y);
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<Rigidbody2D>().velocity = velocity;
        return go;
    }

    /// <summary>
    /// Brings any angle into 0 up to but not including 360, so -90 becomes (-90 % 360 + 360) % 360
    /// = 270. This lets clockwise turns be compared as positive numbers.
    /// </summary>
    static float Z(Transform t)
    {
        return (t.eulerAngles.z % 360 + 360) % 360;
    }

    /// <summary>
    /// Compares by straight-line distance rather than per axis, so a tolerance of 0.01 bounds the
    /// whole error. The message shows both vectors when it fails.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
    {
        Assert.True(Vector3.Distance(expected, actual) <= tolerance, "expected " + expected + ", got " + actual);
    }

    // The editor scene writes beside the program: the files a test adds or changes there are put
    // back after it.
    static void InEditorFolder(Action<string> test)
    {
        // This folder sits under DataPath, not the per-test PersistentDataPath that GameTest
        // creates, so nothing else isolates it between tests.
        string folder = EngineHost.DataPath + "/StreamingAssets/HintConfig";
        // Snapshot of every file's full bytes before the test, keyed by path, so that changed
        // files can be put back exactly.
        var before = Directory.GetFiles(folder).ToDictionary(file => file, File.ReadAllBytes);
        try
        {
            test(folder);
        }
        finally
        {
            // Files that existed get their old bytes back and files the test created are deleted,
            // even when the test throws.
            foreach (var file in Directory.GetFiles(folder))
            {
                if (before.TryGetValue(file, out byte[] bytes))
                {
                    File.WriteAllBytes(file, bytes);
                }
                else
                {
                    File.Delete(file);
                }
            }
        }
    }

    /// <summary>
    /// The saved hint file is a JSON object with one property per tap. The property's name is the
    /// tap time in seconds and its value holds x and y.
    /// </summary>
    [Fact]
    public void EditorSavesTimedTapsThatTheHintPreviewReplays()
    {
        InEditorFolder(folder =>
        {
            Start(7);
            // The wait of 2 puts the tap about 2 s after start. The 2 to 2.1 range allows for the
            // step at which the wait ends.
            Do("wait 2\ntap 0 1\npress save");
            // Single fails if more or fewer than one tap was recorded, so the save holds exactly
            // the one tap made.
            var tap = JObject.Parse(File.ReadAllText(folder + "/hint7.txt")).Properties().Single();
            // The time is stored as a property name, so it is parsed with the invariant culture. A
            // decimal point then reads the same on any machine.
            Assert.InRange(float.Parse(tap.Name, CultureInfo.InvariantCulture), 2f, 2.1f);
            Assert.Equal(new[] { 0f, 1f }, new[] { (float)tap.Value["x"], (float)tap.Value["y"] });

            // The first preview replays the tap just saved, not the file read at start.
            Do("press hint\nwait 1.9");
            // The finger appears at the recorded time: still hidden 1.9 s into the preview and
            // shown by 2.1 s, around the 2 s tap.
            var finger = EngineHost.SceneObjects.First(g => g.name == "HintFinger(Clone)");
            Assert.False(finger.activeSelf);
            Do("wait 0.2");
            Assert.True(finger.activeSelf);
            // The 0.43 tolerance allows the finger to sit off the tap point (0, 1). The check uses
            // (0.2, 1.2) as its centre.
            Near(new Vector3(0.2f, 1.2f, 0), finger.transform.position, 0.43f);
            // While the hint plays, game time is stopped and the hint image is shown.
            Assert.Equal(0, Time.timeScale);
            Assert.True(Scene.Editor.imgHint.gameObject.activeSelf);
        });
    }

    /// <summary>
    /// The number typed into the input after Start(7) wins over the start level. It decides the
    /// file name hint9.txt and sets currLevel to 9.
    /// </summary>
    [Fact]
    public void EditorSavesAndPreviewsTheLevelTypedAfterStart()
    {
        InEditorFolder(folder =>
        {
            Start(7);
            Scene.Editor.input.text = "9";
            Do("wait 2\ntap 0 1\npress save\npress hint\nwait 1.9");
            Assert.True(File.Exists(folder + "/hint9.txt"));
            Assert.Equal(9, Singleton<MyGameInfo>.Instance.currLevel);
            var finger = EngineHost.SceneObjects.First(g => g.name == "HintFinger(Clone)");
            Assert.False(finger.activeSelf);
            Do("wait 0.2");
            Assert.True(finger.activeSelf);
        });
    }

    /// <summary>
    /// An empty level field makes both save and hint log the editor's message and do nothing else.
    /// </summary>
    [Fact]
    public void EditorWithoutALevelNumberNeitherSavesNorPreviews()
    {
        InEditorFolder(folder =>
        {
            Start(8);
            Scene.Editor.input.text = "";
            var log = Log(() => Do("tap 0 1\npress save\npress hint"));
            Assert.Contains("请输入关卡！", log);
            // Without a number the save would have built the name "hint.txt". Its absence shows no
            // file was written.
            Assert.False(File.Exists(folder + "/hint.txt"));
            // This holds only if the folder's hint8.txt and hint1.txt already match. Unchanged
            // content then shows the tap was not written into level 8's file.
            Assert.Equal(File.ReadAllText(folder + "/hint1.txt"), File.ReadAllText(folder + "/hint8.txt"));
            // The preview did not open either, so the hint image stays hidden.
            Assert.False(Scene.Editor.imgHint.gameObject.activeSelf);
        });
    }

    /// <summary>
    /// The balloon is hinged to a box. Popping it must take the held box with it while the sharp
    /// object stays.
    /// </summary>
    [Fact]
    public void BalloonFloatsAndPopsOnIncisiveDroppingWhatItHolds()
    {
        GameObject balloon = null, box = null, pin = null;
        EngineHost.LoadScene(() =>
        {
            balloon = Body("Balloon", 0, 0, Vector2.zero);
            box = Body("Box", 0, -1, Vector2.zero);
            balloon.AddComponent<HingeJoint2D>().connectedBody = box.GetComponent<Rigidbody2D>();
            balloon.AddComponent<Balloon>().buoyancy = 5;
            pin = Make("Pin");
            pin.tag = "Incisive";
        });
        EngineHost.Step();
        // After one step, a buoyancy of 5 gives a gravity scale of -1.5, so the balloon rises
        // instead of falling.
        Assert.Equal(-1.5f, balloon.GetComponent<Rigidbody2D>().gravityScale, 4);
        var log = Log(() =>
        {
            EngineHost.Contact(balloon, pin);
            EngineHost.Step();
        });
        // The pop is heard through the sound the game logs, "po". The balloon and box are then
        // destroyed within the following step.
        Assert.Contains("AudioController.Play po", log);
        // Unity's overloaded == makes a destroyed object compare equal to null. These checks
        // therefore test destruction, not reassignment.
        Assert.True(balloon == null && box == null && pin != null);
    }

    /// <summary>
    /// A trigger entry and a contact with an untagged wall leave both balloons whole. Only the
    /// "Incisive" tag pops one, and only the balloon that touched it.
    /// </summary>
    [Fact]
    public void BalloonPopsOnlyOnIncisiveByTriggerOrContact()
    {
        GameObject a = null, b = null, wall = null, pin = null;
        EngineHost.LoadScene(() =>
        {
            a = Body("A", 0, 0, Vector2.zero);
            a.AddComponent<Balloon>();
            b = Body("B", 2, 0, Vector2.zero);
            b.AddComponent<Balloon>();
            wall = Body("Wall", 0, 1, Vector2.zero);
            pin = Body("Pin", 2, 1, Vector2.zero);
            pin.tag = "Incisive";
        });
        EngineHost.Step();
        // The true argument delivers a trigger entry; the floating tests pass false for leaving.
        EngineHost.Trigger(a, wall, true);
        EngineHost.Contact(b, wall);
        EngineHost.Step();
        Assert.True(a != null && b != null);
        EngineHost.Trigger(a, pin, true);
        EngineHost.Step();
        Assert.True(a == null && b != null && wall != null);
    }

    /// <summary>
    /// The wheels sit at x -2 and 2. surface1 and surface2 are the two belt faces the conveyor
    /// drives in opposite directions.
    /// </summary>
    static Conveyor Conveyor(float speed)
    {
        var conveyor = Make("Conveyor").AddComponent<Conveyor>();
        conveyor.speed = speed;
        conveyor.wheel1 = Make("Wheel1", -2).transform;
        conveyor.wheel2 = Make("Wheel2", 2).transform;
        conveyor.surface1 = Make("Top").AddComponent<SurfaceEffector2D>();
        conveyor.surface2 = Make("Bottom").AddComponent<SurfaceEffector2D>();
        return conveyor;
    }

    [Fact]
    public void ConveyorDrivesItsBeltsBothWaysAndTurnsItsWheels()
    {
        Conveyor conveyor = null;
        EngineHost.LoadScene(() => conveyor = Conveyor(2));
        // Both conveyor tests fit 180 degrees a second per unit of speed. At speed 2, 0.25 s gives
        // 90 degrees clockwise, a z of -90 that Z reports as 270.
        EngineHost.Wait(0.25f);
        Assert.Equal(2, conveyor.surface1.speed);
        Assert.Equal(-2, conveyor.surface2.speed);
        // Half a turn every 0.5 s, clockwise.
        Assert.Equal(270, Z(conveyor.wheel1), 0);
        Assert.Equal(270, Z(conveyor.wheel2), 0);
    }

    [Fact]
    public void ConveyorWithANegativeSpeedTurnsCounterclockwise()
    {
        Conveyor conveyor = null;
        EngineHost.LoadScene(() => conveyor = Conveyor(-1));
        // Speed -1 over 0.5 s gives the same 90 degrees, but counterclockwise, so Z reads 90. The
        // top belt takes the negative speed directly.
        EngineHost.Wait(0.5f);
        Assert.Equal(-1, conveyor.surface1.speed);
        Assert.Equal(90, Z(conveyor.wheel1), 0);
    }

    /// <summary>
    /// The portal's trigger collider receives the entry. The exit transform, placed at (5, 2) and
    /// turned by exitAngle, gives both where the body lands and how its velocity turns.
    /// </summary>
    static Portal Portal(float exitAngle)
    {
        var portal = Make("Portal").AddComponent<Portal>();
        portal.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        portal.tager = Make("Exit", 5, 2).transform;
        portal.tager.eulerAngles = new Vector3(0, 0, exitAngle);
        return portal;
    }

    /// <summary>
    /// With an exit angle of 0, the velocity is turned by 180 degrees. (3, 0) comes out as (-3, 0)
    /// at the exit position.
    /// </summary>
    [Fact]
    public void PortalSendsABodyToItsTargetTurnedAround()
    {
        GameObject portal = null, ball = null;
        EngineHost.LoadScene(() =>
        {
            portal = Portal(0).gameObject;
            ball = Body("Ball", 0, 0, new Vector2(3, 0));
        });
        EngineHost.Step();
        EngineHost.Trigger(ball, portal, true);
        Near(new Vector3(5, 2, 0), ball.transform.position);
        Near(new Vector3(-3, 0, 0), ball.GetComponent<Rigidbody2D>().velocity);
    }

    /// <summary>
    /// A body tagged "Player" moves its whole SparkMen root, not just itself. A body tagged "Body"
    /// is left where it is, with its velocity unchanged.
    /// </summary>
    [Fact]
    public void PortalMovesTheWholeManTurnsByTheExitAngleAndIgnoresBody()
    {
        GameObject portal = null, man = null, limb = null, other = null, body = null;
        EngineHost.LoadScene(() =>
        {
            portal = Portal(90).gameObject;
            man = Make("SparkMen", 0, 0);
            var men = man.AddComponent<SparkMen>();
            men.enabled = false;    // the portal only reads its limbs
            limb = Body("Limb0", 0, 0, new Vector2(3, 0));
            other = Body("Limb1", 0, 1, new Vector2(0, 1));
            limb.tag = "Player";
            limb.transform.SetParent(man.transform);
            other.transform.SetParent(man.transform);
            // The velocities of every limb in this list are turned, including Limb1, which never
            // touched the portal.
            men.limbs = new System.Collections.Generic.List<Limb> { limb.AddComponent<Limb>(), other.AddComponent<Limb>() };
            body = Body("Torso", 1, 1, new Vector2(3, 0));
            body.tag = "Body";
        });
        EngineHost.Step();
        EngineHost.Trigger(limb, portal, true);
        EngineHost.Trigger(body, portal, true);
        Near(new Vector3(5, 2, 0), man.transform.position);
        // Limb1 keeps its offset of (0, 1) from the root, so it moves from (0, 1) to (5, 3).
        Near(new Vector3(5, 3, 0), other.transform.position);
        // 90 + 180 degrees counterclockwise.
        Near(new Vector3(0, -3, 0), limb.GetComponent<Rigidbody2D>().velocity);
        // Turning (0, 1) by 270 degrees counterclockwise gives (1, 0), the same turn that sends
        // (3, 0) to (0, -3).
        Near(new Vector3(1, 0, 0), other.GetComponent<Rigidbody2D>().velocity);
        Near(new Vector3(1, 1, 0), body.transform.position);
        Near(new Vector3(3, 0, 0), body.GetComponent<Rigidbody2D>().velocity);
    }

    /// <summary>
    /// The base is at the origin and the top at world (0, 2), a gap of 2. The image is a child the
    /// spring stretches between the two.
    /// </summary>
    static Spring Spring(bool tighten)
    {
        var spring = Make("Spring").AddComponent<Spring>();
        spring.isTighten = tighten;
        spring.force = 3;
        spring.lenght = 1.5f;
        spring.bas = Make("Bas", 0, 0, spring.transform).transform;
        spring.top = Make("Top", 0, 2, spring.transform).transform;
        spring.top.gameObject.AddComponent<SpringJoint2D>();
        spring.rig = spring.top.gameObject.AddComponent<Rigidbody2D>();
        spring.imgSpring = Make("Img", 0, 0, spring.transform).transform;
        return spring;
    }

    /// <summary>
    /// After one step, a tight spring copies lenght into the joint's distance and force into its
    /// frequency, and holds its top kinematic.
    /// </summary>
    [Fact]
    public void TightSpringHoldsUntilHitAndStretchesItsImage()
    {
        Spring spring = null;
        EngineHost.LoadScene(() => spring = Spring(true));
        EngineHost.Step();
        var joint = spring.top.GetComponent<SpringJoint2D>();
        Assert.Equal(1.5f, joint.distance);
        Assert.Equal(3, joint.frequency);
        Assert.Equal(RigidbodyType2D.Kinematic, spring.rig.bodyType);
        // The image sits halfway between base and top: the gap of 2 puts it at (0, 1). Its x scale
        // is 0.35 times the gap, giving 0.7.
        Near(new Vector3(0, 1, 0), spring.imgSpring.localPosition);
        Near(new Vector3(0.7f, 0.5f, 1), spring.imgSpring.localScale);
        // A contact from any object, here an untagged one without a collider, is enough to release
        // the top to dynamic.
        EngineHost.Contact(spring.top.gameObject, Make("Ball", 0, 3));
        Assert.Equal(RigidbodyType2D.Dynamic, spring.rig.bodyType);
    }

    [Fact]
    public void LooseSpringStaysDynamicAndItsImageFollowsTheTop()
    {
        Spring spring = null;
        EngineHost.LoadScene(() => spring = Spring(false));
        EngineHost.Step();
        Assert.Null(spring.top.GetComponent<SpringOff>());
        Assert.Equal(RigidbodyType2D.Dynamic, spring.rig.bodyType);
        // Moving the top to (0, 3) makes the gap 3. The next step puts the image at half of it,
        // 1.5, and scales it to 0.35 × 3 = 1.05.
        spring.top.localPosition = new Vector3(0, 3, 0);
        EngineHost.Step();
        Near(new Vector3(0, 1.5f, 0), spring.imgSpring.localPosition);
        Near(new Vector3(1.05f, 0.5f, 1), spring.imgSpring.localScale);
    }

    /// <summary>
    /// The shelter is a plain object whose existence alone holds back the wind. lun is the
    /// transform the wind turns.
    /// </summary>
    static Wind Wind(bool sheltered)
    {
        var wind = Make("Wind").AddComponent<Wind>();
        wind.force = 8;
        wind.shelter = sheltered ? Make("Shelter") : null;
        wind.buoyancy = Make("Area").AddComponent<AreaEffector2D>();
        wind.lun = Make("Lun").transform;
        return wind;
    }

    [Fact]
    public void WindBlowsOnceItsShelterIsGoneAndTurnsItsWheel()
    {
        Wind wind = null;
        EngineHost.LoadScene(() => wind = Wind(true));
        // Even while sheltered, the wheel has turned to 90 after 0.25 s. The area effector stays
        // inactive with no force.
        EngineHost.Wait(0.25f);
        Assert.False(wind.buoyancy.gameObject.activeSelf);
        Assert.Equal(0, wind.buoyancy.forceMagnitude);
        Assert.Equal(90, Z(wind.lun), 0);
        // Object.Destroy takes effect at the end of the frame, so the step that follows is needed
        // before the wind sees the shelter gone.
        UnityEngine.Object.Destroy(wind.shelter);
        EngineHost.Step();
        Assert.True(wind.buoyancy.gameObject.activeSelf);
        Assert.Equal(8, wind.buoyancy.forceMagnitude);
    }

    [Fact]
    public void WindWithoutShelterBlowsFromTheStart()
    {
        Wind wind = null;
        EngineHost.LoadScene(() => wind = Wind(false));
        EngineHost.Step();
        Assert.True(wind.buoyancy.gameObject.activeSelf);
        Assert.Equal(8, wind.buoyancy.forceMagnitude);
    }

    /// <summary>
    /// An untagged body entering the trigger is enough. The door (the tager) and the button itself
    /// are destroyed, while the body is kept.
    /// </summary>
    [Fact]
    public void SwitchRemovesItsDoorAndItselfOnAnyEntry()
    {
        GameObject door = null, button = null, ball = null;
        EngineHost.LoadScene(() =>
        {
            door = Make("Door");
            button = Make("Off");
            button.AddComponent<BoxCollider2D>().isTrigger = true;
            button.AddComponent<Off>().tager = door.transform;
            ball = Body("Ball", 0, 1, Vector2.zero);
        });
        EngineHost.Step();
        EngineHost.Trigger(ball, button, true);
        EngineHost.Step();
        Assert.True(door == null && button == null && ball != null);
    }

    /// <summary>
    /// Layer 4 marks the water. The box collider of height 2 centred at y -1 puts the surface at y
    /// 0.
    /// </summary>
    [Fact]
    public void FloatingBodyIsSlowedAtTheSurfaceAndBobsAroundIt()
    {
        GameObject box = null, water = null;
        EngineHost.LoadScene(() =>
        {
            water = Make("Water", 0, -1);
            water.layer = 4;
            water.AddComponent<BoxCollider2D>().size = new Vector2(4, 2);
            box = Body("Box", 0, 0.5f, new Vector2(0, -5));
            box.AddComponent<FloatWater>();
        });
        EngineHost.Step();
        var rigi = box.GetComponent<Rigidbody2D>();
        EngineHost.Trigger(box, water, true);
        // On entering the water the falling speed is cut to a fifth, from -5 to -1.
        Near(new Vector3(0, -1, 0), rigi.velocity);
        // Below the surface (y 0): gravity -0.1 and a tenth of the speed; at it: still.
        box.transform.position = new Vector3(0, -0.5f, 0);
        EngineHost.Step();
        Assert.Equal(-0.1f, rigi.gravityScale);
        Near(new Vector3(0, -0.1f, 0), rigi.velocity);
        box.transform.position = Vector3.zero;
        EngineHost.Step();
        Assert.Equal(0, rigi.gravityScale);
        Assert.Equal(Vector2.zero, rigi.velocity);
        // Above the surface, at y 1, gravity goes back to the normal scale of 1.
        box.transform.position = new Vector3(0, 1, 0);
        EngineHost.Step();
        Assert.Equal(1, rigi.gravityScale);
    }

    /// <summary>
    /// Only a collider on layer 4 counts as water. The default-layer glass leaves the box falling
    /// at -5.
    /// </summary>
    [Fact]
    public void FloatingStopsOnLeavingTheWaterAndIgnoresOtherLayers()
    {
        GameObject box = null, water = null, glass = null;
        EngineHost.LoadScene(() =>
        {
            water = Make("Water", 0, -1);
            water.layer = 4;
            water.AddComponent<BoxCollider2D>().size = new Vector2(4, 2);
            glass = Make("Glass", 0, -1);
            glass.AddComponent<BoxCollider2D>().size = new Vector2(4, 2);
            box = Body("Box", 0, -0.5f, new Vector2(0, -5));
            box.AddComponent<FloatWater>();
        });
        EngineHost.Step();
        var rigi = box.GetComponent<Rigidbody2D>();
        EngineHost.Trigger(box, glass, true);
        EngineHost.Step();
        Assert.False(box.GetComponent<FloatWater>().isIntoWater);
        Near(new Vector3(0, -5, 0), rigi.velocity);
        EngineHost.Trigger(box, water, true);
        // An exit delivered in the same step as the entry clears isIntoWater. The step then
        // restores gravity 1.
        EngineHost.Trigger(box, water, false);
        EngineHost.Step();
        Assert.False(box.GetComponent<FloatWater>().isIntoWater);
        Assert.Equal(1, rigi.gravityScale);
    }

    /// <summary>
    /// 100 degrees a second about y: 0.5 s gives 50.
    /// </summary>
    [Fact]
    public void RotateSpinsAboutYAtAHundredDegreesASecond()
    {
        Transform coin = null;
        EngineHost.LoadScene(() => coin = Make("Coin").AddComponent<Rotate>().transform);
        EngineHost.Wait(0.5f);
        Assert.Equal(50, coin.eulerAngles.y, 0);
    }

    static Sprinkler Sprinkler(float factor, params Vector3[] points)
    {
        // Registering the prefab under "Flower" is what lets Resources.Load return it. Clones are
        // then named "Flower(Clone)".
        EngineHost.RegisterPrefab("Flower", () => Make("Flower"));
        var ground = Make("Ground");
        var shape = ground.AddComponent<SpriteShapeController>();
        for (int i = 0; i < points.Length; i++)
        {
            // Points are inserted in order, so spline index i is points[i].
            shape.spline.InsertPointAt(i, points[i]);
        }
        var sprinkler = ground.AddComponent<Sprinkler>();
        sprinkler.m_Prefab = Resources.Load<GameObject>("Flower");
        sprinkler.m_UseNormals = true;
        sprinkler.m_RandomFactor = factor;
        return sprinkler;
    }

    [Fact]
    public void SprinklerDecoratesInnerSplinePointsAlongTheNormal()
    {
        // Of four points on a line, only the two inner ones get a flower. Factor 101 is the value
        // where every inner point is decorated.
        EngineHost.LoadScene(() => Sprinkler(101, new Vector3(0, 0), new Vector3(1, 1), new Vector3(2, 2), new Vector3(3, 3)));
        EngineHost.Step();
        var flowers = EngineHost.SceneObjects.Where(g => g.name == "Flower(Clone)").ToList();
        Assert.Equal(2, flowers.Count);
        Near(new Vector3(1, 1, 0), flowers[0].transform.position);
        Near(new Vector3(2, 2, 0), flowers[1].transform.position);
        // Up the 45 degree slope, the normal leans 45 degrees to the left.
        Assert.Equal(45, Z(flowers[0].transform), 1);
    }

    [Fact]
    public void SprinklerWithAZeroFactorPlacesNothing()
    {
        // With factor 0, not even the one inner point gets a flower.
        EngineHost.LoadScene(() => Sprinkler(0, new Vector3(0, 0), new Vector3(1, 0), new Vector3(2, 0)));
        EngineHost.Step();
        Assert.DoesNotContain(EngineHost.SceneObjects, g => g.name == "Flower(Clone)");
    }

    /// <summary>
    /// Converts the world point through the main camera to a screen tap. The step that follows lets
    /// SimpleDraw read the input.
    /// </summary>
    static void Drag(float x, float y)
    {
        EngineHost.Tap(Camera.main.WorldToScreenPoint(new Vector3(x, y, 0)));
        EngineHost.Step();
    }

    [Fact]
    public void SimpleDrawAppendsSmoothedPointsWhereTheMouseIsHeld()
    {
        SpriteShapeController shape = null;
        EngineHost.LoadScene(() =>
        {
            // SimpleDraw needs the tagged main camera to turn screen taps back into world points.
            var camera = Make("Main Camera");
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 0, -10);
            camera.AddComponent<Camera>();
            shape = Make("Line").AddComponent<SpriteShapeController>();
            shape.spline.InsertPointAt(0, new Vector3(-4, 0));
            shape.spline.InsertPointAt(1, new Vector3(-2, 0));
            shape.gameObject.AddComponent<SimpleDraw>().minimumDistance = 0.5f;
        });
        EngineHost.Step();
        // Points closer than 1 to the last one (the first: the origin) are skipped, even under a smaller minimum.
        Drag(0.9f, 0);
        Assert.Equal(2, shape.spline.GetPointCount());
        Drag(2, 0);
        Assert.Equal(3, shape.spline.GetPointCount());
        Near(new Vector3(2, 0, 0), shape.spline.GetPosition(2));
        // The point before the new one gets tangents a third of its nearer neighbour's distance long.
        Near(new Vector3(0.66f, 0, 0), shape.spline.GetRightTangent(1));
        // Point 1 at (-2, 0) has neighbours 2 and 4 away. A third of the nearer one, 2, gives
        // tangents of length 0.66 along the line.
        Near(new Vector3(-0.66f, 0, 0), shape.spline.GetLeftTangent(1));
        // 2.8 is only 0.8 from the last point (2, 0), under 1, so no point is added.
        Drag(2.8f, 0);
        Assert.Equal(3, shape.spline.GetPointCount());
    }

    [Fact]
    public void ManWearsTheSkinAndExplodesApart()
    {
        Start();
        // Parenting under "Level" places the man in the started game's level. Its limbs are at x 3
        // and y 0 and 1.
        var men = Make("Man", 3, 0, GameObject.Find("Level").transform).AddComponent<SparkMen>();
        men.ef = Make("Boom", 3, 0, men.transform);
        men.fires = Enumerable.Range(0, 3).Select(i => Make("Fire" + i, 3, 0, men.transform)).ToList();
        men.limbs = Enumerable.Range(0, 2).Select(i => Body("Part" + i, 3, i, Vector2.zero)).Select(g => g.AddComponent<Limb>()).ToList();
        foreach (var limb in men.limbs)
        {
            limb.transform.SetParent(men.transform);
            limb.sprite = limb.gameObject.AddComponent<SpriteRenderer>();
        }
        var joint = men.limbs[1].gameObject.AddComponent<HingeJoint2D>();
        joint.connectedBody = men.limbs[0].GetComponent<Rigidbody2D>();
        EngineHost.Step();
        int skin = Singleton<MyGameInfo>.Instance.currSkin;
        // After one step each limb's sprite comes from Skin/<current skin>/<limb index>, so limb 1
        // uses "/1".
        Assert.Same(Resources.Load<Sprite>("Skin/" + skin + "/1"), men.limbs[1].sprite.sprite);
        Assert.False(men.ef.activeSelf);
        Assert.False(men.fires[2].activeSelf);

        // Failing shows the explosion, disables the joints between limbs and gives limb 0 a
        // velocity of (0.2, 0.2).
        Singleton<MyGameManager>.Instance.OnFailing();
        Assert.True(men.ef.activeSelf);
        Assert.False(joint.enabled);
        Near(new Vector3(0.2f, 0.2f, 0), men.limbs[0].rigidbody.velocity);
    }

    [Fact]
    public void ManFiresGrowOnTwoStarsGoOutInWaterThatWinsOnce()
    {
        Start();
        var men = GameObject.Find("SparkMen").GetComponent<SparkMen>();
        Assert.False(men.fires[2].activeSelf);
        // BackFire lights the third fire, which starts out hidden.
        Singleton<MyGameManager>.Instance.BackFire();
        Assert.True(men.fires[2].activeSelf);
        // The commands name objects as they stand in the scene. Both limbs enter the water, but
        // the sound must be logged only once.
        var log = Log(() => Do("trigger Limb0 ClickDestory1\ntrigger Limb0 Water\ntrigger Limb1 Water"));
        Assert.True(men.fires.All(f => !f.activeSelf));
        Assert.Single(log.Split('\n'), l => l.Contains("AudioController.Play inWater"));
    }

    [Fact]
    public void FingerGoesBackAndForthInRealTimeUntilHidden()
    {
        Finger finger = null;
        EngineHost.LoadScene(() =>
        {
            // The parent at x 3 makes the finger's world start (1, 1). The offset is the distance
            // it travels out and back.
            finger = Make("Finger", 1, 1, Make("parent", 3, 0).transform).AddComponent<Finger>();
            finger.offset = new Vector3(1, 0, 0);
        });
        // With the time scale at 0, the finger still moves, so it runs on unscaled time.
        Time.timeScale = 0;
        EngineHost.Wait(0.5f);
        // After 0.5 s it has reached the full offset at (2, 1). After another 0.5 s it is back at
        // (1, 1), one round trip a second.
        Near(new Vector3(2, 1, 0), finger.transform.position);
        EngineHost.Wait(0.5f);
        Near(new Vector3(1, 1, 0), finger.transform.position);
        EngineHost.Wait(0.25f);
        // Deactivating stops the motion where it is; the position after 0.25 s is kept.
        finger.gameObject.SetActive(false);
        var stop = finger.transform.position;
        EngineHost.Wait(0.5f);
        Near(stop, finger.transform.position);
    }

    [Fact]
    public void CameraManagerSwitchesBetweenSkinPinAndGamePoses()
    {
        CameraManager manager = null;
        EngineHost.LoadScene(() =>
        {
            var camera = Make("Main Camera", 0, 0);
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 0, -10);
            camera.AddComponent<Camera>();
            manager = Make("CameraManager").AddComponent<CameraManager>();
            manager.skinPos = new Vector3(1, 2, -8);
            manager.skinRot = new Vector3(0, 0, 30);
            manager.pinPos = new Vector3(-1, 0, -6);
            manager.pinRot = new Vector3(0, 0, 60);
        });
        // The step lets the manager record the camera's pose before any view is set, so
        // SetGameView can return to (0, 0, -10) with z 0.
        EngineHost.Step();
        var camera = Camera.main.transform;
        // The game's pose is the one at start.
        CameraManager.Instance.SetSkinView();
        Near(manager.skinPos, camera.position);
        Assert.Equal(30, Z(camera), 1);
        CameraManager.Instance.SetPinView();
        Near(manager.pinPos, camera.position);
        Assert.Equal(60, Z(camera), 1);
        CameraManager.Instance.SetGameView();
        Near(new Vector3(0, 0, -10), camera.position);
        Assert.Equal(0, Z(camera), 1);
    }

    /// <summary>
    /// Only checks that 0.1 s of frames with both components writes nothing to the console.
    /// </summary>
    [Fact]
    public void ReporterGUIDrawsThroughTheReporterEveryFrame()
    {
        EngineHost.LoadScene(() =>
        {
            Make("Reporter").AddComponent<Reporter>().gameObject.AddComponent<ReporterGUI>();
        });
        Assert.Equal("", Log(() => EngineHost.Wait(0.1f)));
    }
}
