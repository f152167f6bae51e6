// The start: plays the host's part for the game's scripts on the stand-in engine. It builds the scenes,
// starts at the menu and reads a player's commands, one a line, from standard input or from a file.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    static readonly CultureInfo invariant = CultureInfo.InvariantCulture;

    public static void Main(string[] args)
    {
        Scenes.Register();
        SceneManager.LoadScene("StartMenuV2");
        Host.Step();
        TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            try
            {
                Command(line);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is TargetInvocationException)
            {
                Console.WriteLine("? " + line + ": " + e.Message);
            }
        }
    }

    static float Number(string word) { return float.Parse(word, invariant); }

    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "load":
                SceneManager.LoadScene(words[1]);
                Host.Step();
                break;
            case "song":
                if (File.Exists(words[1])) Scenes.songFile = Path.GetFullPath(words[1]);
                else Console.WriteLine("no file " + words[1]);
                break;
            case "run":
                Host.Run(Number(words[1]));
                break;
            case "tilt":
                Host.acceleration = new Vector3(Number(words[1]), 0, 0);
                break;
            case "touch":
                Touch(new Vector2(Number(words[1]), Number(words[2])), new Vector2(Number(words[1]), Number(words[2])), words.Length > 3 ? Number(words[3]) : 0.05f);
                break;
            case "swipe":
                Touch(new Vector2(Number(words[1]), Number(words[2])), new Vector2(Number(words[3]), Number(words[4])), 0.05f);
                break;
            case "drag":
                Host.mouseHeld = true;
                Host.mouseX = Number(words[1]);
                Host.Run(words.Length > 2 ? Number(words[2]) : 0.5f);
                Host.mouseHeld = false;
                Host.Step();
                break;
            case "key":
                Host.keysDown.Add(Enum.Parse<KeyCode>(words[1]));
                Host.Step();
                break;
            case "press":
                Press(words[1], words[2], words.Length > 3 ? words[3] : null);
                break;
            case "show":
                Console.WriteLine("scene " + Host.sceneName);
                foreach (GameObject go in Host.sceneObjects.Where(go => go.activeInHierarchy))
                {
                    Text text = go.GetComponent<Text>();
                    TextMesh mesh = go.GetComponent<TextMesh>();
                    if (text != null && text.enabled) Console.WriteLine("  " + go.name + ": " + text.text);
                    if (mesh != null) Console.WriteLine("  " + go.name + ": " + mesh.text);
                }
                break;
            case "inspect":
                Inspect(words[1]);
                break;
            default:
                Console.WriteLine("unknown command " + words[0] + " (load, song, run, tilt, touch, swipe, drag, key, press, show, inspect)");
                break;
        }
    }

    // A finger down at one point and lifted at another, held for the given seconds.
    static void Touch(Vector2 from, Vector2 to, float seconds)
    {
        int frames = Math.Max(3, (int)Math.Round(seconds * 60));
        for (int i = 0; i < frames; i++)
        {
            TouchPhase phase = i == 0 ? TouchPhase.Began : i == frames - 1 ? TouchPhase.Ended : TouchPhase.Moved;
            Host.touches.Clear();
            Host.touches.Add(new Touch { position = i == frames - 1 ? to : from, phase = phase });
            Host.Step();
        }
        Host.touches.Clear();
    }

    static GameObject Named(string name)
    {
        GameObject go = Host.sceneObjects.FirstOrDefault(o => o.name == name);
        if (go == null) Console.WriteLine("no object " + name + " in " + Host.sceneName);
        return go;
    }

    // A UI button or an animation event: calls a public method of a script on the named object.
    static void Press(string objectName, string method, string argument)
    {
        if (method == "iAPJunglePurchased" || method == "iAPVolcanoPurchased")
        {
            Console.WriteLine(method + " is the app store's answer to a payment: no store is here, and nothing was bought");
            return;
        }
        GameObject go = Named(objectName);
        if (go == null) return;
        if (!go.activeInHierarchy)
        {
            Console.WriteLine(objectName + " is not shown");
            return;
        }
        foreach (MonoBehaviour script in Host.ScriptsOf(go))
        {
            MethodInfo info = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public);
            if (info == null) continue;
            ParameterInfo[] parameters = info.GetParameters();
            object[] values = new object[parameters.Length];
            if (parameters.Length == 1)
            {
                Type type = parameters[0].ParameterType;
                if (argument == null) throw new ArgumentException(method + " takes a " + type.Name);
                values[0] = type == typeof(GameObject) ? Named(argument) : type == typeof(string) ? argument : Convert.ChangeType(argument, type, invariant);
                if (values[0] == null) return;
            }
            info.Invoke(script, values);
            Host.Step();
            return;
        }
        Console.WriteLine(objectName + " has no script with a public " + method);
    }

    static void Inspect(string objectName)
    {
        GameObject go = Named(objectName);
        if (go == null) return;
        Vector3 position = go.transform.position;
        Console.WriteLine(go.name + (go.activeInHierarchy ? " (active)" : " (inactive)") + " tag " + go.tag + " at " + position + " rotation " + go.transform.eulerAngles + " scale " + go.transform.localScale);
        RectTransform rect = go.GetComponent<RectTransform>();
        if (rect != null) Console.WriteLine("  size " + rect.sizeDelta);
        Camera camera = Camera.main;
        if (camera != null)
        {
            float height = 2f * camera.orthographicSize;
            float x = ((position.x - camera.transform.position.x) / (height * Screen.width / Screen.height) + 0.5f) * Screen.width;
            float y = ((position.y - camera.transform.position.y) / height + 0.5f) * Screen.height;
            Console.WriteLine("  screen point " + Math.Round(x) + " " + Math.Round(y));
        }
        foreach (MonoBehaviour script in Host.ScriptsOf(go))
        {
            Console.WriteLine("  " + script.GetType().Name);
            foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.DeclaringType != typeof(Behaviour)))
                Console.WriteLine("    " + field.Name + " = " + Describe(field.GetValue(script)));
        }
    }

    static string Describe(object value)
    {
        if (value is UnityEngine.Object o) return o == null ? "null" : o.name;
        if (value is string s) return "\"" + s + "\"";
        if (value is byte[] bytes) return bytes.Length + " bytes";
        if (value is IEnumerable list) return "[" + string.Join(", ", list.Cast<object>().Select(Describe)) + "]";
        return value == null ? "null" : Convert.ToString(value, invariant);
    }
}
