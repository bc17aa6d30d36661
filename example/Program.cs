// The start of the game here: builds the "Game" scene and plays it from commands typed on standard input,
// one a line, until the input ends.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    const string Help = "commands: run N | down X Y | move X Y | up | key NAME | call TARGET METHOD [ARG] | type FIELD TEXT | state";

    public static void Main()
    {
        GameScene.Register();
        Host.LoadScene("Game");
        Console.WriteLine(Help);
        string line;
        while ((line = Console.ReadLine()) != null)
            try
            {
                Execute(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("? " + (e.InnerException ?? e).Message);
            }
    }

    public static void Execute(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string rest = string.Join(" ", words.Skip(words.Length > 1 && words[0] == "type" ? 2 : 3));
        switch (words.FirstOrDefault())
        {
            case null: break;
            case "run":
                for (int i = int.Parse(words[1]); i > 0; i--)
                    Host.Frame();
                break;
            case "down":
            case "move":
                Host.SetMouse(new Vector3(Number(words[1]), Number(words[2])), true);
                break;
            case "up": Host.SetMouse(Input.mousePosition, false); break;
            case "key": Host.PressKey(Enum.Parse<KeyCode>(words[1])); break;
            case "call": Call(words[1], words[2], rest); break;
            case "type": Host.Live<InputField>().First(f => f.name == words[1]).text = rest; break;
            case "state": Console.WriteLine(State()); break;
            default: Console.WriteLine(Help); break;
        }
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>What a UI button does: a public method of a live scene script, found by its type or its object's name.</summary>
    static void Call(string target, string method, string argument)
    {
        var script = Host.Live<MonoBehaviour>().FirstOrDefault(b =>
            b.GetType().GetMethod(method) != null && (b.GetType().Name == target || b.name == target))
            ?? throw new ArgumentException($"no live script {target} with a method {method}");
        var call = script.GetType().GetMethod(method);
        call.Invoke(script, call.GetParameters()
            .Select(p => Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
    }

    public static string State()
    {
        var game = GameController.instance;
        var level = game.levels[GameConfig.LevelIndex].GetComponent<Level>();
        var fills = (ProgressBar.Instance.fills ?? new Image[0]).Select(f => f.fillAmount.ToString("F2"));
        var popups = Host.Live<Transform>().Where(t => t.name.EndsWith("Popup")).Select(t => t.name);
        return $"level {PlayerPrefsManager.GetLevel()} | sub-level {GameConfig.LevelIndex + 1} of {game.levels.Length}"
            + $" | kill bricks left {level.killBricks?.Count} | fills {string.Join(" ", fills)}"
            + $" | hole {PlayerController.Instance.hole.position} | popups [{string.Join(", ", popups)}] | admin {AdminMenu.Admin}";
    }
}
