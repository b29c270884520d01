/*
 * The host's part of a Unity scene load: the objects the game's code looks up and the prefabs it
 * loads, built in code. The program and the tests build the game through here.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// The level editor of the editor scene, whose buttons the host presses.
    /// </summary>
    public static LevelEditer Editor;

    /// <summary>
    /// Starts the time server, builds the game scene (or the editor scene for level editorLevel
    /// when it is above 0), registers the prefabs and runs the engine's start.
    /// </summary>
    public static void Start(int editorLevel = 0)
    {
        EngineHost.HostMap["time.example"] = TimeServer.Start();
        if (editorLevel > 0)
        {
            // The editor saves hint files where the game reads them.
            EngineHost.PersistentDataPath = EngineHost.DataPath + "/StreamingAssets/HintConfig";
        }
        RegisterPrefabs();
        EngineHost.LoadScene(() => Build(editorLevel));
        EngineHost.Start();
        // Wait (in real time) for the time server's answer, as a device waits for the network.
        for (int i = 0; i < 500 && !GameClock.ServerTimeSuccess.Value && !GameClock.ServerTimeFaild.Value; i++)
        {
            EngineHost.Step();
            System.Threading.Thread.Sleep(10);
        }
        // The first level's objects start on the next frame.
        EngineHost.Step();
    }

    static void Build(int editorLevel)
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 5;
        camera.transform.position = new Vector3(0, 0, -10);
        new GameObject("HintCamera").AddComponent<Camera>().orthographic = true;
        var plan = new GameObject("plan");
        new GameObject("Level");
        new GameObject("pool").AddComponent<SpawnPool>();

        var main = new GameObject("MainGame");
        var game = main.AddComponent<MainGame>();
        game.plan = plan.transform;
        game.click = new AudioClip();
        game.isEditor = editorLevel > 0;
        var input = main.AddComponent<ClickInput>();
        input.distance = 0.5f;
        main.AddComponent<ReckonTime>();

        if (editorLevel > 0)
        {
            var editor = Editor = new GameObject("LevelEditer").AddComponent<LevelEditer>();
            editor.save = new GameObject("save").AddComponent<Button>();
            editor.hint = new GameObject("hint").AddComponent<Button>();
            editor.input = new GameObject("input").AddComponent<InputField>();
            editor.input.text = editorLevel.ToString();
            editor.imgHint = new GameObject("imgHint").AddComponent<Image>();
            editor.fingerHint = Finger("EditorFinger");
            input.levelEditer = editor;
        }
    }

    static void RegisterPrefabs()
    {
        EngineHost.RegisterPrefab("Prefabs/HintFinger", () => Finger("HintFinger").gameObject);
        for (int n = 1; n <= 100; n++)
        {
            EngineHost.RegisterPrefab("Prefabs/Level/level" + n, DemoLevel);
        }
    }

    static Finger Finger(string name)
    {
        var finger = new GameObject(name).AddComponent<Finger>();
        finger.offset = new Vector3(0.3f, -0.3f, 0);
        return finger;
    }

    /// <summary>
    /// One small level: a tappable blocker over the man, who falls into the water below once it
    /// is gone (the fall is the host's physics: a trigger between a limb and the water).
    /// </summary>
    static GameObject DemoLevel()
    {
        var level = new GameObject("level");
        var blocker = Child(level, "ClickDestory1", new Vector3(0, 1, 0), new Vector2(2, 0.5f));
        blocker.tag = "CanClick";
        blocker.AddComponent<ClickDestory>();

        var man = new GameObject("SparkMen");
        man.transform.SetParent(level.transform);
        man.transform.position = new Vector3(0, 2, 0);
        var men = man.AddComponent<SparkMen>();
        men.limbs = new List<Limb>();
        for (int i = 0; i < 2; i++)
        {
            var part = Child(man, "Limb" + i, new Vector3(0, 2 + 0.5f * i, 0), new Vector2(0.3f, 0.5f));
            part.tag = "Player";
            part.AddComponent<Rigidbody2D>();
            var limb = part.AddComponent<Limb>();
            limb.sprite = part.AddComponent<SpriteRenderer>();
            men.limbs.Add(limb);
        }
        men.fires = new List<GameObject>();
        for (int i = 0; i < 3; i++)
        {
            men.fires.Add(Child(man, "fire" + i, Vector3.zero, Vector2.zero));
        }
        men.ef = Child(man, "effect", Vector3.zero, Vector2.zero);

        var water = Child(level, "Water", new Vector3(0, -4, 0), new Vector2(6, 1));
        water.layer = 4;
        water.GetComponent<BoxCollider2D>().isTrigger = true;
        return level;
    }

    static GameObject Child(GameObject parent, string name, Vector3 position, Vector2 size)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        child.transform.position = position;
        if (size != Vector2.zero)
        {
            child.AddComponent<BoxCollider2D>().size = size;
        }
        return child;
    }
}
