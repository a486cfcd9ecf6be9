// The start: builds level 1, then reads one command a line from standard input and does the
// engine's part for it (the command language is in README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Reading stops when standard input ends or when a command leaves Application.quitRequested
    /// set, since Run then returns false.
    /// </summary>
    public static void Main()
    {
        Begin();
        string line;
        while ((line = Console.ReadLine()) != null && Run(line)) { }
    }

    public static void Begin() { Engine.Start(1, Level.Build); }

    // Does one command; false once the game has quit.
    public static bool Run(string line)
    {
        // Removing empty entries lets words be separated by any run of spaces. A tab stays inside
        // a word.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Blank lines, and any line whose first word starts with #, are skipped and keep the loop
        // going.
        if (w.Length == 0 || w[0].StartsWith("#")) return true;
        try
        {
            Do(w);
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("a value is missing or wrong: " + line.Trim());
        }
        return !Application.quitRequested;
    }

    static void Do(string[] w)
    {
        // name(last) joins the words between the command and its final last words, so object names
        // may hold spaces. In "set Barrier Trigger enabled false", name(2) is Barrier Trigger.
        Func<int, string> name = last => string.Join(" ", w.Skip(1).Take(w.Length - 1 - last));
        switch (w[0])
        {
            case "axis": Input.SetAxis(name(1), Number(w[w.Length - 1])); break;
            case "hold": Input.Hold(name(0)); break;
            case "release": Input.Release(name(0)); break;
            case "press": Input.Press(name(0)); break;
            case "wait":
                // Runs up to the given number of frames and stops early on quit. With 0 or less no
                // frame runs, but the state line is still printed.
                for (int i = int.Parse(w[1]); i > 0 && !Application.quitRequested; i--) Engine.Frame();
                Console.WriteLine("frame " + Time.frameCount + " level " + Application.loadedLevel + " timeScale " + Time.timeScale + " cursor " + Cursor.visible);
                break;
            case "click": Click(name(1), w[w.Length - 1]); break;
            case "set": Set(name(2), w[w.Length - 2], w[w.Length - 1]); break;
            case "show": Show(name(0)); break;
            case "list":
                foreach (GameObject go in Engine.objects) Console.WriteLine(go.name + " " + go.transform.position);
                break;
            default: Console.WriteLine("unknown command: " + w[0]); break;
        }
    }

    /// <summary>
    /// The invariant culture makes 0.5 parse the same whatever the system's locale.
    /// </summary>
    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    static GameObject Find(string objectName)
    {
        GameObject go = GameObject.Find(objectName);
        if (go == null) Console.WriteLine("no object " + objectName);
        return go;
    }

    static IEnumerable<MonoBehaviour> Scripts(string objectName)
    {
        GameObject go = Find(objectName);
        // A missing object gives an empty sequence, so after Find's message Click and Set do
        // nothing.
        return go == null ? new MonoBehaviour[0] : go.GetComponents<MonoBehaviour>();
    }

    // As a UI button does during a frame: once the scene's scripts have started, calls the public method
    // on each of the object's scripts that has it, and what it destroyed is gone at the frame's end.
    static void Click(string objectName, string method)
    {
        Engine.StartScripts();
        foreach (MonoBehaviour script in Scripts(objectName))
        {
            // Only public methods with no parameters match. A script without one is skipped
            // without a message.
            MethodInfo m = script.GetType().GetMethod(method, Type.EmptyTypes);
            if (m == null) continue;
            // An exception inside the method goes to standard error, and the remaining scripts are
            // still called.
            try { m.Invoke(script, null); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }
        Engine.DestroyQueued();
    }

    // As the inspector does: sets the public field on each of the object's scripts that has it.
    static void Set(string objectName, string field, string value)
    {
        foreach (MonoBehaviour script in Scripts(objectName))
        {
            FieldInfo f = script.GetType().GetField(field);
            if (f == null) continue;
            // Only bool, int, float and string fields can be set. If parsing throws
            // FormatException, Run catches it, but any earlier scripts have already taken the new
            // value.
            object parsed = f.FieldType == typeof(bool) ? bool.Parse(value) : f.FieldType == typeof(int) ? int.Parse(value)
                          : f.FieldType == typeof(float) ? Number(value) : f.FieldType == typeof(string) ? value : null;
            if (parsed == null) Console.WriteLine("cannot set " + field + ": not a number, bool or text");
            else f.SetValue(script, parsed);
        }
    }

    static void Show(string objectName)
    {
        GameObject go = Find(objectName);
        if (go == null) return;
        Console.WriteLine(go.name + " position " + go.transform.position + " rotation " + go.transform.rotation.eulerAngles + " scale " + go.transform.localScale);
        foreach (Component c in go.components.Where(c => !(c is Transform)))
        {
            IEnumerable<string> values = c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Select(f => Value(f.Name, f.FieldType, f.GetValue(c)))
                .Concat(c.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.DeclaringType != typeof(Component) && p.DeclaringType != typeof(UnityEngine.Object) && p.GetIndexParameters().Length == 0)
                    .Select(p => Value(p.Name, p.PropertyType, p.GetValue(c))));
            if (c is Animation)
                values = values.Concat(((Animation)c).states.Select(s => s.Key + ": time " + s.Value.time.ToString("0.00", CultureInfo.InvariantCulture) + " speed " + s.Value.speed + " playing " + s.Value.playing));
            // Members of types that Value does not handle come back as null and are dropped from
            // the line.
            Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", values.Where(v => v != null)));
        }
    }

    // Numbers, bools, strings, vectors, colours and an asset's name; other values are left out.
    static string Value(string name, Type type, object value)
    {
        // Floats print with up to three decimals: 0.02 stays 0.02 and 1.23456 becomes 1.235.
        if (type == typeof(float)) return name + " " + ((float)value).ToString("0.###", CultureInfo.InvariantCulture);
        // Newlines are escaped so that each component stays on one output line.
        if (type == typeof(string)) return name + " " + ((string)value).Replace("\n", "\\n");
        if (type.IsPrimitive || type == typeof(Vector3) || type == typeof(Color)) return name + " " + value;
        if (type == typeof(AudioClip) || type == typeof(Sprite) || type == typeof(Material))
            return name + " " + (value == null ? "None" : ((UnityEngine.Object)value).name);
        return null;
    }
}
