// Typed commands, each doing what a player's finger, a Unity button's click, Android's
// UnitySendMessage or the physics engine would do:
//   tap <object> <method> [arg]   call the method (public or not) on the object's first component
//                                 having it; arg becomes text, a number, a bool, or the object /
//                                 Collider of that name. <object> may also name a plain singleton
//                                 class of the scripts (e.g. DynamicNetRequest).
//   press <object> / release      hold the pointer down on an object / lift it
//   screen [object]               each active Text under the object (or the scene): "path: text"
// An <object> is an active object's name or a path from one ("TaskView/taskContent/0"); a number
// picks the child at that index.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>Runs one command line and returns the text to print (empty for a blank line).</summary>
    public static string Run(string line)
    {
        line = (line ?? "").Trim();
        if (line.Length == 0) return "";
        string[] parts = line.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
        string rest = parts.Length > 1 ? parts[1].Trim() : "";
        try
        {
            switch (parts[0])
            {
                case "tap": return Tap(rest);
                case "press": return Press(rest);
                case "release": EngineHost.Release(); return "ok release";
                case "screen": return Screen(rest);
                case "quit": return "ok quit";
                default: return "error: unknown command '" + parts[0] + "' (tap, press, release, screen, quit)";
            }
        }
        catch (Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            return "error: " + e;
        }
    }

    static string Tap(string rest)
    {
        string[] p = rest.Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
        if (p.Length < 2) return "error: usage: tap <object> <method> [arg]";
        string arg = p.Length > 2 ? p[2].Trim() : null;
        string methodName = p[1];

        var go = Find(p[0]);
        IEnumerable<object> targets;
        if (go != null) targets = go.GetComponents<Component>().Where(c => c != null);
        else
        {
            object single = Singleton(p[0]);
            if (single == null) return "error: no active object '" + p[0] + "'";
            targets = new[] { single };
        }

        bool named = false;
        foreach (var target in targets)
        {
            foreach (var m in MethodsNamed(target.GetType(), methodName))
            {
                named = true;
                var ps = m.GetParameters();
                int required = ps.Count(x => !x.IsOptional);
                if (arg == null ? required != 0 : ps.Length == 0 || required > 1) continue;
                object[] args = ps.Select(x => x.HasDefaultValue ? x.DefaultValue : Type.Missing).ToArray();
                if (arg != null)
                {
                    args[0] = Convert(arg, ps[0].ParameterType, out string problem);
                    if (problem != null) return "error: " + problem;
                }
                object result = m.Invoke(m.IsStatic ? null : target, args);
                string who = target.GetType().Name + "." + m.Name;
                return m.ReturnType == typeof(void) ? "ok " + who : "ok " + who + " = " + result;
            }
        }
        return named
            ? "error: " + methodName + " on '" + p[0] + "' takes " + (arg == null ? "an argument" : "no argument")
            : "error: no method '" + methodName + "' on '" + p[0] + "'";
    }

    static string Press(string rest)
    {
        if (rest.Length == 0) return "error: usage: press <object>";
        var go = Find(rest);
        if (go == null) return "error: no active object '" + rest + "'";
        EngineHost.Press(go);
        return "ok press " + Path(go);
    }

    static string Screen(string rest)
    {
        IEnumerable<GameObject> tops;
        if (rest.Length > 0)
        {
            var go = Find(rest);
            if (go == null) return "error: no active object '" + rest + "'";
            tops = new[] { go };
        }
        else tops = EngineHost.Roots();

        var sb = new StringBuilder();
        foreach (var top in tops)
            foreach (var go in ActiveTree(top))
                foreach (var text in go.GetComponents<Text>())
                    if (text != null && text.enabled)
                        sb.Append(Path(go)).Append(": ").Append((text.text ?? "").Replace("\r", "").Replace("\n", "\\n")).Append('\n');
        return sb.ToString().TrimEnd('\n');
    }

    /// <summary>An active object by name anywhere in the live scene (the shallowest first), or a
    /// path from one; a numeric segment picks the child at that index. Null if none.</summary>
    public static GameObject Find(string path)
    {
        if (string.IsNullOrEmpty(path)) return null;
        string[] seg = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
        if (seg.Length == 0) return null;
        var roots = EngineHost.Roots().Where(r => r != null && r.activeInHierarchy).ToList();
        // Breadth-first, so the shallowest object of that name wins.
        var queue = new Queue<GameObject>(roots);
        GameObject start = null;
        while (queue.Count > 0)
        {
            var go = queue.Dequeue();
            if (go.name == seg[0]) { start = go; break; }
            foreach (var child in Children(go))
                if (child.activeInHierarchy) queue.Enqueue(child);
        }
        if (start == null) return null;
        Transform t = start.transform;
        for (int i = 1; i < seg.Length && t != null; i++)
        {
            if (int.TryParse(seg[i], out int index))
                t = index >= 0 && index < t.childCount ? t.GetChild(index) : null;
            else
                t = t.Find(seg[i]);
        }
        return t != null ? t.gameObject : null;
    }

    /// <summary>The object's path from its root, names joined by '/'.</summary>
    public static string Path(GameObject go)
    {
        var names = new List<string>();
        for (Transform t = go.transform; t != null; t = t.parent) names.Add(t.name);
        names.Reverse();
        return string.Join("/", names);
    }

    static IEnumerable<GameObject> Children(GameObject go)
    {
        for (int i = 0; i < go.transform.childCount; i++)
            yield return go.transform.GetChild(i).gameObject;
    }

    static IEnumerable<GameObject> ActiveTree(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) yield break;
        yield return go;
        foreach (var child in Children(go))
            foreach (var d in ActiveTree(child))
                yield return d;
    }

    /// <summary>Methods of that name declared anywhere in the type's hierarchy, private ones
    /// included, most derived first.</summary>
    static IEnumerable<MethodInfo> MethodsNamed(Type type, string name)
    {
        for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            foreach (var m in t.GetMethods(Members | BindingFlags.Static | BindingFlags.DeclaredOnly))
                if (m.Name == name && !m.IsGenericMethodDefinition)
                    yield return m;
    }

    /// <summary>A plain singleton of the scripts by class name (its static Instance, Instace or
    /// instance), or null.</summary>
    static object Singleton(string typeName)
    {
        Type type = typeof(GameMain).Assembly.GetType(typeName);
        if (type == null || typeof(UnityEngine.Object).IsAssignableFrom(type)) return null;
        foreach (var name in new[] { "Instance", "Instace", "instance" })
        {
            var prop = type.GetProperty(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (prop != null) return prop.GetValue(null);
        }
        return null;
    }

    static object Convert(string arg, Type type, out string problem)
    {
        problem = null;
        var inv = CultureInfo.InvariantCulture;
        if (type == typeof(string) || type == typeof(object)) return arg;
        if (type == typeof(int) && int.TryParse(arg, NumberStyles.Integer, inv, out int i)) return i;
        if (type == typeof(float) && float.TryParse(arg, NumberStyles.Float, inv, out float f)) return f;
        if (type == typeof(double) && double.TryParse(arg, NumberStyles.Float, inv, out double d)) return d;
        if (type == typeof(bool))
        {
            if (bool.TryParse(arg, out bool b)) return b;
            if (arg == "1" || arg == "0") return arg == "1";
        }
        if (type.IsEnum && Enum.TryParse(type, arg, true, out object e)) return e;
        if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
        {
            var go = Find(arg);
            if (go == null) { problem = "no active object '" + arg + "'"; return null; }
            if (type == typeof(GameObject)) return go;
            var c = go.GetComponent(type);
            if (c == null) { problem = "'" + arg + "' has no " + type.Name; return null; }
            return c;
        }
        problem = "cannot read '" + arg + "' as " + type.Name;
        return null;
    }
}
