using System;
using System.Globalization;
using System.IO;
using UnityEngine;

// The start: loads the scene as the engine would, runs its first frame, then reads one command a
// line and runs one frame after each. At the end of input, or when the game quits, PlayerPrefs are
// saved beside the program for the next start.
PlayerPrefs.FilePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
Host.Load(Scene.Build());
Host.Frame();

string line;
while (!Host.HasQuit && (line = Console.ReadLine()) != null)
{
    if (Console.IsInputRedirected)
    {
        Console.WriteLine("> " + line);
    }
    string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }
    int index = 0;
    string name = words.Length > 2 && int.TryParse(words[^1], out index)
        ? string.Join(" ", words[1..^1])
        : string.Join(" ", words[1..]);
    GameObject button;
    switch (words[0])
    {
        case "click":
            if (!Device.Click(name, index))
            {
                Console.WriteLine("no button " + name);
            }
            break;
        case "press":
        case "release":
            button = Device.Find(name, index);
            if (button == null)
            {
                Console.WriteLine("no button " + name);
            }
            else if (words[0] == "press")
            {
                Device.Press(button);
            }
            else
            {
                Device.Release(button);
            }
            break;
        case "wait":
            if (words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
            {
                Host.Run(seconds);
            }
            break;
        case "coins":
            if (words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float coins))
            {
                FyberPlugin.VirtualCurrencyRequester.Grant(coins);
            }
            break;
        case "back":
            Host.Press(KeyCode.Escape);
            break;
        case "show":
            Console.Write(Device.Show());
            break;
        default:
            Console.WriteLine("commands: click NAME [N], press NAME [N], release NAME [N], wait SECONDS, coins N, back, show");
            break;
    }
    Host.Frame();
}
PlayerPrefs.Save();
