// The host program: it does the engine's part for the game's scripts. It builds the scenes, runs
// the frames and feeds the input, reading one command a line and printing what it returns.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
    static readonly Assembly game = typeof(GameContext).Assembly;

    public static void Main(string[] args)
    {
        Scenes.Register(args.Length > 0 ? args[0] : Environment.CurrentDirectory);
        string line;
        while ((line = Console.ReadLine()) != null)
            if (line.Trim().Length > 0) Console.WriteLine(Run(line));
    }

    public static void Frames(float seconds, Action each = null)
    {
        for (int k = (int)Math.Round(seconds * 60); k > 0; k--)
            SceneManager.RunFrame(each);
    }

    /// <summary>Runs one command and gives back its reply.</summary>
    public static string Run(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w[0])
            {
                case "load":
                    if (!new[] { "game", "editor", "nav" }.Contains(w[1])) return "error: no scene " + w[1];
                    Application.LoadLevel(w[1] == "game" ? EncryptManager.getInstance().decode("Lw4EDCITAAQ=") : w[1]);
                    Frames(2 / 60f);
                    return "loaded " + w[1];
                case "wait":
                    Frames(Number(w[1]));
                    return "t=" + Time.time.ToString("F2", CultureInfo.InvariantCulture);
                case "stick":
                    double a = Number(w[1]) * Math.PI / 180;
                    var axis = new Vector2((float)Math.Sin(a), (float)Math.Cos(a));
                    Frames(Number(w[2]), () => EasyJoystick.Move(axis));
                    SceneManager.RunFrame(() => { EasyJoystick.MoveEnd(); EasyJoystick.TouchUp(); });
                    return "moved";
                case "tap":
                    EasyTouch.SimpleTap(Active(TypeOf(w[1])).gameObject);
                    SceneManager.RunFrame();
                    return "tapped";
                case "click":
                    Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0);
                    Input.SetMouse(true, true, false);
                    SceneManager.RunFrame();
                    Input.SetMouse(false, false, true);
                    SceneManager.RunFrame();
                    Input.SetMouse(false, false, false);
                    return "clicked";
                case "call": return Call(w);
                case "get": return Show(Member(w[1], out object target).GetValue(target));
                case "set":
                    MemberInfo m = Member(w[1], out object owner);
                    m.SetValue(owner, Parse(string.Join(' ', w.Skip(2)), m.MemberType()));
                    return "ok";
                case "count": return ((Array)typeof(UnityEngine.Object).GetMethod("FindObjectsOfType").MakeGenericMethod(TypeOf(w[1])).Invoke(null, null)).Length.ToString();
                default: return "error: unknown command " + w[0];
            }
        }
        catch (Exception e)
        {
            return "error: " + (e is TargetInvocationException t ? t.InnerException : e).Message;
        }
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    public static Type TypeOf(string name) =>
        game.GetTypes().OrderBy(t => t.Namespace != null).FirstOrDefault(t => t.Name == name) ?? throw new ArgumentException("no type " + name);

    public static Component Active(Type type) =>
        (Component)UnityEngine.Object.FindObjectOfType(type) ?? throw new ArgumentException("no active " + type.Name);

    static string Call(string[] w)
    {
        int dot = w[1].LastIndexOf('.');
        Type type = TypeOf(w[1].Substring(0, dot));
        string[] args = w.Skip(2).ToArray();
        MethodInfo m = type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance)
            .FirstOrDefault(x => x.Name == w[1].Substring(dot + 1) && x.GetParameters().Length == args.Length)
            ?? throw new ArgumentException("no method " + w[1]);
        object target = m.IsStatic ? null : Active(type);
        object result = m.Invoke(target, m.GetParameters().Select((p, k) => Parse(args[k], p.ParameterType)).ToArray());
        if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
        return m.ReturnType == typeof(void) || result is IEnumerator ? "ok" : Show(result);
    }

    static MemberInfo Member(string path, out object target)
    {
        int dot = path.LastIndexOf('.');
        Type type = TypeOf(path.Substring(0, dot));
        MemberInfo m = type.GetMember(path.Substring(dot + 1), BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance)
            .FirstOrDefault(x => x is FieldInfo || x is PropertyInfo) ?? throw new ArgumentException("no member " + path);
        bool isStatic = m is FieldInfo f ? f.IsStatic : ((PropertyInfo)m).GetGetMethod().IsStatic;
        target = isStatic ? null : Active(type);
        return m;
    }

    static object GetValue(this MemberInfo m, object target) => m is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)m).GetValue(target);
    static void SetValue(this MemberInfo m, object target, object v) { if (m is FieldInfo f) f.SetValue(target, v); else ((PropertyInfo)m).SetValue(target, v); }
    static Type MemberType(this MemberInfo m) => m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType;

    static object Parse(string s, Type type)
    {
        if (type.IsArray)
        {
            string[] parts = s.Split(',', StringSplitOptions.RemoveEmptyEntries);
            Array a = Array.CreateInstance(type.GetElementType(), parts.Length);
            for (int k = 0; k < parts.Length; k++) a.SetValue(Parse(parts[k].Trim(), type.GetElementType()), k);
            return a;
        }
        if (type.IsEnum) return Enum.Parse(type, s);
        return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
    }

    /// <summary>A value as text; an array one row a line, a transform its position.</summary>
    static string Show(object v)
    {
        if (v is Transform t) return t.position.ToString();
        if (v is Array a && a.Rank == 2)
            return string.Join("\n", Enumerable.Range(0, a.GetLength(0)).Select(i =>
                string.Join(',', Enumerable.Range(0, a.GetLength(1)).Select(j => a.GetValue(i, j)))));
        if (v is IEnumerable list && !(v is string)) return string.Join("\n", list.Cast<object>().Select(Show));
        return v is IFormattable n ? n.ToString(null, CultureInfo.InvariantCulture) : v?.ToString() ?? "null";
    }
}
