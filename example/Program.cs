// The start: plays the engine's part for the level scene and takes typed commands, one a line.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets the prefs and scene options the menu would store, loads the level, then runs one command
/// per input line through Execute until the input ends.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // What the menu stores before it loads the level.
        PlayerPrefs.SetInt("Quest", int.Parse(Option(args, "--quest", "0")));
        // int.Parse throws on a non-number here, before anything is loaded. "--car 2" stores
        // CarIndex 2.
        PlayerPrefs.SetInt("CarIndex", int.Parse(Option(args, "--car", "0")));
        // Enum.Parse matches names exactly, case included. Mode and day must be set before
        // LevelScene.Load, because Build copies them.
        LevelScene.mode = Enum.Parse<SceneVehicleSpawner.GameType>(Option(args, "--mode", "freeRoamMode"));
        // Night is chosen by the flag's presence alone and takes no value.
        LevelScene.day = args.Contains("--night") ? SceneVehicleSpawner.DayType.night : SceneVehicleSpawner.DayType.day;
        Application.platform = RuntimePlatform.Android;
        AndroidPermissionsUsage.Instance.InitiatePermissionsUsage();
        LevelScene.Load();
        string line;
        // ReadLine gives null at end of input, which ends the program.
        while ((line = Console.ReadLine()) != null)
        {
            Execute(line);
        }
    }

    static string Option(string[] args, string name, string fallback)
    {
        int at = Array.IndexOf(args, name);
        // The value is the word after the flag. A missing flag, or a flag as the last word, gives
        // the fallback, so ["--quest"] alone gives "0".
        return at >= 0 && at + 1 < args.Length ? args[at + 1] : fallback;
    }

    // One command; a command that acts on the game is followed by one frame, in which the game answers.
    public static void Execute(string line)
    {
        // Empty entries are dropped, so a blank line has no first word and takes the null case.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    return;
                case "wait":
                    // Seconds become frames at 50 per second: "wait 0.5" runs Math.Round(25.0) =
                    // 25 frames. It returns without the extra frame below.
                    for (int frame = (int)Math.Round(double.Parse(words[1]) * Engine.FramesPerSecond); frame > 0; frame--)
                    {
                        Engine.Frame();
                    }
                    return;
                case "key":
                    // The frame count is optional and defaults to 1. Press runs its own frames.
                    Engine.Press(Enum.Parse<KeyCode>(words[1]), int.Parse(words.ElementAtOrDefault(2) ?? "1"));
                    return;
                case "state":
                    State();
                    return;
                case "play":
                    // Reloads the scene from the prefs as they stand now.
                    LevelScene.Load();
                    return;
                case "call":
                    Call(words[1].Split('.'), words.ElementAtOrDefault(2));
                    break;
                case "click":
                    // A found object without a Button fails here. A locked or hidden button is
                    // ignored by Engine.Click without an error.
                    Engine.Click(Named(words[1]).GetComponent<Button>() ?? throw new ArgumentException(words[1] + " is no button"));
                    break;
                case "drop":
                    Drop(words[1]);
                    break;
                default:
                    throw new ArgumentException("unknown command " + words[0]);
            }
            // Only call, click and drop reach this frame, where the game answers.
            Engine.Frame();
        }
        catch (IndexOutOfRangeException)
        {
            // Thrown when words[1] is missing, as in "wait" alone.
            Engine.output.WriteLine("error: " + words[0] + " needs an argument");
        }
        catch (Exception e)
        {
            // Reflection wraps an exception thrown by the invoked method in
            // TargetInvocationException, so the inner message is printed instead.
            Engine.output.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
        }
    }

    // Any object of the scene, active or not.
    static GameObject Named(string name) =>
        Engine.objects.FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("no object named " + name);

    // A UI or scene event: a public method of a component in the scene, with an int, a string or an object.
    static void Call(string[] target, string arg)
    {
        // The type is looked up by full name in the scripts' assembly, as in "call
        // QuestManager.StartOk".
        Type type = typeof(QuestManager).Assembly.GetType(target[0]) ?? throw new ArgumentException("no script " + target[0]);
        UnityEngine.Object component = UnityEngine.Object.FindObjectOfType(type) ?? throw new ArgumentException("no " + target[0] + " in the scene");
        // The argument count picks the method: none without arg, one with it. Among same-named
        // methods with that count, the first one returned wins.
        MethodInfo method = type.GetMethods().FirstOrDefault(m => m.Name == target[1] && m.GetParameters().Length == (arg == null ? 0 : 1))
            ?? throw new ArgumentException("no method " + target[1] + (arg == null ? " without" : " with") + " an argument");
        // An int parameter parses arg, a GameObject parameter looks it up by name, and any other
        // type gets the raw string.
        object[] args = method.GetParameters().Select(p => p.ParameterType == typeof(int) ? int.Parse(arg)
            : p.ParameterType == typeof(GameObject) ? Named(arg) : (object)arg).ToArray();
        method.Invoke(component, args);
    }

    // An object with the tag (the scene's own where one is active) falls on the floor detector.
    static void Drop(string tag)
    {
        DetectObject_Floor detector = UnityEngine.Object.FindObjectOfType<DetectObject_Floor>() ?? throw new ArgumentException("no floor detector in the scene");
        // The first object found with the tag is used. If there is none, a new one is made with
        // that tag.
        GameObject dropped = GameObject.FindGameObjectWithTag(tag) ?? new GameObject("Dropped " + tag) { tag = tag };
        // Uses any Collider in the object or its children, else adds one. Trigger reaches every
        // behaviour on the detector, enabled or not.
        Engine.Trigger(detector.gameObject, dropped.GetComponentInChildren<Collider>() ?? dropped.AddComponent<Collider>());
    }

    static void State()
    {
        Engine.output.WriteLine("time scale " + Time.timeScale);
        // Prefs print in key order, because they are kept in a SortedDictionary.
        Engine.output.WriteLine("prefs " + string.Join(", ", Engine.prefs.Select(pref => pref.Key + "=" + pref.Value)));
        foreach (GameObject shown in Engine.objects.Where(o => o.transform is RectTransform && o.activeInHierarchy))
        {
            string text = shown.GetComponent<TextMeshProUGUI>()?.text ?? shown.GetComponent<Text>()?.text;
            Sprite sprite = shown.GetComponent<Image>()?.sprite;
            // Scale is printed only when x is not 1. "locked" marks a non-interactable button, and
            // "hidden" a disabled Canvas.
            Engine.output.WriteLine("ui " + shown.name + (text == null ? "" : " \"" + text + "\"") + (sprite == null ? "" : " [" + sprite.name + "]")
                + (shown.transform.localScale.x == 1 ? "" : " scale " + shown.transform.localScale.x)
                + (shown.GetComponent<Button>()?.interactable == false ? " locked" : "")
                + (shown.GetComponent<Canvas>()?.enabled == false ? " hidden" : ""));
        }
        // With no object tagged Player, the player line is skipped.
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player)
        {
            RCCCarControllerV2 controller = player.GetComponent<RCCCarControllerV2>();
            Engine.output.WriteLine("player " + player.name + " at " + player.transform.position + ", energy " + player.GetComponent<PlayerHandler>().totalEnergy
                + ", mixed mode " + controller.mixedMode + ", control " + controller.canControl);
        }
    }
}
