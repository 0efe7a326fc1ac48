// The example host: it does Unity's part. It builds the scenes "menu" and "game" (Scenes.cs), starts
// in "menu", runs frames of the engine stand-in and reads typed commands, one a line.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    /// <summary>
    /// Numbers are read and printed with the invariant culture, so "0.5" parses the same on any
    /// machine and a comma decimal such as "0,5" is a FormatException.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
            Run(line);
    }

    /// <summary>
    /// The scenes must be registered before "menu" can be loaded by name, and one frame runs so
    /// that the menu is up before the first command is read.
    /// </summary>
    public static void Start()
    {
        Scenes.Register();
        Runtime.LoadScene("menu");
        Runtime.Frame();
        Runtime.Flush();
    }

    static void Say(string line)
    {
        Runtime.Flush();
        Runtime.Output(line);
    }

    /// <summary>Runs one typed command; the console shows what it printed.</summary>
    public static void Run(string line)
    {
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Enum.Parse throws ArgumentException for a key name that KeyCode lacks, and float.Parse
        // throws FormatException for a bad number; the filter below turns just these into one
        // message, and any other exception still leaves Run.
        try
        {
            // A command is matched by its first word and its word count, so the right name with
            // the wrong number of arguments falls to "Unknown command". "wait" turns seconds into
            // frames with Math.Round: at 0.02 s a frame, "wait 1" runs 50 frames, while "wait
            // 0.01" rounds 0.5 to even and runs none.
            if (a.Length == 0)
                return;
            else if (a[0] == "click" && a.Length == 2)
                Click(a[1]);
            else if (a[0] == "joy" && a.Length == 3)
            {
                // Only the game scene builds a GameManager; in the menu Instance tests false and
                // the host answers instead of calling SetJoy.
                if (GameManager.Instance)
                    GameManager.Instance.SetJoy(new Vector2(Number(a[1]), Number(a[2])));
                else
                    Say("There is no joystick in this scene");
            }
            else if (a[0] == "slide" && a.Length == 3)
            {
                // Named gives null for an unknown name and ?. carries that null on, so a missing
                // object and one without a Slider both reach the message below.
                Slider slider = Named(a[1])?.GetComponent<Slider>();
                if (slider == null)
                    Say("No Slider named " + a[1]);
                else
                    slider.value = Number(a[2]);
            }
            else if (a[0] == "key" && a.Length == 2)
                Runtime.Press(Enum.Parse<KeyCode>(a[1], true));
            else if (a[0] == "wait" && a.Length == 2)
                for (int i = (int)Math.Round(Number(a[1]) / Time.fixedDeltaTime); i > 0; i--)
                    Runtime.Frame();
            else if (a[0] == "show" && a.Length == 2)
                Show(a[1]);
            else if (a[0] == "menu" && a.Length >= 3)
                Menu(a[1], string.Join(" ", a.Skip(2)));
            else
                Say("Unknown command: " + line);
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException)
        {
            Say("Unknown value in: " + line);
        }
        Runtime.Flush();
    }

    static float Number(string s) => float.Parse(s, Inv);

    /// <summary>
    /// Several objects share a name, such as Restart and Menu on the pause, win and lose screens.
    /// The first active one with a Button wins, or else the first of any kind, so while only the
    /// lose screen shows, "click Restart" finds its button.
    /// </summary>
    static GameObject Named(string name)
    {
        GameObject[] all = Runtime.Objects.Where(g => g.name == name).ToArray();
        return all.FirstOrDefault(g => g.activeInHierarchy && g.GetComponent<Button>() != null) ?? all.FirstOrDefault();
    }

    /// <summary>A tap: it does nothing, and says why, unless the button can be pressed. The canvas is
    /// centred on the screen.</summary>
    static void Click(string name)
    {
        GameObject go = Named(name);
        Button button = go?.GetComponent<Button>();
        // The checks run in this order, and the first that fails is the one reported. Positions
        // count from the screen centre, so a button is on screen while its x and y stay within
        // half the screen's width and height.
        if (go == null)
            Say("No object named " + name);
        else if (button == null)
            Say(name + " has no Button");
        else if (!go.activeInHierarchy)
            Say(name + " is not active: the tap does nothing");
        else if (Mathf.Abs(go.transform.position.x) > Screen.width / 2 || Mathf.Abs(go.transform.position.y) > Screen.height / 2)
            Say(name + " lies off the screen: the tap does nothing");
        else if (Cover() is Transform cover && !Within(go.transform, cover))
            Say(name + " is covered by " + cover.name + ": the tap does nothing");
        else if (!button.enabled || !button.interactable)
            Say(name + " is not " + (button.enabled ? "interactable" : "enabled") + ": the tap does nothing");
        else
        {
            // The tap is handled in a frame; a scene that it loads is up (started) before the next command.
            int loads = Runtime.SceneLoads;
            Runtime.Frame(button.onClick.Invoke);
            if (Runtime.SceneLoads != loads)
                Runtime.Frame();
        }
    }

    // Screens that cover the whole screen: while one is up, a tap reaches only the buttons on the
    // last one made, which is drawn on top.
    static readonly string[] Covers = { "ScreenPause", "ScreenWin", "ScreenLose", "Tutorial" };

    static Transform Cover() => Runtime.Objects.LastOrDefault(g => Covers.Contains(g.name) && g.activeInHierarchy)?.transform;

    /// <summary>
    /// Walks up the parents until null: Resume, a child of ScreenPause, lies within the pause
    /// cover, while Attack under ScreenGame does not.
    /// </summary>
    static bool Within(Transform t, Transform cover) => t != null && (t == cover || Within(t.parent, cover));

    /// <summary>
    /// The words after the object name are joined back with single spaces, so an item whose text
    /// has spaces still matches. GetMethods lists only public methods, and the first match on any
    /// component is invoked with no arguments.
    /// </summary>
    static void Menu(string name, string item)
    {
        GameObject go = Named(name);
        if (go == null)
        {
            Say("No object named " + name);
            return;
        }
        foreach (Component c in go.GetComponents<Component>())
            foreach (MethodInfo m in c.GetType().GetMethods())
                if (m.GetCustomAttribute<ContextMenu>()?.menuItem == item)
                {
                    m.Invoke(c, null);
                    return;
                }
        Say("No context menu " + item + " on " + name);
    }

    /// <summary>The object and each component's public fields and properties, as the inspector shows them.</summary>
    static void Show(string name)
    {
        GameObject go = Named(name);
        if (go == null)
        {
            Say("No object named " + name);
            return;
        }
        Say(go.name + " (tag " + go.tag + ", active " + go.activeSelf + ", in hierarchy " + go.activeInHierarchy + ") at " + go.transform.position + ", rotation " + go.transform.eulerAngles);
        foreach (Component c in go.GetComponents<Component>())
        {
            Say("  " + c.GetType().Name);
            // Members are listed from the component's own type up through its bases, stopping
            // before Component and Transform, and DeclaredOnly gives each member one line. A
            // RectTransform shows only its own members; a plain Transform shows none.
            for (Type t = c.GetType(); t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    Say("    " + f.Name + ": " + Format(f.GetValue(c)));
                foreach (PropertyInfo p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    if (p.GetIndexParameters().Length == 0)
                        Say("    " + p.Name + ": " + Value(p, c));
            }
        }
    }

    static string Value(PropertyInfo p, object o)
    {
        // A getter that throws surfaces from reflection wrapped in TargetInvocationException, so
        // the inner exception's type is shown instead.
        try { return Format(p.GetValue(o)); }
        catch (Exception e) { return "(" + (e.InnerException ?? e).GetType().Name + ")"; }
    }

    static string Format(object v)
    {
        // Unity objects are tested by their bool conversion, so one that tests false prints None,
        // as null does; a GameObject prints only its name.
        if (v is Object o)
            return o ? (o is GameObject ? o.name : o.ToString()) : "None";
        if (v == null)
            return "None";
        if (v is string s)
            return s;
        // At most three decimals and no trailing zeros: 2 prints "2" and 0.3f prints "0.3".
        if (v is float f)
            return f.ToString("0.###", Inv);
        if (v is IEnumerable e)
            return "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]";
        Type t = v.GetType();
        if (t.IsValueType && !t.IsPrimitive && !t.IsEnum && t.IsDefined(typeof(SerializableAttribute), false))
            return "{ " + string.Join(", ", t.GetFields().Select(f => f.Name + ": " + Format(f.GetValue(v)))) + " }";
        return Convert.ToString(v, Inv);
    }
}
