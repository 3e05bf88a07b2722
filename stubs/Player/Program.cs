// Stand-in for the Unity player: loads Assembly-CSharp, calls its start methods, runs the frame loop and takes console commands.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Commands run between frames. While no command is waiting, the loop steps a frame about every
    /// 16 ms (1000/60 truncated), unlike the Unity player, whose frames do not wait on console
    /// input.
    /// </summary>
    const float FrameSeconds = 1f / 60f;
    static Assembly s_App;

    static int Main(string[] args)
    {
        Console.OutputEncoding = new UTF8Encoding(false);
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        var commands = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = input.ReadLine()) != null) commands.Add(line);
            commands.CompleteAdding();
        }) { IsBackground = true }.Start();

        s_App = Assembly.Load("Assembly-CSharp");
        EngineLoop.Boot(s_App);
        Frame();
        while (!UnityEngine.Application.QuitRequested)
        {
            string command;
            if (commands.TryTake(out command, (int)(FrameSeconds * 1000)))
            {
                Console.Out.WriteLine("> " + command);
                if (!Execute(command.Trim())) break;
            }
            else if (commands.IsCompleted) break;
            Frame();
        }
        EngineLoop.Broadcast("OnApplicationQuit", null);
        Console.Out.Flush();
        return 0;
    }

    static void Frame()
    {
        EngineLoop.Frame();
    }

    static void RunFor(float seconds)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < seconds && !UnityEngine.Application.QuitRequested)
        {
            Frame();
            Thread.Sleep((int)(FrameSeconds * 1000));
        }
    }

    // Runs one command; false ends the player.
    static bool Execute(string line)
    {
        string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0 || parts[0].StartsWith("#")) return true;
        string arg = parts.Length > 1 ? parts[1] : null;
        try
        {
            switch (parts[0])
            {
                case "quit": return false;
                case "wait": RunFor(float.Parse(arg, CultureInfo.InvariantCulture)); break;
                case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); break;
                case "show": Show(arg == null ? null : Find(line.Substring(5).Trim())); break;
                case "tap": Tap(Find(line.Substring(4).Trim())); break;
                case "type": Type(Find(arg), parts.Length > 2 ? parts[2] : ""); break;
                case "drag":
                    {
                        string[] d = line.Substring(5).Trim().Split(' ');
                        Drag(Find(string.Join(" ", d.Take(d.Length - 2))), Number(d[d.Length - 2]), Number(d[d.Length - 1]));
                        break;
                    }
                case "gesture":
                    {
                        string[] g = line.Split(' ');
                        float dx = g.Length > 4 ? Number(g[3]) : 0, dy = g.Length > 4 ? Number(g[4]) : 0;
                        Hook("EasyTouch", "Raise", g[1], Find(g[2]), dx, dy);
                        break;
                    }
                case "hover":
                    {
                        string[] hv = line.Substring(6).Trim().Split(' ');
                        GameObject go = Find(string.Join(" ", hv.Take(hv.Length - 1)));
                        PointerEventData e = Pointer(go);
                        if (hv[hv.Length - 1] == "on") foreach (var h in First<IPointerEnterHandler>(go)) h.OnPointerEnter(e);
                        else foreach (var h in First<IPointerExitHandler>(go)) h.OnPointerExit(e);
                        break;
                    }
                case "pause": EngineLoop.Broadcast("OnApplicationPause", true); break;
                case "resume": EngineLoop.Broadcast("OnApplicationPause", false); break;
                case "camera": Hook("Vuforia.CameraDevice", "SetImageFile", Path.GetFullPath(line.Substring(7).Trim())); break;
                case "target":
                    {
                        string[] t = line.Split(' ');
                        Hook("Vuforia.TrackableBehaviour", "SetFound", Find(t[1]), t[2] == "found");
                        break;
                    }
                default: Console.Out.WriteLine("[player] unknown command: " + parts[0]); break;
            }
        }
        catch (PlayerException e) { Console.Out.WriteLine("[player] " + e.Message); }
        catch (Exception e) { Console.Out.WriteLine("[player] " + parts[0] + " failed: " + e); }
        return true;
    }

    class PlayerException : Exception { public PlayerException(string m) : base(m) { } }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    // A stand-in's own entry point in Assembly-CSharp (EasyTouch, Vuforia), called by name.
    static void Hook(string typeName, string method, params object[] args)
    {
        Type t = s_App.GetType(typeName);
        MethodInfo m = t?.GetMethod(method, BindingFlags.Public | BindingFlags.Static);
        if (m == null) throw new PlayerException(typeName + "." + method + " is not in the build");
        m.Invoke(null, args);
    }

    static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

    static IEnumerable<Transform> All(Transform t)
    {
        yield return t;
        foreach (Transform c in t) foreach (Transform d in All(c)) yield return d;
    }

    // A hierarchy path from a root, or the end of one ("Search_UI/search_btn", "search_btn"); active objects win.
    // "PATH#N" takes the Nth of several matches, in hierarchy order.
    static GameObject Find(string path)
    {
        // Unlike GameObject.Find, which returns only active objects, inactive objects match here
        // too. Several matches fail as ambiguous unless "#N" picks one or only one of them is
        // active.
        if (string.IsNullOrEmpty(path)) throw new PlayerException("no path given");
        int nth = 0, hash = path.LastIndexOf('#');
        if (hash > 0 && int.TryParse(path.Substring(hash + 1), out nth)) path = path.Substring(0, hash);
        var all = EngineLoop.Roots().SelectMany(r => All(r.transform)).ToList();
        var matches = all.Where(t => PathOf(t) == path).ToList();
        if (matches.Count == 0) matches = all.Where(t => PathOf(t).EndsWith("/" + path) || t.name == path).ToList();
        if (matches.Count > 1 && matches.Any(t => t.gameObject.activeInHierarchy)) matches = matches.Where(t => t.gameObject.activeInHierarchy).ToList();
        if (matches.Count == 0) throw new PlayerException("no object " + path);
        if (nth > 0) return nth <= matches.Count ? matches[nth - 1].gameObject : throw new PlayerException("no " + path + "#" + nth);
        if (matches.Count > 1) throw new PlayerException("ambiguous " + path + ": " + string.Join(", ", matches.Select(PathOf)));
        return matches[0].gameObject;
    }

    // As Unity's event system: the first object from this one up that has handlers, and every handler on it.
    static T[] First<T>(GameObject go) where T : class
    {
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T[] handlers = t.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToArray();
            if (handlers.Length > 0) return handlers;
        }
        return new T[0];
    }

    static PointerEventData Pointer(GameObject go)
    {
        // Every synthetic pointer event sits at the screen centre, whatever the target. Event data
        // in Unity carries the real pointer position.
        var p = new Vector2(Screen.width / 2f, Screen.height / 2f);
        return new PointerEventData(EventSystem.current) { position = p, pressPosition = p, pointerPress = go, pointerEnter = go, clickCount = 1 };
    }

    static void Tap(GameObject go)
    {
        if (!go.activeInHierarchy) throw new PlayerException(go.name + " is not active");
        PointerEventData e = Pointer(go);
        // Unity fires a click only when the pointer is released over the object it was pressed on,
        // and it raises no error when nothing handles the click. Here the click always goes to the
        // first click handlers found, and a missing handler is reported.
        foreach (var h in First<IPointerDownHandler>(go)) h.OnPointerDown(e);
        Frame();
        foreach (var h in First<IPointerUpHandler>(go)) h.OnPointerUp(e);
        IPointerClickHandler[] click = First<IPointerClickHandler>(go);
        if (click.Length == 0) throw new PlayerException(go.name + " takes no tap");
        foreach (var h in click) h.OnPointerClick(e);
    }

    static void Type(GameObject go, string text)
    {
        InputField field = go.GetComponent<InputField>();
        if (field == null || !field.isActiveAndEnabled) throw new PlayerException(go.name + " is no active input field");
        // The whole text is set at once rather than typed key by key.
        field.ActivateInputField();
        field.text = text;
        field.DeactivateInputField();
        field.onEndEdit.Invoke(field.text);
    }

    // Begin-drag, ten drag steps a frame apart, end-drag, to the first handlers from the object up.
    static void Drag(GameObject go, float dx, float dy)
    {
        if (!go.activeInHierarchy) throw new PlayerException(go.name + " is not active");
        PointerEventData e = Pointer(go);
        e.pointerDrag = go;
        e.dragging = true;
        // Unity's input module first calls potential-drag initializers and begins a drag only once
        // the pointer moves past a threshold. Here that call is skipped and begin-drag is sent at
        // once.
        foreach (var h in First<IPointerDownHandler>(go)) h.OnPointerDown(e);
        foreach (var h in First<IBeginDragHandler>(go)) h.OnBeginDrag(e);
        const int steps = 10;
        for (int i = 0; i < steps; i++)
        {
            e.delta = new Vector2(dx / steps, dy / steps);
            e.position += e.delta;
            foreach (var h in First<IDragHandler>(go)) h.OnDrag(e);
            Frame();
        }
        e.dragging = false;
        foreach (var h in First<IEndDragHandler>(go)) h.OnEndDrag(e);
        foreach (var h in First<IPointerUpHandler>(go)) h.OnPointerUp(e);
    }

    static void Show(GameObject root)
    {
        var sb = new StringBuilder();
        if (root != null) Show(root.transform, 0, sb);
        else foreach (GameObject r in EngineLoop.Roots()) Show(r.transform, 0, sb);
        Console.Out.Write(sb.ToString());
    }

    static void Show(Transform t, int depth, StringBuilder sb)
    {
        if (!t.gameObject.activeInHierarchy) return;
        sb.Append(' ', depth * 2).Append(t.name);
        foreach (Component c in t.GetComponents<Component>())
        {
            if (c is Text text && text.text.Length > 0) sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
            else if (c is InputField input) sb.Append(" input=\"").Append(input.text).Append('"');
            else if (c is Image image && image.sprite != null) sb.Append(" sprite=").Append(SpriteName(image.sprite));
            else if (c is RawImage raw && raw.texture != null) sb.Append(" texture=").Append(raw.texture.name).Append('(').Append(raw.texture.width).Append('x').Append(raw.texture.height).Append(')');
            else if (c is Toggle toggle) sb.Append(toggle.isOn ? " [on]" : " [off]");
            else if (c is Button button && !button.interactable) sb.Append(" [disabled]");
            else if (c is Renderer renderer && renderer.material.mainTexture != null) sb.Append(" texture=(").Append(renderer.material.mainTexture.width).Append('x').Append(renderer.material.mainTexture.height).Append(')');
            else if (c is HighlightableObject light && light.constantly) sb.Append(" [highlighted]");
        }
        // A 3D object's local position, rotation and scale where not the default.
        if (!(t is RectTransform))
        {
            if (t.localPosition != Vector3.zero) sb.Append(" pos=").Append(t.localPosition);
            if (t.localEulerAngles != Vector3.zero) sb.Append(" rot=").Append(t.localEulerAngles);
            if (t.localScale != Vector3.one) sb.Append(" scale=").Append(t.localScale);
        }
        sb.Append('\n');
        foreach (Transform c in t) Show(c, depth + 1, sb);
    }

    static string SpriteName(Sprite s)
    {
        Texture2D tex = s.texture;
        return (s.name.Length > 0 ? s.name : "image") + (tex == null ? "" : "(" + tex.width + "x" + tex.height + ")");
    }
}
