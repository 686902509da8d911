using System;
using System.Linq;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The start: registers the scenes, loads scene 0, then reads one command a line and prints the
/// screen after each. `Type.Method [argument]` presses that button, `wait SECONDS` lets game time
/// pass, `key NAME` presses a key, `tap NAME` and `drag NAME NAME` touch the board.
/// </summary>
public static class Program
{
    public const float Frame = 1f / 30f;

    public static void Main()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        Host.LoadScene(0);
        Host.Step(Frame);
        Console.WriteLine(Screen());
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
                continue;
            Console.WriteLine("> " + line);
            try
            {
                Run(line.Trim());
            }
            catch (Exception e) when (e is ArgumentException || e is InvalidOperationException || e is FormatException)
            {
                Console.WriteLine("error: " + e.Message);
            }
            Console.WriteLine(Screen());
        }
    }

    /// <summary>The text screen, in play ending with the board: each slot by its save number with its unit's colour and hp, or dead.</summary>
    public static string Screen()
    {
        GameManager gm = UnityEngine.Object.FindObjectOfType<GameManager>();
        if (gm == null)
            return Host.Screen();
        return Host.Screen() + "\nboard: " + string.Join(", ", gm.PM.color_Grid.PlayerNode.Select((slot, n) =>
            n + " " + (slot.GetPlayer().isLive ? slot.GetPlayer().myColor + " " + slot.GetPlayer().hp : "dead")));
    }

    /// <summary>Carries out one command line.</summary>
    public static void Run(string line)
    {
        string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1].Trim() : null;
        if (words[0] == "wait")
            Host.Run(float.Parse(arg, CultureInfo.InvariantCulture), Frame);
        else if (words[0] == "key")
        {
            Host.PressKey(Enum.Parse<KeyCode>(arg));
            Host.Step(Frame);
        }
        else if (words[0] == "tap" || words[0] == "drag")
        {
            string[] names = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            Touch(names[0], true);
            if (names.Length > 1)
                Touch(names[1], true);
            Touch(names[names.Length - 1], false);
            Host.Run(0.6f, Frame); // the screen settles: money labels roll for half a second
        }
        else
        {
            Press(words[0], arg);
            Host.Step(Frame);
        }
    }

    /// <summary>Presses a button: calls the method on the first active component of that type.</summary>
    public static object Press(string button, string arg = null)
    {
        string[] parts = button.Split('.');
        Type type = typeof(GameManager).Assembly.GetType(parts[0]) ?? throw new ArgumentException("no type " + parts[0]);
        UnityEngine.Object target = (UnityEngine.Object)findObjectOfType.MakeGenericMethod(type).Invoke(null, null);
        if (target == null)
            throw new InvalidOperationException("no active " + parts[0]);
        MethodInfo method = type.GetMethod(parts[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) ?? throw new ArgumentException("no method " + button);
        ParameterInfo[] ps = method.GetParameters();
        object[] args = ps.Length == 0 ? new object[0] : new[] { Argument(ps[0].ParameterType, arg) };
        return method.Invoke(target, args);
    }

    /// <summary>Holds the pointer over the active object of that name that can be touched (it has a collider), or lets it go there, for a frame.</summary>
    static void Touch(string name, bool held)
    {
        GameObject obj = Scenes.Made.Find(o => o != null && o.activeInHierarchy && o.name == name && (o.GetComponent<Collider>() != null || o.GetComponent<Collider2D>() != null))
            ?? throw new ArgumentException("nothing to touch named " + name);
        Host.Pointer(Singleton<GameManager>.Instance.GameCamera.WorldToScreenPoint(obj.transform.position), held);
        Host.Step(Frame);
    }

    static readonly MethodInfo findObjectOfType = typeof(UnityEngine.Object).GetMethods().First(m => m.Name == "FindObjectOfType" && m.IsGenericMethod);

    static object Argument(Type type, string arg)
    {
        if (type.IsEnum)
            return Enum.Parse(type, arg);
        if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
        {
            foreach (GameObject obj in Scenes.Made)
                if (obj != null && obj.activeInHierarchy && obj.name == arg)
                    return type == typeof(GameObject) ? obj : obj.GetComponent(type);
            throw new ArgumentException("no active " + type.Name + " named " + arg);
        }
        return Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }
}
