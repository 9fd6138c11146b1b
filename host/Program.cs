// Starts the game without Unity: serves host's content through the update-server stand-in (http_proxy),
// builds the scenes of Scenes.cs, loads "Launcher" and runs typed commands, one a line, from stdin.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UpdateServer;

public static class Program
{
    /// <summary>
    /// Printed for unknown commands, and used as the error when click finds no Component.Method
    /// word.
    /// </summary>
    const string Help = "commands: frames N | wait S | click <path> <Component>.<Method> [arg] | key <KeyCode> | drag dx dy"
        + " | pinch d | tilt x y z | mouse x y [down|up] | server on|off | show [path] | quit";
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    /// <summary>
    /// Shared by Main, which starts it and finally stops it, and the "server" command, which
    /// toggles it while the game runs.
    /// </summary>
    static LocalUpdateServer _server;

    public static void Main(string[] args)
    {
        // Content is rebuilt on every start into a fixed folder under the system temp directory,
        // then served from there.
        _server = new LocalUpdateServer(Content.Build(Path.Combine(Path.GetTempPath(), "waifu3dvr_server")));
        _server.Start();
        // Both casings are set so clients that read either variable name go through the local
        // server.
        Environment.SetEnvironmentVariable("http_proxy", _server.ProxyUrl);
        Environment.SetEnvironmentVariable("HTTP_PROXY", _server.ProxyUrl);
        Console.WriteLine("data: " + Application.persistentDataPath + "\nupdate server: " + _server.ProxyUrl);
        Scenes.Register();
        UnityHost.realtime = true;
        UnityHost.Mouse(new Vector2(Screen.width / 2, Screen.height / 2), null);
        SceneManager.LoadScene("Launcher");
        UnityHost.Frames(2);
        string line;
        // Reading stops at end of stdin or once UnityHost.quitRequested is set.
        while (!UnityHost.quitRequested && (line = Console.ReadLine()) != null)
        {
            // RemoveEmptyEntries merges repeated spaces, so "frames   5" gives ["frames","5"]. Any
            // exception is printed and the loop goes on; reflection wraps a called method's
            // exception, so the inner message is shown when there is one.
            try { Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
            catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
        }
        _server.Stop();
    }

    static void Run(string[] a)
    {
        // A blank line splits to an empty array and does nothing.
        if (a.Length == 0) return;
        switch (a[0])
        {
            // A missing argument throws IndexOutOfRangeException and a bad number throws
            // FormatException. Both are caught and printed in Main.
            case "frames": UnityHost.Frames(int.Parse(a[1])); break;
            case "wait": UnityHost.Wait(F(a[1])); break;
            // Input commands run three more frames before the status line below is printed.
            case "click": Click(a); UnityHost.Frames(3); break;
            // Parsing ignores case, so "key escape" matches KeyCode.Escape.
            case "key": UnityHost.PressKey(Enum.Parse<KeyCode>(a[1], true)); UnityHost.Frames(3); break;
            case "drag": UnityHost.Drag(new Vector2(F(a[1]), F(a[2]))); UnityHost.Frames(3); break;
            case "pinch": UnityHost.Pinch(F(a[1])); UnityHost.Frames(3); break;
            case "tilt": UnityHost.Tilt(new Vector3(F(a[1]), F(a[2]), F(a[3]))); break;
            case "mouse":
                // A fourth word sets the button: "down" presses it, any other word releases it,
                // and no fourth word passes null.
                UnityHost.Mouse(new Vector2(F(a[1]), F(a[2])), a.Length > 3 ? a[3] == "down" : (bool?)null);
                UnityHost.Frames(3);
                break;
            case "server":
                // Any word other than "on" stops the server, so "server x" acts like "server off".
                if (a[1] == "on") _server.Start(); else _server.Stop();
                Console.WriteLine("server " + a[1]);
                return;
            // The words after "show" are joined again, so a path may contain spaces. show, server
            // and quit return early and print no status line.
            case "show": Show(a.Length > 1 ? string.Join(" ", a, 1, a.Length - 1) : null); return;
            case "quit": Application.Quit(); return;
            default: Console.WriteLine(Help); return;
        }
        // Reached only by frames, wait, click, key, drag, pinch, tilt and mouse.
        Console.WriteLine("scene " + UnityHost.activeSceneName + ", time " + Time.time.ToString("0.00", Inv));
    }

    static float F(string s)
    {
        // Invariant culture makes "0.5" parse the same whatever the machine's locale.
        return float.Parse(s, Inv);
    }

    // click <path> <Component>.<Method> [arg]: what a button's On Click does; the component is looked up
    // on the object and then its parents; "GameObject.<Method>" calls the object itself
    static void Click(string[] a)
    {
        // The method word is the first word from index 2 on that contains a dot, so path words
        // after the first must not contain one. Example: [click, Canvas/My, Button, Comp.Run, 5]
        // gives m=3, path "Canvas/My Button", arg "5".
        int m = Array.FindIndex(a, 2, s => s.Contains('.'));
        if (m < 0) throw new Exception(Help);
        // All words after the method form one argument, so at most one argument is ever passed.
        string path = string.Join(" ", a, 1, m - 1), arg = m + 1 < a.Length ? string.Join(" ", a, m + 1, a.Length - m - 1) : null;
        // Only the first two pieces are used; "A.B.C" calls method B on A.
        string[] cm = a[m].Split('.');
        GameObject go = Find(path) ?? throw new Exception("no object " + path);
        object target = go;
        if (cm[0] != "GameObject")
        {
            // Searches the game's assembly, the one holding Manager.Laucher, before the engine's.
            // The first Component type with that short name wins, whatever its namespace.
            Type type = new[] { typeof(Manager.Laucher).Assembly, typeof(GameObject).Assembly }.SelectMany(x => x.GetTypes())
                .FirstOrDefault(x => x.Name == cm[0] && typeof(Component).IsAssignableFrom(x)) ?? throw new Exception("no type " + cm[0]);
            Component c = null;
            // Walks from the object up to the root and stops at the first match.
            for (Transform t = go.transform; t != null && c == null; t = t.parent)
                c = t.gameObject.GetComponent(type);
            target = c ?? throw new Exception("no " + cm[0] + " on " + path + " or its parents");
        }
        int n = arg == null ? 0 : 1;
        // Private and static methods count as well. Overloads are told apart only by parameter
        // count, and the first match by name and count is taken.
        MethodInfo mi = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
            .FirstOrDefault(x => x.Name == cm[1] && x.GetParameters().Length == n) ?? throw new Exception("no method " + a[m] + " with " + n + " argument(s)");
        // With no argument Invoke gets null. Otherwise the single word is converted to the first
        // parameter's type.
        object r = mi.Invoke(target, n == 0 ? null : new[] { Arg(arg, mi.GetParameters()[0].ParameterType) });
        Console.WriteLine("called " + a[m] + (r != null ? " -> " + r : ""));
    }

    static object Arg(string s, Type t)
    {
        // GameObject and Component parameters are looked up by path, and a path that matches
        // nothing passes null. Enums parse by name with case counting. Other types go through
        // Convert.ChangeType with invariant culture, so "1.5" becomes a float.
        if (t == typeof(string)) return s;
        if (t == typeof(GameObject)) return Find(s);
        if (typeof(Component).IsAssignableFrom(t)) return Find(s)?.GetComponent(t);
        return t.IsEnum ? Enum.Parse(t, s) : Convert.ChangeType(s, t, Inv);
    }

    // "a/b/c" as UnityHost.Find; "name#n" takes the n-th (from 0) of same-named siblings
    static GameObject Find(string path)
    {
        // Paths without "#" go straight to UnityHost.Find. Indexed paths are walked below,
        // starting at the scene roots.
        if (!path.Contains('#')) return UnityHost.Find(path);
        IEnumerable<GameObject> level = UnityHost.roots;
        GameObject go = null;
        foreach (string part in path.Split('/'))
        {
            string[] p = part.Split('#');
            // "Button#1" takes the second sibling named Button, and a part without "#" takes the
            // first. An index past the last match gives null, and the whole lookup returns null.
            go = level.Where(g => g.name == p[0]).ElementAtOrDefault(p.Length > 1 ? int.Parse(p[1]) : 0);
            if (go == null) return null;
            level = Children(go);
        }
        return go;
    }

    static IEnumerable<GameObject> Children(GameObject go)
    {
        foreach (Transform t in go.transform) yield return t.gameObject;
    }

    static void Show(string path)
    {
        StringBuilder sb = new StringBuilder();
        GameObject go = path == null ? null : Find(path);
        if (path != null && go == null) sb.AppendLine("no object " + path);
        // With no path every root is printed. A path that matches nothing prints only the "no
        // object" line.
        foreach (GameObject g in path == null ? UnityHost.roots : go == null ? new GameObject[0] : new[] { go })
            Show(g, 0, sb);
        Console.Write(sb);
    }

    static void Show(GameObject go, int depth, StringBuilder sb)
    {
        sb.Append(' ', depth * 2).Append(go.name);
        // An inactive object prints only its name, and its children are not printed.
        if (!go.activeSelf)
        {
            sb.AppendLine(" (inactive)");
            return;
        }
        sb.Append(" pos").Append(V(go.transform.position)).Append(" rot").Append(V(go.transform.eulerAngles));
        // Keeps only components on this object itself, and drops types whose full name starts with
        // UnityEngine, so only game scripts are listed.
        string own = string.Join(",", go.GetComponentsInChildren<MonoBehaviour>()
            .Where(c => c.gameObject == go && !c.GetType().FullName.StartsWith("UnityEngine")).Select(c => c.GetType().Name));
        if (own.Length > 0) sb.Append(" [").Append(own).Append(']');
        UnityEngine.UI.Text text = go.GetComponent<UnityEngine.UI.Text>();
        // Newlines are escaped and tabs replaced, so each object stays on one output line.
        if (text != null) sb.Append(" text=\"").Append((text.text ?? "").Replace("\n", "\\n").Replace("\t", " ")).Append("\" size=").Append(text.fontSize);
        UnityEngine.UI.Image image = go.GetComponent<UnityEngine.UI.Image>();
        // A sprite with an empty name prints "(unnamed)" so the field is never blank.
        if (image != null) sb.Append(" sprite=").Append(image.sprite == null ? "none" : image.sprite.name != "" ? image.sprite.name : "(unnamed)");
        UnityEngine.UI.Slider slider = go.GetComponent<UnityEngine.UI.Slider>();
        if (slider != null) sb.Append(" value=").Append(slider.value.ToString("0.##", Inv));
        Animator animator = go.GetComponent<Animator>();
        if (animator != null) sb.Append(" animator=[").Append(string.Join(" ", animator.calls)).Append(']');
        SkinnedMeshRenderer skin = go.GetComponent<SkinnedMeshRenderer>();
        if (skin != null && skin.sharedMesh != null)
            for (int i = 0; i < skin.sharedMesh.blendShapeCount; i++)
                if (skin.GetBlendShapeWeight(i) != 0)
                    sb.Append(' ').Append(skin.sharedMesh.GetBlendShapeName(i)).Append('=').Append(skin.GetBlendShapeWeight(i).ToString("0.##", Inv));
        Camera cam = go.GetComponent<Camera>();
        if (cam != null) sb.Append(" fov=").Append(cam.fieldOfView.ToString("0.##", Inv));
        sb.AppendLine();
        foreach (GameObject child in Children(go)) Show(child, depth + 1, sb);
    }

    static string V(Vector3 v)
    {
        // At most two decimals with invariant separators, e.g. (1.5,0,-2.25).
        return string.Format(Inv, "({0:0.##},{1:0.##},{2:0.##})", v.x, v.y, v.z);
    }
}
