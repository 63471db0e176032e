// The start: plays the engine's part of loading the game's scenes and passing on the player's keys and
// clicks. Commands come one a line from standard input or from a file named on the command line.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        using TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        Run(input);
    }

    /// <summary>
    /// Loads Scene_MainMenu and runs its first frame.
    /// </summary>
    public static void Start()
    {
        Engine.Start(Scenes.Builders(), "Scene_MainMenu");
        Engine.Step();
    }

    /// <summary>
    /// Starts, plays every command, then quits.
    /// </summary>
    public static void Run(TextReader input)
    {
        Start();
        string line;
        while (Engine.Running && (line = input.ReadLine()) != null)
        {
            Play(line);
        }
        if (Engine.Running)
        {
            Application.Quit();
        }
    }

    /// <summary>
    /// Plays one command line; a # starts a comment.
    /// </summary>
    public static void Play(string line)
    {
        string command = line.Split('#')[0].Trim();
        if (command.Length == 0)
        {
            return;
        }
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string name = words.Length > 1 ? words[1] : string.Empty;
        switch (words[0])
        {
            case "press":
                Input.SetKey(Key(name), true);
                Engine.Step();
                Input.SetKey(Key(name), false);
                Engine.Step();
                break;
            case "hold":
                Input.SetKey(Key(name), true);
                Frames(Number(words[2]));
                Input.SetKey(Key(name), false);
                Engine.Step();
                break;
            case "mouse":
                Input.SetMouse(Number(words[1]), Number(words[2]));
                Engine.Step();
                break;
            case "click":
                Use<Button>(name, b => b.onClick.Invoke());
                break;
            case "type":
                Use<InputField>(name, f => f.text = string.Join(" ", words.Skip(2)));
                break;
            case "slide":
                Use<Slider>(name, s => s.value = Number(words[2]));
                break;
            case "toggle":
                Use<Toggle>(name, t => t.isOn = !t.isOn);
                break;
            case "drag":
                var drag = new PointerEventData { delta = new Vector2(Number(words[2]), Number(words[3])) };
                Use<IBeginDragHandler>(name, h => h.OnBeginDrag(drag));
                Use<IDragHandler>(name, h => h.OnDrag(drag));
                Use<IEndDragHandler>(name, h => h.OnEndDrag(drag));
                break;
            case "scroll":
                Use<IScrollHandler>(name, h => h.OnScroll(new PointerEventData { scrollDelta = new Vector2(0, Number(words[2])) }));
                break;
            case "wait":
                Frames(Number(name));
                break;
            case "show":
                Show();
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("Unknown command: " + command);
                break;
        }
    }

    private static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    private static KeyCode Key(string name)
    {
        return Enum.Parse<KeyCode>(name, true);
    }

    private static void Frames(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Engine.FrameTime); i++)
        {
            Engine.Step();
        }
    }

    /// <summary>
    /// Runs action on the first active, usable component of type T on an object named name, then a frame.
    /// </summary>
    private static void Use<T>(string name, Action<T> action)
    {
        T target = Engine.AllObjects.Where(g => g.name == name && g.activeInHierarchy && OnScreen(g))
            .Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null && (!(c is Selectable s) || (s.interactable && s.enabled)));
        if (target == null)
        {
            Console.WriteLine($"No active {typeof(T).Name} named {name}");
            return;
        }
        action(target);
        Engine.Step();
    }

    /// <summary>
    /// False under a disabled Canvas.
    /// </summary>
    private static bool OnScreen(GameObject go)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            if (t.GetComponent<Canvas>() is Canvas c && !c.enabled)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Prints the loaded scenes and the active Texts, InputFields, Images and RawImages on screen.
    /// </summary>
    private static void Show()
    {
        Console.WriteLine("scenes: " + string.Join(", ", Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name)));
        foreach (GameObject go in Engine.AllObjects.Where(g => g.transform.parent == null).ToList())
        {
            foreach (Component c in go.GetComponentsInChildren<Component>().Where(c => c.gameObject.activeInHierarchy && OnScreen(c.gameObject)))
            {
                string value = c switch
                {
                    Text t => t.text,
                    InputField f => "[" + f.text + "]",
                    Image i => i.sprite != null ? i.sprite.name : "none",
                    RawImage r => r.texture != null ? $"{r.texture.name ?? "texture"} {r.texture.width}x{r.texture.height}" : "none",
                    _ => null,
                };
                if (value != null)
                {
                    Console.WriteLine($"  {c.name}: {value}");
                }
            }
        }
    }
}
