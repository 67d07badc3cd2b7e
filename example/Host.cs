/*
 * The commands of the start, one a line: wait S, press KEY, release KEY, axis NAME VALUE,
 * click OBJECT METHOD [ARG], set OBJECT FIELD VALUE, show OBJECT, load SCENE.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Turns one typed command into an action on the running scene, reaching game scripts only through
/// reflection on their public members and through Engine's frame loop and input.
/// </summary>
public static class Host
{
    /// <summary>
    /// Splits on spaces, dispatches on the first word and reports any failure as one console line,
    /// so a bad command never stops the read loop.
    /// </summary>
    public static void Do(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines whose first word starts with # are skipped, which lets a command
        // script carry remarks.
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        try
        {
            switch (w[0])
            {
                // Invariant culture keeps the decimal point a dot whatever the machine's locale,
                // so "wait 0.5" always means half a second.
                case "wait": Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
                case "press": Input.SetKey(Enum.Parse<KeyCode>(w[1], true), true); break;
                case "release": Input.SetKey(Enum.Parse<KeyCode>(w[1], true), false); break;
                // The axis name is every word between the command and the last one, so "axis Mouse
                // X 0.5" sets "Mouse X" to 0.5.
                case "axis": Input.SetAxis(string.Join(" ", w[1..^1]), float.Parse(w[^1], CultureInfo.InvariantCulture)); break;
                // Scene names may hold spaces, as in "load Glav Meny".
                case "load": Engine.Load(string.Join(" ", w[1..])); break;
                case "show": Show(Find(w[1])); break;
                case "click": Click(Find(w[1]), w[2], w.Length > 3 ? w[3] : null); break;
                case "set": Set(Find(w[1]), w[2], w[3]); break;
                default: Console.WriteLine($"unknown command '{w[0]}'"); break;
            }
        }
        catch (Exception e)
        {
            // A missing word gives an index exception that lands here; a failure inside an invoked
            // game method arrives wrapped by reflection, so its inner message is the one shown.
            Console.WriteLine($"'{line}': {(e as TargetInvocationException)?.InnerException?.Message ?? e.Message}");
        }
    }

    /// <summary>
    /// Takes the first object with that name; throwing lets Do report the miss.
    /// </summary>
    static GameObject Find(string name) => Engine.Find(name) ?? throw new ArgumentException($"no object named {name}");

    /// <summary>
    /// Enum names match regardless of case; other types go through Convert, so "1.5" becomes a
    /// float and "true" a bool.
    /// </summary>
    static object Value(string text, Type type) =>
        type.IsEnum ? Enum.Parse(type, text, true) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);

    // What a UI button, slider, toggle or dropdown does: call that public method of a component.
    static void Click(GameObject go, string method, string argument)
    {
        foreach (var c in go.GetComponents<Component>())
        {
            // Components are tried in the order they were added; the first with a public method of
            // that name taking one parameter, or none when no argument is given, gets the call.
            var m = c.GetType().GetMethods().FirstOrDefault(m => m.Name == method && m.GetParameters().Length == (argument == null ? 0 : 1));
            if (m == null) continue;
            m.Invoke(c, argument == null ? null : new[] { Value(argument, m.GetParameters()[0].ParameterType) });
            return;
        }
        throw new ArgumentException($"{go.name} has no method {method}");
    }

    // What the inspector does: set that public field (or property) of a component.
    static void Set(GameObject go, string member, string text)
    {
        foreach (var c in go.GetComponents<Component>())
        {
            // On each component a public field is tried before a writable public property; the
            // first match is set and the rest are ignored.
            if (c.GetType().GetField(member) is FieldInfo f)
            {
                f.SetValue(c, Value(text, f.FieldType));
                return;
            }
            if (c.GetType().GetProperty(member) is PropertyInfo p && p.CanWrite)
            {
                p.SetValue(c, Value(text, p.PropertyType));
                return;
            }
        }
        throw new ArgumentException($"{go.name} has no field {member}");
    }

    static void Show(GameObject go)
    {
        Console.WriteLine($"{go.name}: active {go.activeInHierarchy}, position {go.transform.position}, rotation {go.transform.eulerAngles}");
        // The Transform is skipped because its position and rotation are already on the first
        // line.
        foreach (var c in go.GetComponents<Component>().Where(c => c is not Transform))
        {
            var t = c.GetType();
            // Fields declared on UnityEngine.Object, such as name, are left out; properties are
            // only those declared on the component's own class and without an index.
            var fields = t.GetFields().Where(f => f.DeclaringType != typeof(UnityEngine.Object)).Select(f => (f.Name, f.GetValue(c)));
            var properties = t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                .Where(p => p.GetIndexParameters().Length == 0).Select(p => (p.Name, p.GetValue(c)));
            Console.WriteLine($"  {t.Name}: " + string.Join(", ", fields.Concat(properties).Select(m => $"{m.Name}={Text(m.Item2)}")));
        }
        // Then one line for each item that GUI.DrawnBy returns for the object.
        foreach (var drawn in GUI.DrawnBy(go)) Console.WriteLine($"  drawn: {drawn}");
    }

    /// <summary>
    /// Strings are matched before IEnumerable, since a string would otherwise print as a list of
    /// characters; nested collections recurse, and formattable values such as floats use invariant
    /// culture.
    /// </summary>
    static string Text(object value) => value switch
    {
        null => "null",
        string s => s,
        IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Text)) + "]",
        IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
        _ => value.ToString(),
    };
}
