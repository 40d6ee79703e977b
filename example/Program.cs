// The start: `dotnet run --project example` does what the Unity player does. It loads PlayerPrefs from
// playerprefs.json, starts the game-server stand-in (unless GAME_SERVER is set), opens the first
// scene, then reads one command a line from standard input (see README.md) and prints the log.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    const string PrefsFile = "playerprefs.json";

    public static void Main()
    {
        PlayerPrefs.Load(PrefsFile);
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER")))
            Environment.SetEnvironmentVariable("GAME_SERVER", GameServer.Start());
        Scenes.Start();
        Engine.Frame();
        string line;
        // The loop stops when a script asks to quit or standard input ends; blank lines are
        // skipped, and each other line is trimmed before it runs.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            if (line.Trim().Length > 0) Execute(line.Trim());
        // PlayerPrefs are written back only once the loop exits.
        PlayerPrefs.Save(PrefsFile);
    }

    /// <summary>One command of the start: wait, OBJECT METHOD [ARG], tap, type, drag, key, show.</summary>
    public static void Execute(string line)
    {
        var words = line.Split(' ');
        // Everything after the first word is the argument: "wait 1.5" gives "1.5".
        var rest = line.Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "wait":
                // Invariant culture makes "1.5" parse the same under any system locale.
                Engine.Run(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture));
                return;
            case "key":
                // "key" runs its own frame and returns, so the shared frame at the end is skipped.
                Engine.PressKey(Enum.Parse<KeyCode>(rest));
                Engine.Frame();
                return;
            // "show" only prints; it returns without running a frame.
            case "show":
                foreach (var go in Engine.Objects.Where(o => o.activeInHierarchy && o.name.Contains(rest)))
                    Console.WriteLine(go.GetComponent<Text>() is Text text ? $"{go.name}: {text.text}"
                        : go.GetComponent<SpriteRenderer>()?.sprite is Sprite sprite ? $"{go.name}: {sprite.name}" : go.name);
                return;
            case "tap":
                // A missing object or button gets its miss logged, and the frame still runs.
                Object(rest)?.GetComponent<Button>()?.onClick.Invoke();
                break;
            case "type":
                var (name, typed) = Split(rest);
                Object(name).GetComponent<Text>().text = typed;
                break;
            case "drag":
                // "drag CookieLetter 0 CookieLetter 2" sends a press to "CookieLetter 0", an enter
                // to "CookieLetter 2", then a release to "CookieLetter 2"; the first object never
                // gets an enter.
                var picked = Names(rest).Select(Object).ToList();
                Mouse(picked[0], "OnMouseDown");
                foreach (var go in picked.Skip(1)) Mouse(go, "OnMouseEnter");
                Mouse(picked.Last(), "OnMouseUp");
                break;
            default:
                // Any other line is OBJECT METHOD [ARG], such as "CookieLetter 3 OnMouseDown".
                var (objectName, call) = Split(line);
                var target = Object(objectName);
                if (target == null || call == null) break;
                var method = call.Split(' ')[0];
                var arg = call.Length > method.Length ? call.Substring(method.Length + 1) : null;
                if (arg == null) target.SendMessage(method);
                else target.SendMessage(method, int.TryParse(arg, out var number) ? number : (object)arg);
                break;
        }
        Engine.Frame();
    }

    // Object names hold spaces ("CookieLetter 3"): a name is the longest run of words that names an object.
    static (string, string) Split(string text)
    {
        var words = text.Split(' ');
        // Longer names win: for "CookieLetter 3 Foo", three words are tried first, then
        // "CookieLetter 3" matches, which leaves "Foo".
        for (int n = words.Length; n > 0; n--)
        {
            var name = string.Join(' ', words.Take(n));
            if (Scenes.Find(name) != null) return (name, n == words.Length ? null : string.Join(' ', words.Skip(n)));
        }
        // When no prefix names an object, the first word is taken as the name, so the lookup logs
        // the miss.
        return (words[0], words.Length > 1 ? string.Join(' ', words.Skip(1)) : null);
    }

    static System.Collections.Generic.IEnumerable<string> Names(string text)
    {
        while (text.Length > 0)
        {
            var (name, rest) = Split(text);
            yield return name;
            // A null remainder means the last name has been read, and it ends the loop.
            text = rest ?? "";
        }
    }

    static GameObject Object(string name)
    {
        var go = Scenes.Find(name);
        if (go == null) Debug.Log($"Host: no object {name}");
        return go;
    }

    static void Mouse(GameObject go, string message)
    {
        // Every script on the object gets the mouse message, not just the first one.
        foreach (var script in go.GetComponents<MonoBehaviour>())
            Engine.Call(script, message);
    }
}
