// The host: plays the game from the console. Each input line is a key (A, D, Space, LeftShift, P)
// held for one frame, a button to click, or a number of seconds to run; the screen prints after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// The high score file lies in the folder that the program is started from.
PlayerPrefs.Open("PlayerPrefs.txt");
Scenes.Start();
Print();
string line;
while (Engine.Running && (line = Console.ReadLine()) != null)
{
    line = line.Trim();
    if (float.TryParse(line, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
    {
        Scenes.Run(seconds);
    }
    else if (Enum.TryParse(line, out KeyCode key) && Enum.IsDefined(key))
    {
        Engine.Frame(key);
    }
    else if (Scenes.ButtonNames.Contains(line))
    {
        if (!Scenes.Click(line))
        {
            Console.WriteLine($"The {line} button isn't showing.");
        }
    }
    else
    {
        Console.WriteLine($"Unknown command: {line}");
    }
    Print();
}

static void Print()
{
    if (Engine.Scene == "Menu")
    {
        Console.WriteLine($"[Menu] runner image at {Scenes.Runner.transform.position}; buttons: {string.Join(", ", Scenes.Showing)}");
        return;
    }
    Vector3 player = Scenes.PlayerObject.transform.position;
    string panel = Scenes.HitPanel.activeSelf ? "hit" : Scenes.PausePanel.activeSelf ? "pause" : "none";
    Console.WriteLine($"[Game] {Scenes.ScoreText.text} | {Scenes.HighScoreText.text} | {Scenes.CoinText.text} | speed {GameManager.Instance.ObstacleSpeed().ToString("F1", CultureInfo.InvariantCulture)} | panel: {panel}; buttons: {string.Join(", ", Scenes.Showing)}");
    Console.WriteLine($"  Player at {player}");
    // Spawned things are the ones with trigger colliders.
    foreach (GameObject thing in Engine.Objects.Where(o => o.GetComponent<Collider>()?.isTrigger == true && Math.Abs(o.transform.position.z - player.z) < 40))
    {
        Console.WriteLine($"  {thing.name} at {thing.transform.position}");
    }
}
