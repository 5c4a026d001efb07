// The host's part, which Unity's scene files do there: builds the Menu and Game scenes in code, fills
// each [SerializeField] as Unity's serializer does, and holds the buttons of each menu and panel.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Program.cs checks an input line against these names before calling Click, so a button
    /// missing here can't be clicked from the console.
    /// </summary>
    public static readonly string[] ButtonNames = { "Start", "Quit", "Restart", "Menu", "Resume" };
    public static Image Runner;
    public static GameObject PlayerObject;
    public static GameObject HitPanel;
    public static GameObject PausePanel;
    public static Text ScoreText;
    public static Text HighScoreText;
    public static Text CoinText;
    public static GameObject CoinPrefab;
    public static GameObject[] ObstaclePrefabs;
    public static GameObject[] BuildingPrefabs;
    /// <summary>
    /// Each entry ties a button name to the object whose activeSelf decides whether it shows; Quit,
    /// Restart and Menu are added more than once, one per menu or panel, and Showing drops the
    /// repeats with Distinct.
    /// </summary>
    private static readonly List<(string name, GameObject owner, Action click)> _buttons = new List<(string, GameObject, Action)>();
    /// <summary>
    /// The x of the three lanes, used both for the player's move points and for the ground spawn
    /// points.
    /// </summary>
    private static readonly float[] _lanes = { -3, 0, 3 };

    public static IEnumerable<string> Showing => _buttons.Where(button => button.owner.activeSelf).Select(button => button.name).Distinct();

    public static void Start()
    {
        // Build order puts Menu at index 0, so it is the scene loaded first; LoadScene by name
        // looks up these names.
        Engine.Start(("Menu", Menu), ("Game", Game));
    }

    /// <summary>
    /// Clicks a button only while its menu or panel is showing, as in Unity, and runs the frame it falls in.
    /// </summary>
    public static bool Click(string name)
    {
        // With no match FirstOrDefault yields the default tuple, whose click is null, and the next
        // check catches that.
        Action click = _buttons.FirstOrDefault(button => button.name == name && button.owner.activeSelf).click;
        if (click == null)
        {
            return false;
        }
        click();
        // A LoadScene called by the button is only carried out at the end of Engine.Frame, so this
        // frame is what makes the click take effect.
        Engine.Frame();
        return true;
    }

    public static void Run(float seconds)
    {
        // Rounds to whole frames: .75 s at 1/60 s a frame is 45 frames and .1 s is 6; the loop
        // stops early once Quit clears Engine.Running.
        for (int frame = 0; frame < Math.Round(seconds / Engine.Step) && Engine.Running; frame++)
        {
            Engine.Frame();
        }
    }

    private static void Menu()
    {
        // Load marks the last scene's objects destroyed but leaves their activeSelf as it was, so
        // stale entries would otherwise still count as showing and could be picked by Click.
        _buttons.Clear();
        Runner = new GameObject("Runner Image").AddComponent<Image>();
        MainMenu menu = new GameObject("Main Menu").AddComponent<MainMenu>();
        // Fields are filled before Awake, since Engine.Load sends Awake only after this builder
        // returns.
        Serialize(menu, ("_runnerImage", Runner));
        _buttons.Add(("Start", menu.gameObject, menu.GameStart));
        _buttons.Add(("Quit", menu.gameObject, menu.Quit));
    }

    // The lanes lie at x -3, 0 and 3 with the ground's top at y 0; things spawn 100 units ahead.
    private static void Game()
    {
        _buttons.Clear();
        new GameObject("Game Manager").AddComponent<GameManager>();
        GameObject audio = new GameObject("Audio Manager");
        audio.AddComponent<AudioManager>()._effectMusic = audio.AddComponent<AudioSource>();
        // Both panels start inactive (see Panel), so their buttons stay hidden until something
        // activates them.
        HitPanel = Panel("Hit Panel");
        PausePanel = Panel("Pause Panel");
        UIManager ui = new GameObject("UI Manager").AddComponent<UIManager>();
        Serialize(ui, ("_scoreText", ScoreText = Label("Score : 0")), ("_highScoreText", HighScoreText = Label("High Score : 0")),
            ("_coinText", CoinText = Label("Coins : 0")), ("_playerGotHitPanel", HitPanel), ("_gameGotPausedPanel", PausePanel));
        foreach (GameObject panel in new[] { HitPanel, PausePanel })
        {
            _buttons.Add(("Restart", panel, ui.Restart));
            _buttons.Add(("Menu", panel, ui.Menu));
            _buttons.Add(("Quit", panel, ui.Quit));
        }
        // Resume belongs to the pause panel alone.
        _buttons.Add(("Resume", PausePanel, ui.Resume));

        // Centred at y -0.5 and 1 high, so its top is at y 0; being solid, it is what Physics.Step
        // lands the player on.
        Box("Ground", new Vector3(0, -.5f, 0), new Vector3(12, 1, 300), false);
        // 2 high and centred at y 1, so it rests on the ground: landing sets y to 0 + 2 / 2 = 1.
        PlayerObject = Box("Player", new Vector3(0, 1, 0), new Vector3(1, 2, 1), false);
        PlayerObject.tag = "Player";
        PlayerObject.AddComponent<Rigidbody>();
        PlayerObject.AddComponent<Animator>();
        Serialize(PlayerObject.AddComponent<Player>(), ("_playerSpeed", 10f), ("_jumpForce", 5f),
            ("_playerMoveLocations", _lanes.Select(x => Point("Lane", new Vector3(x, 1, 0))).ToArray()),
            ("_playerSoundEffects", new[] { new AudioClip { name = "jump" }, new AudioClip { name = "coin" } }),
            ("_playerAnim", new GameObject("Player Model").AddComponent<Animator>()));

        CoinSpawnManager coins = new GameObject("Coin Spawn Manager").AddComponent<CoinSpawnManager>();
        Serialize(coins, ("_coinPrefab", CoinPrefab = Prefab<Coin>("Coin", new Vector3(1.5f, 1.5f, 1.5f))));
        // Roles from SpawnManager: 0 and 1 for the raised spawn point, 2 to 6 for the lanes; 0 and 2
        // keep their own x, so they span the track; 5 and 6 spawn one unit up.
        ObstaclePrefabs = new[]
        {
            Prefab<Obstacle>("Overhead Bar", new Vector3(9, 1, 1)),
            Prefab<Obstacle>("High Block", new Vector3(2, 1, 1)),
            Prefab<Obstacle>("Barrier", new Vector3(9, 1, 1)),
            Prefab<Obstacle>("Wall", new Vector3(2, 2, 1)),
            Prefab<Obstacle>("Hurdle", new Vector3(2, .4f, 1)),
            Prefab<Obstacle>("Beam", new Vector3(2, 1, 1)),
            Prefab<PowerUp>("Power-Up", new Vector3(1, 1, 1))
        };
        // The three lane spawn points at z 100 plus a fourth, raised one at (3, 3, 100).
        Serialize(new GameObject("Spawn Manager").AddComponent<SpawnManager>(), ("_obstaclePrefab", ObstaclePrefabs),
            ("_spawnLocations", _lanes.Select(x => new Vector3(x, 1, 100)).Append(new Vector3(3, 3, 100)).Select(p => Point("Spawn Point", p)).ToArray()),
            ("_coinSpawnManager", coins));

        BuildingPrefabs = new[] { 6, 9, 12, 15 }.Select(height => Prefab<Obstacle>("Building", new Vector3(6, height, 6))).ToArray();
        Serialize(new GameObject("Building Spawn Manager").AddComponent<BuildingSpawnManager>(), ("_buildingPrefab", BuildingPrefabs),
            ("_buildingSpawnLoc", new[] { Point("Building Spawn Point", new Vector3(-12, 5, 100)), Point("Building Spawn Point", new Vector3(12, 5, 100)) }));
    }

    /// <summary>
    /// A bare marker with only a Transform and no collider, so rays, physics and the host's
    /// printout pass it by.
    /// </summary>
    private static GameObject Point(string name, Vector3 position)
    {
        GameObject point = new GameObject(name);
        point.transform.position = position;
        return point;
    }

    private static GameObject Box(string name, Vector3 position, Vector3 size, bool isTrigger)
    {
        GameObject box = Point(name, position);
        Collider collider = box.AddComponent<Collider>();
        collider.size = size;
        collider.isTrigger = isTrigger;
        return box;
    }

    private static GameObject Prefab<T>(string name, Vector3 size) where T : MonoBehaviour, new()
    {
        // Built at the origin as a trigger and then taken out of the scene, so a prefab gets no
        // Awake, Start, Update or collisions; only its Instantiate copies play.
        GameObject prefab = Box(name, Vector3.zero, size, true);
        prefab.AddComponent<T>();
        return Engine.Prefab(prefab);
    }

    private static GameObject Panel(string name)
    {
        GameObject panel = new GameObject(name);
        panel.SetActive(false);
        return panel;
    }

    private static Text Label(string text)
    {
        Text label = new GameObject("Text").AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static void Serialize(object script, params (string field, object value)[] fields)
    {
        foreach ((string field, object value) in fields)
        {
            // Looks the name up on the runtime type at any access level; a name that isn't found
            // makes GetField return null and SetValue on that throws NullReferenceException, and
            // private fields declared in a base class are not found this way.
            script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, value);
        }
    }
}
