/*
 * Each test starts the game as the start program does, from a fresh data folder, after putting
 * back every static of the game, the stand-ins and the start (the game keeps static state, so
 * tests run one at a time).
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    protected GameTest()
    {
        foreach (var type in new[] { typeof(MainGame).Assembly, typeof(Scene).Assembly }.SelectMany(a => a.GetTypes()))
        {
            Reset(type);
            if (type.BaseType != null && type.BaseType.IsConstructedGenericType)
            {
                Reset(type.BaseType);
            }
        }
        EngineHost.PersistentDataPath = Directory.CreateTempSubdirectory("game").FullName;
    }

    static unsafe void Reset(Type type)
    {
        if (type.IsGenericTypeDefinition)
        {
            return;
        }
        foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
            if (!field.IsLiteral && !field.IsInitOnly)
            {
                field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            }
        }
        // Reflection won't run a static constructor twice; calling its body puts the initial values back.
        if (type.TypeInitializer != null)
        {
            ((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())();
        }
    }

    /// <summary>
    /// Starts the game (or the editor scene for a level above 0).
    /// </summary>
    protected static void Start(int editorLevel = 0)
    {
        Scene.Start(editorLevel);
    }

    /// <summary>
    /// Runs the start program's typed commands, one a line.
    /// </summary>
    protected static void Do(string commands)
    {
        foreach (var line in commands.Split('\n'))
        {
            Program.Run(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
        }
    }

    protected static MyGameInfo Info => Util.Singleton<MyGameInfo>.Instance;

    /// <summary>
    /// What the game logs (Debug.Log, ads, sounds) while act runs.
    /// </summary>
    protected static string Log(Action act)
    {
        var old = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            act();
        }
        finally
        {
            Console.SetOut(old);
        }
        return log.ToString();
    }

    /// <summary>
    /// The screen as the start program's show prints it.
    /// </summary>
    protected static string Screen => Program.Show();
}
