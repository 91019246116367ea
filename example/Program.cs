// Example host: starts the game on the stand-in engine and plays it from typed lines on standard
// input, one line at a time; `show` prints what the screen would show.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Program
{
    public static int Main()
    {
        // Parsing and printing use the invariant culture, so "0.5" reads as one half and floats
        // print with a dot on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Subscribed before Scenes.Start, so the load of the Menu is printed too.
        Engine.SceneLoaded += name => Console.WriteLine("scene " + name);
        Scenes.Start();
        string line;
        // The loop ends at the end of input or once the game has called Application.Quit, which
        // sets QuitRequested.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Reflection wraps a script's exception in a TargetInvocationException, so the inner
            // exception's message is the one shown when there is one.
            try { Console.Write(Host.Run(line)); }
            catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
        }
        if (Engine.QuitRequested) Console.WriteLine("quit");
        return 0;
    }
}

public static class Host
{
    /// <summary>
    /// Looked up at each use rather than kept, because loading a scene removes the old Player and
    /// builds a new one.
    /// </summary>
    static GameObject Player => GameObject.Find("Player");

    /// <summary>Carries out one typed line and returns what it prints.</summary>
    public static string Run(string line)
    {
        // At most two pieces: the command word and the rest, so "click MenuManager.Play 1" gives
        // "click" and "MenuManager.Play 1"; an empty line gives no words and falls to the default
        // case as one plain frame.
        var words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        var rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words.FirstOrDefault())
        {
            case "wait":
                // "wait 3" runs three frames; zero or a negative count runs none, and text that is
                // not a number throws and is reported by Main.
                for (int i = int.Parse(rest); i > 0; i--) Engine.Frame();
                return "";
            case "click":
                Engine.Frame(() => Click(rest));
                return "";
            case "touch":
                Engine.Touch(Player, GameObject.Find(rest));
                // Touch and leave only record the contact change; the frame after the switch sends
                // the contact messages.
                break;
            case "leave":
                Engine.Leave(Player, rest);
                break;
            case "show":
                // Sorting on !activeInHierarchy puts active objects first and keeps the order made
                // among equals, so an active object wins over an inactive one of the same name; no
                // frame runs.
                return Show(Engine.Objects.OrderBy(g => !g.activeInHierarchy).FirstOrDefault(g => g.name == rest) ?? throw new ArgumentException("nothing is named " + rest), "");
            default:
                // Any other line is what is held for one frame, e.g. "Jump Horizontal=1" holds
                // Jump and sets the Horizontal axis to 1.
                Engine.Frame(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
                return "";
        }
        Engine.Frame();
        return "";
    }

    // A UI button: the public method on the first active component of that type.
    static void Click(string call)
    {
        var parts = call.Split(' ', 2);
        // "MenuManager.ChoosePlayer 2" gives the type name MenuManager, the method ChoosePlayer
        // and the argument text "2".
        var names = parts[0].Split('.');
        var type = typeof(GameManager).Assembly.GetType(names[0]);
        // First throws when no active object has a component of that type.
        var target = Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent(type)).First(c => c != null);
        var method = type.GetMethod(names[1]);
        // Every parameter is converted from the same argument text, and with no argument from the
        // empty string.
        var arguments = method.GetParameters().Select(p => Convert.ChangeType(parts.Length > 1 ? parts[1] : "", p.ParameterType, CultureInfo.InvariantCulture));
        method.Invoke(target, arguments.ToArray());
    }

    static string Show(GameObject g, string indent)
    {
        var text = new StringBuilder($"{indent}{g.name} {(g.activeSelf ? "active" : "inactive")} at {g.transform.position}\n");
        var camera = UnityEngine.Object.FindObjectOfType<Camera>();
        // The Transform is left out because its position is already on the object's own line.
        foreach (var c in g.GetComponents<Component>().Where(c => c.GetType() != typeof(Transform)))
        {
            var type = c.GetType();
            // Fields declared on UnityEngine.Object are left out, and properties count only when
            // declared on the component's own type.
            var values = type.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.DeclaringType != typeof(UnityEngine.Object) && Plain(f.FieldType)).Select(f => $"{f.Name}={Value(f.GetValue(c))}")
                .Concat(type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(p => Plain(p.PropertyType)).Select(p => $"{p.Name}={Value(p.GetValue(c))}"));
            // A RectTransform is reported as seen fully, partly or not at all by the scene's
            // camera; with no camera nothing is added.
            var seen = c is RectTransform r && camera ? " seen " + (r.IsFullyVisibleFrom(camera) ? "fully" : r.IsVisibleFrom(camera) ? "partly" : "not") : "";
            text.Append($"{indent}  {type.Name} {string.Join(" ", values)}{seen}\n");
        }
        for (int i = 0; i < g.transform.childCount; i++) text.Append(Show(g.transform.GetChild(i).gameObject, indent + "  "));
        return text.ToString();
    }

    /// <summary>
    /// Types that print on one line: a List&lt;GameObject&gt; or a Dictionary&lt;string, bool&gt;
    /// qualifies because all its type arguments do.
    /// </summary>
    static bool Plain(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color)
        || typeof(UnityEngine.Object).IsAssignableFrom(t) || (t.IsArray && Plain(t.GetElementType())) || (t.IsGenericType && t.GetGenericArguments().All(Plain));

    /// <summary>
    /// The string case must come before IEnumerable, or strings would print as lists of characters;
    /// a destroyed engine object fails the !o test and prints as none.
    /// </summary>
    static string Value(object v) => v switch
    {
        null => "none",
        UnityEngine.Object o => !o ? "none" : o is Component c ? c.gameObject.name : o.name,
        string s => $"\"{s}\"",
        IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Value)) + "]",
        float f => f.ToString("0.##"),
        _ => v.ToString(),
    };
}
