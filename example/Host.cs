// The example host's command interpreter: turns typed commands into the mouse, the back key and
// what physics or the system would report, and prints what the scenes show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Starts a run by resetting EngineHost, registering every scene builder and loading the first
/// scene. Execute splits each typed line into words, treating a quoted string as one word. It maps
/// the first word to mouse, back-key, message, joint-load or GUI calls on EngineHost, and most
/// commands then run frames so their effects take hold. Missing words, bad numbers and unknown or
/// inactive objects are caught and reported, and the run goes on. Show prints the scene name, time
/// scale, camera, visible or clickable objects, sounding audio and GUI items.
/// </summary>
public static class Host
{
    // Starts afresh: the engine's state, the screen, the scenes and prefabs, then the first scene.
    public static void Start(string scene, string prefsFile)
    {
        // The scene builders are registered after the reset and before LoadScene, so the first
        // scene's builder is known when it loads.
        EngineHost.Reset(prefsFile);
        EngineHost.SetScreen(1280, 720);
        EngineHost.SceneLoaded = name => Console.WriteLine("scene " + name);
        MenuScenes.Register();
        ChooseScenes.Register();
        GameScene.Register();
        ShopScene.Register();
        EngineHost.LoadScene(scene);
        EngineHost.Frame();
    }

    // Runs one command line; false when the run ends.
    public static bool Execute(string line)
    {
        // Tokens are quoted runs or runs without spaces, with the quotes stripped: `click "Main
        // Camera"` gives ["click", "Main Camera"].
        string[] w = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();
        // A blank line does nothing and keeps the run going.
        if (w.Length == 0) return true;
        try
        {
            switch (w[0])
            {
                case "show": Show(); break;
                // A command with too few words throws IndexOutOfRangeException on w[1], which the
                // catch below reports.
                case "click": Click(w[1]); break;
                case "drag": Drag(w[1], new Vector2(Number(w[2]), Number(w[3]))); break;
                case "back": EngineHost.PressBack(); Settle(); Say("back pressed"); break;
                case "wait": EngineHost.Run(Number(w[1])); Say("waited " + w[1] + " s"); break;
                case "send": Send(w[1], w[2], w.Length > 3 ? w[3] : null); break;
                case "load": Load(w[1], Number(w[2])); break;
                case "gui":
                    EngineHost.DrawGui(new Vector2(Number(w[1]), Number(w[2])));
                    Settle();
                    Say("GUI clicked at " + w[1] + "," + w[2]);
                    break;
                case "quit": return false;
                default: Say("unknown command: " + w[0]); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            Say("cannot " + line + ": " + e.Message);
        }
        // The run also ends when a script has asked to quit.
        return !EngineHost.QuitRequested;
    }

    static void Say(string text) { Console.WriteLine("> " + text); }

    // The action's frame, then one more, so that a scene it loaded has started.
    static void Settle()
    {
        EngineHost.Frame();
        EngineHost.Frame();
    }

    /// <summary>
    /// The invariant culture makes "1.5" parse as 1.5 whatever the machine's locale.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static GameObject Find(string target)
    {
        // GameObject.Find sees only active objects, so hidden objects cannot be targets.
        return GameObject.Find(target) ?? throw new ArgumentException("no active object " + target);
    }

    // A target is an object's name (where its collider is, else where it is) or a world point x,y.
    static Vector2 PointOf(string target)
    {
        string[] xy = target.Split(',');
        // "2,-1.5" gives the point (2, -1.5). When the first part is not a number, the target is
        // treated as a name. When the first part is a number but the second is not, Number throws
        // FormatException.
        if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x))
            return new Vector2(x, Number(xy[1]));
        GameObject g = Find(target);
        Collider2D c = g.GetComponent<Collider2D>();
        // The collider's offset goes through the object's transform, so position, rotation and
        // scale all apply.
        return c == null ? (Vector2)g.transform.position : (Vector2)g.transform.TransformPoint(c.offset);
    }

    static void Pointer(Vector2 world)
    {
        // Converts the world point to screen pixels through the main camera at z 0.
        EngineHost.MouseMove(Camera.main.WorldToScreenPoint(new Vector3(world.x, world.y, 0)));
    }

    static void Click(string target)
    {
        GameObject g = GameObject.Find(target);
        // A UI Button is invoked directly. Every other target is pressed through the mouse at its
        // point.
        UnityEngine.UI.Button button = g == null ? null : g.GetComponent<UnityEngine.UI.Button>();
        if (button != null)
            button.onClick.Invoke();
        else
        {
            Pointer(PointOf(target));
            EngineHost.MouseDown();
            // One frame between press and release lets scripts see the button down before it comes
            // up.
            EngineHost.Frame();
            EngineHost.MouseUp();
        }
        Settle();
        Say("clicked " + target);
    }

    static void Drag(string target, Vector2 to)
    {
        Vector2 from = PointOf(target);
        Pointer(from);
        EngineHost.MouseDown();
        EngineHost.Frame();
        const int steps = 10;
        // Ten steps with one frame each, ending exactly at the target: going from (0,0) to (5,0)
        // moves 0.5 units per frame.
        for (int i = 1; i <= steps; i++)
        {
            Pointer(from + (to - from) * ((float)i / steps));
            EngineHost.Frame();
        }
        EngineHost.MouseUp();
        Settle();
        Say("dragged " + target + " to " + to);
    }

    static void Send(string target, string message, string arg)
    {
        object value = null;
        // For OnTriggerEnter2D, the third word names the object whose collider is passed.
        // Otherwise it is parsed as a bool, or the message goes out with null when there is no
        // third word.
        if (message == "OnTriggerEnter2D") value = Find(arg).GetComponent<Collider2D>();
        else if (arg != null) value = bool.Parse(arg);
        Find(target).SendMessage(message, value);
        Settle();
        Say("sent " + message + " to " + target);
    }

    static void Load(string target, float force)
    {
        // Applies the same upward force to every hinge joint on the target, then runs one frame.
        foreach (HingeJoint2D joint in Find(target).GetComponents<HingeJoint2D>())
            EngineHost.SetLoad(joint, new Vector2(0, force));
        EngineHost.Frame();
        Say("load " + force + " on " + target);
    }

    static void Show()
    {
        string camera = "";
        if (Camera.main != null)
        {
            Vector3 c = Camera.main.transform.position;
            camera = string.Format(CultureInfo.InvariantCulture, ", camera at {0:0.##},{1:0.##} size {2:0.##}", c.x, c.y, Camera.main.orthographicSize);
        }
        Console.WriteLine("scene " + EngineHost.SceneName + ", time scale " + Time.timeScale + camera);
        foreach (GameObject g in EngineHost.Objects)
        {
            Renderer r = g.GetComponent<Renderer>();
            Collider2D c = g.GetComponent<Collider2D>();
            UnityEngine.UI.Button button = g.GetComponent<UnityEngine.UI.Button>();
            string text = g.GetComponent<TextMesh>()?.text ?? button?.GetComponentInChildren<UnityEngine.UI.Text>()?.text;
            // Objects with no renderer, collider, text or button are left out.
            if (r == null && c == null && text == null && button == null) continue;
            Vector3 p = g.transform.position;
            var parts = new List<string> { string.Format(CultureInfo.InvariantCulture, "  {0} at {1:0.##},{2:0.##}", g.name, p.x, p.y) };
            // A sprite whose alpha is 0 counts as hidden even if its renderer is enabled.
            if (r != null) parts.Add(r.enabled && !(r is SpriteRenderer t && t.color.a == 0) ? "shown" : "hidden");
            if (c != null) parts.Add(c.enabled ? "clickable" : "not clickable");
            if (g.transform.localScale != Vector3.one) parts.Add("scale " + g.transform.localScale);
            if (r is SpriteRenderer s && s.sprite != null) parts.Add(string.Format("sprite {0} {1}x{2}", s.sprite.name, s.sprite.rect.width, s.sprite.rect.height));
            if (r is SpriteRenderer tinted && (tinted.color.r != 1 || tinted.color.g != 1 || tinted.color.b != 1))
                parts.Add(string.Format(CultureInfo.InvariantCulture, "tint {0:0.00},{1:0.00},{2:0.00}", tinted.color.r, tinted.color.g, tinted.color.b));
            if (text != null) parts.Add("text \"" + text + "\"");
            Console.WriteLine(string.Join(", ", parts));
        }
        // Lists only sources that are playing or paused.
        foreach (AudioSource a in EngineHost.Objects.SelectMany(g => g.GetComponents<AudioSource>()).Where(a => a.isPlaying || a.isPaused))
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  sound {0} {1} at volume {2:0.##}", a.name, a.isPlaying ? "playing" : "paused", a.volume));
        foreach (string item in EngineHost.DrawGui()) Console.WriteLine("  GUI " + item);
    }
}
