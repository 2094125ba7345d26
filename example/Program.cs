// The start: lays out the scene, loads "Main" and runs frames, taking one command a line (see README.md).
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Start builds the scene and runs one frame before input is read; then each line goes to Run
    /// until input ends or Engine.quit is set. Only an argument exactly "iOS" picks iOS.
    /// </summary>
    public static void Main(string[] args)
    {
        // Keeps int parsing and the numbers Print and Show write, e.g. 0.5, the same on every
        // machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Start(args.Contains("iOS") ? GameSettings.Platforms.iOS : GameSettings.Platforms.Android);
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Run(line);
        Application.Quit();
    }

    public static void Start(GameSettings.Platforms platform)
    {
        string data = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
        Application.persistentDataPath = string.IsNullOrEmpty(data) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DollGame") : data;
        Application.productName = "DollGame";
        Application.identifier = "com.example.dollgame";
        // Empty entries are dropped: "a,,b" gives two packages, and an unset variable gives none.
        AndroidJavaObject.installedPackages = (Environment.GetEnvironmentVariable("ANDROID_PACKAGES") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries);
        Engine.scenes = new[] { "Main", "GamePlay" };
        // The scene name is ignored, so either scene lays out the same objects.
        Engine.layOut = name => Scene.Build(platform);
        Engine.Load(0);
        Engine.Step();
    }

    public static void Run(string line)
    {
        // A word is a double-quoted run with its quotes kept, or a run of non-spaces: Toast.Show
        // "hi there" 3 gives three words.
        string[] words = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value).ToArray();
        if (words.Length == 0) return;
        if (words[0] == "show") { Show(); return; }
        if (words[0] == "wait")
        {
            // Seconds become 60-per-second frames, rounded: 0.5 runs 30 frames and 0.01 runs 1.
            for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 60); i > 0; i--) Engine.Step();
            return;
        }
        // The key is added before the frame below, so scripts reading Input in that frame see it.
        if (words[0] == "key") Input.keysDown.Add(Enum.Parse<KeyCode>(words[1]));
        else Click(words[0], words.Skip(1).ToArray());
        Engine.Step();
    }

    // A button wired to Type.Member or ObjectName.Member.
    static void Click(string target, string[] args)
    {
        string[] parts = target.Split('.', 2);
        Type type = typeof(GameSettings).Assembly.GetTypes().FirstOrDefault(t => t.Name == parts[0]);
        // A component type resolves to its first component in the scene, active objects first; a
        // non-component type has no instance, so only static members run. With no type, an object
        // of that name is used through GameObject's members.
        object instance = type == null ? Find(parts[0]) : typeof(Component).IsAssignableFrom(type) ? FindComponent(type) : null;
        if (type == null && instance != null) type = typeof(GameObject);
        if (type == null || parts.Length < 2) { Console.WriteLine("No type or object named " + parts[0] + "."); return; }
        // Lets game code that reads currentSelectedGameObject see the clicked object; with no
        // instance the selection is cleared.
        EventSystem.current?.SetSelectedGameObject(instance as GameObject ?? (instance as Component)?.gameObject);
        Input.mouseUp[0] = true;
        // An exception thrown inside the member is logged as its inner exception, and the frame
        // still runs.
        try
        {
            // Overloads with fewer string parameters come first, since a string takes any word:
            // with Foo(int) and Foo(string), Foo 3 calls Foo(int) and Foo x calls Foo(string).
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .Where(m => m.Name == parts[1] && !m.ContainsGenericParameters && (m.IsStatic || instance != null))
                .OrderBy(m => m.GetParameters().Count(p => p.ParameterType == typeof(string))))
            {
                ParameterInfo[] parameters = method.GetParameters();
                // Every parameter past the given words must have a default.
                if (args.Length > parameters.Length || parameters.Skip(args.Length).Any(p => !p.HasDefaultValue)) continue;
                var values = new object[parameters.Length];
                bool parsed = true;
                for (int i = 0; i < parameters.Length; i++)
                    if (i < args.Length) parsed &= TryParse(args[i], parameters[i].ParameterType, out values[i]);
                    else values[i] = parameters[i].DefaultValue;
                if (!parsed) continue;
                object result = method.Invoke(method.IsStatic ? null : instance, values);
                if (method.ReturnType != typeof(void)) Print(result);
                return;
            }
            // With no fitting method, a property, else a field, of that name is read and printed;
            // the words are ignored.
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
            PropertyInfo property = type.GetProperty(parts[1], flags);
            FieldInfo field = type.GetField(parts[1], flags);
            if (property != null) Print(property.GetValue(instance));
            else if (field != null) Print(field.GetValue(instance));
            else Console.WriteLine("No member " + target + " takes those arguments.");
        }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
    }

    static bool TryParse(string word, Type type, out object value)
    {
        value = null;
        bool quoted = word.Length > 1 && word.StartsWith("\"") && word.EndsWith("\"");
        string text = quoted ? word.Substring(1, word.Length - 2) : word;
        // Used by the float and Vector3 cases: "1,2,3" gives three numbers, "1.5" gives one, and a
        // non-number part gives NaN.
        float[] xyz = word.Split(',').Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
        // Quotes are stripped for strings; objects and components are found by name; a quoted word
        // fits no other type.
        if (type == typeof(string)) value = text;
        else if (type == typeof(GameObject)) value = Find(text);
        else if (typeof(Component).IsAssignableFrom(type)) value = Find(text)?.GetComponent(type);
        else if (quoted) return false;
        else if (type == typeof(int) && int.TryParse(word, out int i)) value = i;
        else if (type == typeof(float) && xyz.Length == 1 && !float.IsNaN(xyz[0])) value = xyz[0];
        else if (type == typeof(bool) && bool.TryParse(word, out bool b)) value = b;
        else if (type == typeof(Vector3) && xyz.Length == 3 && !xyz.Any(float.IsNaN)) value = new Vector3(xyz[0], xyz[1], xyz[2]);
        // Null, from a failed parse or a name not found, rejects the overload.
        return value != null;
    }

    // The scene object of that name, an active one first.
    public static GameObject Find(string name)
    {
        return Engine.All().Where(go => go.name == name).OrderBy(go => !go.activeInHierarchy).FirstOrDefault();
    }

    // The scene's component of that type, an active one first.
    public static Component FindComponent(Type type)
    {
        return Engine.All().OrderBy(go => !go.activeInHierarchy).Select(go => go.GetComponent(type)).FirstOrDefault(c => c != null);
    }

    static void Print(object result)
    {
        // Strings and Unity objects print as one value; other sequences join their items with
        // commas, e.g. {1, 2} prints 1, 2.
        bool list = result is IEnumerable items && !(result is string) && !(result is UnityEngine.Object);
        Console.WriteLine(list ? string.Join(", ", ((IEnumerable)result).Cast<object>()) : result ?? "null");
    }

    // What the screen would show: the active objects, indented by hierarchy.
    static void Show()
    {
        // Objects come depth-first from each root, and each ancestor adds two spaces. Only the
        // listed component types add details, and a sprite's color appears only when it is not
        // white.
        foreach (GameObject go in Engine.All().Where(go => go.activeInHierarchy))
        {
            var line = new StringBuilder();
            for (Transform t = go.transform.parent; t != null; t = t.parent) line.Append("  ");
            line.Append(go.name);
            foreach (Component c in go.GetComponents(typeof(Component)))
                line.Append(c switch
                {
                    SpriteRenderer r => " sprite=" + (r.sprite ? r.sprite.name : "none") + (r.color.Equals(Color.white) ? "" : " color=" + r.color),
                    Text t => " text=\"" + t.text + "\"",
                    Image i => " color=" + i.color,
                    CanvasGroup g => " alpha=" + g.alpha.ToString("0.00", CultureInfo.InvariantCulture),
                    AudioSource a => " clip=" + (a.clip ? a.clip.name : "none") + " volume=" + a.volume.ToString("0.00", CultureInfo.InvariantCulture) + (a.isPlaying ? " playing" : " stopped"),
                    _ => ""
                });
            Console.WriteLine(line);
        }
    }
}
