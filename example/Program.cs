// The host: does Unity's part for the game and no more. It registers the scenes, plugs the
// game-server stand-in in, loads TitleScene and runs frames until the lobby is up, then reads
// commands from standard input, one a line (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
    /// <summary>
    /// The save path comes from a "--save path" pair; a later pair overrides an earlier one, and a
    /// trailing "--save" without a path is ignored.
    /// </summary>
    public static void Main(string[] args)
    {
        string save = "save.json";
        for (int i = 0; i + 1 < args.Length; i++)
            if (args[i] == "--save") save = args[i + 1];
        new GameServer(save).Plug();

        // Each registration stores a factory, so each load of a scene builds a fresh root and
        // controller.
        SceneManager.Register("TitleScene", () => BuildScene(typeof(TitleScene_Controller)));
        SceneManager.Register("LobbyScene", () => BuildScene(typeof(LobbyScene_Controller)));
        SceneManager.Register("PlayScene", () => BuildScene(typeof(PlayScene_Controller)));
        SceneManager.LoadScene("TitleScene");
        // At most 600 frames; once LobbyScene is active, stepping continues until AutoFade.Fading
        // turns false, which is only after the fade-in has run out.
        for (int i = 0; i < 600 && (SceneManager.GetActiveScene().name != "LobbyScene" || AutoFade.Fading); i++)
            Engine.Step();
        Console.WriteLine(SceneManager.GetActiveScene().name == "LobbyScene" ? "lobby is up" : "the lobby did not come up");

        string line;
        // Ends at end of input or at a "quit" line; lines that split into no words are skipped.
        while ((line = Console.ReadLine()) != null)
        {
            List<string> words = Split(line);
            if (words.Count == 0) continue;
            try
            {
                if (words[0] == "quit") break;
                Run(words);
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                // Reflected calls wrap a method's exception in TargetInvocationException, so it is
                // unwrapped first; a command with too few words fails with an index error here and
                // the loop goes on.
                Console.WriteLine("error: " + e.Message);
            }
        }
        Engine.Quit();
    }

    /// <summary>A scene: a root SceneController carrying its controller, whose panels and popups
    /// are saved hidden, as the scene holds them.</summary>
    public static void BuildScene(Type controller)
    {
        // The root stays inactive while the controller is added: in Unity, Awake on an inactive
        // object waits for activation, so the panels are hidden before the controller's Awake
        // runs.
        GameObject root = new GameObject("SceneController");
        root.SetActive(false);
        HidePanels(root.AddComponent(controller));
        root.SetActive(true);
    }

    static void HidePanels(Component c)
    {
        // Only public instance fields holding a GameObject or Component are looked at; a name
        // containing "Panel" (case-sensitive) or ending in "BG" or "Back" is hidden, so
        // m_pCloseBack is hidden but m_pTitleLabel is not.
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            object v = f.GetValue(c);
            GameObject go = v as GameObject ?? (v as Component)?.gameObject;
            // The controller's own object is skipped so a field pointing back at the root cannot
            // hide the whole scene.
            if (go == null || go == c.gameObject || !(f.Name.Contains("Panel") || f.Name.EndsWith("BG") || f.Name.EndsWith("Back"))) continue;
            // A UI_FeedbackPanel's own panel fields are hidden as well.
            if (v is UI_FeedbackPanel) HidePanels((Component)v);
            go.SetActive(false);
        }
    }

    static void Run(List<string> w)
    {
        switch (w[0])
        {
            case "call":
                {
                    Component c = Find(w[1], w[2]);
                    // Usage: call <path> <component> <method> [args...]; the first public method
                    // with that name and exactly as many parameters as arguments is used, so
                    // same-count overloads are not told apart.
                    MethodInfo m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                        .FirstOrDefault(x => x.Name == w[3] && x.GetParameters().Length == w.Count - 4)
                        ?? throw new ArgumentException("no method " + w[2] + "." + w[3] + " with " + (w.Count - 4) + " arguments");
                    ParameterInfo[] ps = m.GetParameters();
                    object[] values = new object[ps.Length];
                    for (int i = 0; i < ps.Length; i++) values[i] = Convert(w[4 + i], ps[i].ParameterType);
                    m.Invoke(c, values);
                    Engine.Step();
                    break;
                }
            case "set":
                {
                    Component c = Find(w[1], w[2]);
                    FieldInfo f = c.GetType().GetField(w[3], BindingFlags.Public | BindingFlags.Instance);
                    // Usage: set <path> <component> <member> <value>; a public field wins over a
                    // property of the same name, and no frame is stepped afterwards.
                    PropertyInfo p = f == null ? c.GetType().GetProperty(w[3], BindingFlags.Public | BindingFlags.Instance) : null;
                    if (f != null) f.SetValue(c, Convert(w[4], f.FieldType));
                    else if (p != null) p.SetValue(c, Convert(w[4], p.PropertyType));
                    else throw new ArgumentException("no field " + w[2] + "." + w[3]);
                    break;
                }
            case "wait":
                // Read with the invariant culture, so "wait 0.5" works under any locale.
                Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
                break;
            case "show":
                // With a path, only the tree under that object is printed; without one, every root
                // is.
                if (w.Count > 1) Show(Find(w[1]).transform, 0);
                else foreach (GameObject root in Engine.GetRoots()) Show(root.transform, 0);
                break;
            default:
                throw new ArgumentException("unknown command " + w[0]);
        }
    }

    static GameObject Find(string path)
    {
        return GameObject.Find(path) ?? Engine.FindOrMake(path);
    }

    static Component Find(string path, string component)
    {
        // The name is tried first as a full type name in each loaded assembly (a global-namespace
        // type's plain name counts), then as a simple name among the types of GameObject's
        // assembly; the first match wins.
        Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(component)).FirstOrDefault(t => t != null)
            ?? typeof(GameObject).Assembly.GetTypes().FirstOrDefault(t => t.Name == component)
            ?? throw new ArgumentException("no component type " + component);
        return Find(path).GetComponent(type) ?? throw new ArgumentException(path + " has no " + component);
    }

    static object Convert(string text, Type type)
    {
        // The word null gives null whatever the target type.
        if (text == "null") return null;
        if (type == typeof(string)) return text;
        // Enum.Parse takes a member name (case-sensitive) or a number; bool.Parse ignores case.
        if (type.IsEnum) return Enum.Parse(type, text);
        if (type == typeof(bool)) return bool.Parse(text);
        // Unity objects are given by path: a GameObject as found, any other type as that object's
        // component.
        if (typeof(UnityEngine.Object).IsAssignableFrom(type))
            return type == typeof(GameObject) ? (object)Find(text) : Find(text).GetComponent(type);
        // Anything else goes through ChangeType with the invariant culture, so "1.5" parses the
        // same everywhere.
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static List<string> Split(string line)
    {
        List<string> words = new List<string>();
        StringBuilder sb = null;
        bool quoted = false;
        foreach (char ch in line)
        {
            // A quote toggles quoting and starts a word even if nothing follows, so "" yields an
            // empty word and say "a b" yields say and a b; an unclosed quote runs to the line's
            // end.
            if (ch == '"') { quoted = !quoted; sb = sb ?? new StringBuilder(); continue; }
            if (char.IsWhiteSpace(ch) && !quoted) { if (sb != null) words.Add(sb.ToString()); sb = null; continue; }
            (sb = sb ?? new StringBuilder()).Append(ch);
        }
        if (sb != null) words.Add(sb.ToString());
        return words;
    }

    /// <summary>Prints the active objects under t, indented, with each widget's state.</summary>
    static void Show(Transform t, int depth)
    {
        if (!t.gameObject.activeInHierarchy) return;
        StringBuilder sb = new StringBuilder(new string(' ', depth * 2)).Append(t.name);
        foreach (Component c in t.gameObject.GetComponents<Component>())
        {
            switch (c)
            {
                case Transform _: break;
                case UILabel l: sb.Append(" label=\"").Append(l.text).Append('"'); break;
                case UISprite s:
                    sb.Append(" sprite=").Append(s.spriteName);
                    // Fill is printed only below 1, with at most two decimals.
                    if (s.fillAmount < 1f) sb.Append(" fill=").Append(s.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
                    break;
                case UISlider s: sb.Append(" slider=").Append(s.value.ToString("0.##", CultureInfo.InvariantCulture)); break;
                case UIInput i: sb.Append(" input=\"").Append(i.value).Append('"'); break;
                case UIButton b: sb.Append(" button=").Append(b.normalSprite); break;
                case TextMesh m: sb.Append(" text=\"").Append(m.text).Append('"'); break;
                case Spine.Unity.SkeletonAnimation a:
                    sb.Append(" skin=").Append(a.skeleton.Skin?.Name);
                    foreach (KeyValuePair<string, string> p in a.skeleton.Attachments) sb.Append(' ').Append(p.Key).Append('=').Append(p.Value);
                    break;
                // Any other component prints as its type name in brackets; Transform prints
                // nothing.
                default: sb.Append(" [").Append(c.GetType().Name).Append(']'); break;
            }
        }
        Console.WriteLine(sb);
        foreach (Transform child in t) Show(child, depth + 1);
    }
}
