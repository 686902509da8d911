using System;
using System.Linq;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The start: registers the scenes, loads scene 0, then reads one command a line and prints the
/// screen after each. `Type.Method [argument]` presses that button, `wait SECONDS` lets game time
/// pass, `key NAME` presses a key.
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
        Console.WriteLine(Host.Screen());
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
            Console.WriteLine(Host.Screen());
        }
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
