// Starts the game as the example does, on a new data folder, with every static of the engine and the game as at launch.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the test classes: each test object gets its own temporary data folder and captured
/// console output, and Start resets the mutable statics before each run so tests don't see each
/// other's state. Parallel runs are turned off above because these statics and Console.Out are
/// shared.
/// </summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Taken once, when the class is first used, before any test has run the game.
    /// </summary>
    static readonly List<(FieldInfo field, object value)> launch = Snapshot();
    protected readonly string data = Directory.CreateTempSubdirectory().FullName;
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    bool running;

    /// <summary>
    /// Arrays are copied, so a run can change its own without touching the snapshot. Other
    /// collections come back as a new empty instance of the same type, and any other value is kept
    /// as it is.
    /// </summary>
    static object Fresh(object value)
    {
        return value is Array a ? a.Clone() : value is ICollection ? Activator.CreateInstance(value.GetType()) : value;
    }

    static List<(FieldInfo, object)> Snapshot()
    {
        var fields = new List<(FieldInfo, object)>();
        // Takes every type in the assemblies that hold Engine, GameSettings and Scene.
        foreach (Type t in new[] { typeof(Engine), typeof(GameSettings), typeof(Scene) }.SelectMany(t => t.Assembly.GetTypes()))
        {
            // Open generic types have no static fields that can be read or set.
            if (t.ContainsGenericParameters) continue;
            // Runs the static initializers first, so the values recorded are the launch values.
            RuntimeHelpers.RunClassConstructor(t.TypeHandle);
            // Takes only static fields that can be reassigned; constants and readonly fields are
            // left out.
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) fields.Add((f, Fresh(f.GetValue(null))));
        }
        return fields;
    }

    // A run of the game on this test's data folder: the previous one, if any, quits first.
    protected void Start(GameSettings.Platforms platform = GameSettings.Platforms.Android, string packages = "")
    {
        // A second Start in one test quits the running game first; the new run reads the same data
        // folder, so only saved state carries over.
        if (running) Application.Quit();
        running = true;
        // Puts each recorded value back through Fresh again, so the snapshot itself is never
        // handed to the game.
        foreach (var (field, value) in launch) field.SetValue(null, Fresh(value));
        // The game takes its data path and its list of installed Android packages from these
        // variables.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", data);
        Environment.SetEnvironmentVariable("ANDROID_PACKAGES", packages);
        // From here on, printed text goes to the buffer that Output reads.
        Console.SetOut(output);
        Program.Start(platform);
    }

    protected void Run(params string[] commands) { foreach (string c in commands) Program.Run(c); }

    // What was printed since the last call.
    protected string Output()
    {
        string text = output.ToString();
        // Clearing the buffer keeps a later call from returning the same text twice.
        output.GetStringBuilder().Clear();
        return text;
    }

    /// <summary>
    /// The toast's message is the Text on its first child.
    /// </summary>
    protected static string ToastText() { return Obj("Toast").transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text; }

    // Sets a serialized field, as the inspector does.
    protected static void SetField(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    protected static T Find<T>() where T : Component { return (T)Program.FindComponent(typeof(T)); }
    protected static GameObject Obj(string name) { return Program.Find(name); }
    protected static bool Shown(string name) { return Obj(name).activeInHierarchy; }

    /// <summary>
    /// Gives the console back and deletes this test's data folder with everything saved in it.
    /// </summary>
    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(data, true);
    }
}
