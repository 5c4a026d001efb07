// Plays the Menu and Game scenes as the host builds them, one test a job. The engine is one static
// world, so the tests run one at a time.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds a fresh Menu scene in the constructor, since xUnit makes a new instance per
/// test, and removes its prefs file in Dispose.
/// </summary>
public class GameTests : System.IDisposable
{
    /// <summary>
    /// GetTempFileName makes an empty file, so Open reads no lines and the saved high score starts
    /// at 0 in each test.
    /// </summary>
    private readonly string _prefs = Path.GetTempFileName();
    private readonly StringWriter _output = new StringWriter();

    public GameTests()
    {
        PlayerPrefs.Open(_prefs);
        // timeScale is static and survives scene loads, so a test that ended on a hit or pause
        // would otherwise leave time stopped for the next one.
        Time.timeScale = 1;
        // Output is captured so Heard can count the Sound lines that AudioSource.Play writes.
        System.Console.SetOut(_output);
        // Start loads scene 0, which destroys whatever the previous test left.
        Scenes.Start();
    }

    public void Dispose()
    {
        File.Delete(_prefs);
    }

    private static Vector3 PlayerAt => Scenes.PlayerObject.transform.position;
    /// <summary>
    /// "Score : 12" splits at ':' into " 12", which int.Parse accepts with its leading space.
    /// </summary>
    private static int Score => int.Parse(Scenes.ScoreText.text.Split(':')[1]);

    private int Heard(string clip)
    {
        return _output.ToString().Split('\n').Count(line => line.Trim() == "Sound: " + clip);
    }

    private static void StartGame()
    {
        Scenes.Click("Start");
        // Enough time for the switch to Game, which the first test places between .7 s and .8 s
        // after the click.
        Scenes.Run(.75f);
    }

    // Runs until the score shown next changes and returns by how much it went up.
    private static int ScoreStep()
    {
        int before = Score;
        // At most 60 frames (1 s), so a score that never moves gives 0 instead of looping forever.
        for (int frame = 0; frame < 60 && Score == before; frame++)
        {
            Engine.Frame();
        }
        return Score - before;
    }

    [Fact]
    public void MenuStartLoadsTheGameAfterTheRunnerAnimation()
    {
        // Restart belongs to the game's panels, so it isn't showing on the menu.
        Assert.False(Scenes.Click("Restart"));
        Assert.True(Scenes.Click("Start"));
        Scenes.Run(.7f);
        Assert.Equal("Menu", Engine.Scene);
        // At .7 s the runner image is past x 100, but the load hasn't happened yet.
        Assert.True(Scenes.Runner.transform.position.x > 100);
        Scenes.Run(.1f);
        Assert.Equal("Game", Engine.Scene);
    }

    [Fact]
    public void LanesChangeOneAtATimeAndNotPastTheOuterLanes()
    {
        StartGame();
        Engine.Frame(KeyCode.A);
        Scenes.Run(.5f);
        // Already in the outer lane, so this press leaves x at -3.
        Engine.Frame(KeyCode.A);
        Scenes.Run(.5f);
        Assert.Equal(-3, PlayerAt.x);
        // Two presses in back-to-back frames move only one lane, from -3 to 0.
        Engine.Frame(KeyCode.D);
        Engine.Frame(KeyCode.D);
        Scenes.Run(.5f);
        Assert.Equal(0, PlayerAt.x);
        Engine.Frame(KeyCode.D);
        Scenes.Run(.5f);
        Engine.Frame(KeyCode.D);
        Scenes.Run(.5f);
        Assert.Equal(3, PlayerAt.x);
    }

    [Fact]
    public void JumpsOnlyFromTheGroundWithItsSound()
    {
        StartGame();
        Engine.Frame(KeyCode.Space);
        Scenes.Run(.4f);
        // Jump force 5 against gravity 9.81 puts the player about 2.2 high at .4 s: 1 + 5 × .4 −
        // 9.81 × .4² / 2 ≈ 2.2.
        Assert.True(PlayerAt.y > 2);
        // Space in the air is ignored, so the count below stays at 1.
        Engine.Frame(KeyCode.Space);
        Assert.Equal(1, Heard("jump"));
        Scenes.Run(1);
        // Exactly 1, because landing snaps y to the ground's top plus half the player's height.
        Assert.Equal(1, PlayerAt.y);
        Engine.Frame(KeyCode.Space);
        Assert.Equal(2, Heard("jump"));
    }

    [Fact]
    public void DuckDropsOutOfAJumpAndBlocksJumpingForThreeQuartersOfASecond()
    {
        StartGame();
        Engine.Frame(KeyCode.Space);
        Scenes.Run(.4f);
        Engine.Frame(KeyCode.LeftShift);
        Assert.True(PlayerAt.y < 1.05f);
        Assert.Equal("Sneak", Scenes.PlayerObject.GetComponent<Animator>().trigger);
        Assert.Equal("Sneak", Engine.Objects.Single(o => o.name == "Player Model").GetComponent<Animator>().trigger);
        // No jump right after ducking; after another .75 s one is allowed again.
        Engine.Frame(KeyCode.Space);
        Assert.Equal(1, Heard("jump"));
        Scenes.Run(.75f);
        Engine.Frame(KeyCode.Space);
        Assert.Equal(2, Heard("jump"));
    }

    [Fact]
    public void TheTrackSpawnsByTheSpawnersRules()
    {
        StartGame();
        // With the player inactive nothing hits it, so the run goes on for the full 90 s (5400
        // frames).
        Scenes.PlayerObject.SetActive(false);
        HashSet<GameObject> seen = new HashSet<GameObject>(Engine.Objects);
        List<(string name, Vector3 at, Quaternion turn)> spawned = new List<(string, Vector3, Quaternion)>();
        for (int frame = 0; frame < 90 * 60; frame++)
        {
            Engine.Frame();
            // seen.Add is true only the first time, so each object's pose is recorded at the end
            // of the frame it appears in.
            spawned.AddRange(Engine.Objects.Where(seen.Add).Select(o => (o.name, o.transform.position, o.transform.rotation)));
        }
        float[] lanes = { -3, 0, 3 };
        Dictionary<string, (float[] x, float y)> rules = new Dictionary<string, (float[], float)>
        {
            ["Overhead Bar"] = (new[] { 0f }, 3),
            ["High Block"] = (new[] { 3f }, 3),
            ["Barrier"] = (new[] { 0f }, 1),
            ["Wall"] = (lanes, 1),
            ["Hurdle"] = (lanes, 1),
            ["Beam"] = (lanes, 2),
            ["Power-Up"] = (lanes, 2),
            ["Coin"] = (lanes, 2.5f),
            ["Building"] = (new[] { -12f, 12 }, 5)
        };
        // Every kind in the table has to turn up at least once in 90 s, and nothing else may.
        Assert.Equal(rules.Keys.Order(), spawned.Select(s => s.name).Distinct().Order());
        // A half turn about y, Euler(0, 180, 0), gives y = sin 90° = 1 and w = 0, which is what
        // the check on turn.y looks for.
        Assert.All(spawned, s =>
        {
            Assert.Contains(s.at.x, rules[s.name].x);
            Assert.Equal(rules[s.name].y, s.at.y);
            Assert.Equal(100, s.at.z);
            // Only the far side's buildings are turned, to face the track.
            Assert.Equal(s.at.x == 12, System.Math.Abs(s.turn.y) > .99f);
        });
    }

    [Fact]
    public void ANewCoinLineReplacesOneStillBeingLaidAtTheSamePace()
    {
        StartGame();
        // With the obstacle spawner off, only the coins laid by the calls below appear.
        Engine.Objects.Single(o => o.name == "Spawn Manager").SetActive(false);
        CoinSpawnManager coins = Engine.Objects.Single(o => o.name == "Coin Spawn Manager").GetComponent<CoinSpawnManager>();
        coins.FiveCoinSpawning(new Vector3(-3, 1, 100), 5);
        Scenes.Run(.5f);
        coins.FiveCoinSpawning(new Vector3(3, 1, 100), 5);
        Scenes.Run(1);
        // One second after the second call, three of its coins stand in lane 3.
        Assert.Equal(3, Engine.Objects.Count(o => o.name == "Coin" && o.transform.position.x == 3));
    }

    [Fact]
    public void AHitShowsTheHitPanelAndStopsTimeAndTheScore()
    {
        StartGame();
        Scenes.Run(1);
        // The Wall prefab (index 3) dropped onto the player overlaps it at once, so the trigger
        // fires in the frame that follows.
        Object.Instantiate(Scenes.ObstaclePrefabs[3], PlayerAt, Quaternion.identity);
        Engine.Frame();
        Assert.True(Scenes.HitPanel.activeSelf);
        Assert.Equal(0, Time.timeScale);
        // Pausing and resuming doesn't start time again behind the hit panel.
        Engine.Frame(KeyCode.P);
        Engine.Frame(KeyCode.P);
        // With timeScale 0, deltaTime is 0, so two seconds of frames leave the score where it was.
        int score = Score;
        Scenes.Run(2);
        Assert.Equal(score, Score);
    }

    [Fact]
    public void ACoinCountsAndSounds()
    {
        StartGame();
        GameObject coin = Object.Instantiate(Scenes.CoinPrefab, PlayerAt, Quaternion.identity);
        Scenes.Run(.1f);
        Assert.Equal("Coins : 1", Scenes.CoinText.text);
        Assert.Equal(1, Heard("coin"));
        Assert.DoesNotContain(coin, Engine.Objects);
    }

    [Fact]
    public void APowerUpDoublesTheScoreRateForTenSeconds()
    {
        StartGame();
        // The Power-Up prefab (index 6), placed on the player to be picked up.
        Object.Instantiate(Scenes.ObstaclePrefabs[6], PlayerAt, Quaternion.identity);
        Engine.Frame();
        // Out of the way of what comes down the track.
        Scenes.PlayerObject.SetActive(false);
        Scenes.Run(.5f);
        // Steps of 2 while the power-up lasts, and of 1 once its ten seconds are over.
        Assert.Equal(2, ScoreStep());
        Scenes.Run(9);
        Assert.Equal(2, ScoreStep());
        Scenes.Run(1);
        Assert.Equal(1, ScoreStep());
    }

    [Fact]
    public void TheHighScoreIsSavedWhenPassedAndReadInTheNextGame()
    {
        StartGame();
        Scenes.Run(2);
        int best = Score;
        Assert.True(best > 0);
        Assert.Equal("High Score : " + best, Scenes.HighScoreText.text);
        // Read back from the file, as the next run of the program does.
        PlayerPrefs.Open(_prefs);
        Engine.Frame(KeyCode.P);
        // Restart shows only on a panel, hence the P press first.
        Scenes.Click("Restart");
        Scenes.Run(.5f);
        Assert.True(Score < best);
        Assert.Equal("High Score : " + best, Scenes.HighScoreText.text);
    }

    [Fact]
    public void PPausesAndResumes()
    {
        StartGame();
        Engine.Frame(KeyCode.P);
        Assert.True(Scenes.PausePanel.activeSelf);
        int score = Score;
        Scenes.Run(1);
        Assert.Equal(score, Score);
        Engine.Frame(KeyCode.P);
        Assert.False(Scenes.PausePanel.activeSelf);
        Scenes.Run(1);
        Assert.True(Score > score);
        Engine.Frame(KeyCode.P);
        Assert.True(Scenes.Click("Resume"));
        Assert.False(Scenes.PausePanel.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void RestartMenuAndQuitButtonsWorkFromTheirPanels()
    {
        StartGame();
        Scenes.Run(1);
        Assert.False(Scenes.Click("Restart"));
        Engine.Frame(KeyCode.P);
        Assert.True(Scenes.Click("Restart"));
        // Restart reloads Game with the score at 0 and time running again.
        Assert.Equal(("Game", "Score : 0", 1f), (Engine.Scene, Scenes.ScoreText.text, Time.timeScale));
        Engine.Frame(KeyCode.P);
        Assert.True(Scenes.Click("Menu"));
        Assert.Equal(("Menu", 1f), (Engine.Scene, Time.timeScale));
        Assert.True(Scenes.Click("Quit"));
        Assert.False(Engine.Running);
    }

    [Fact]
    public void SpeedRisesByATenthAfterAWaitOfTheSpeedInSeconds()
    {
        StartGame();
        Scenes.PlayerObject.SetActive(false);
        // With the player off, no hit stops the clock; the speed holds at 20 until just under 20 s
        // and is 20.1 by 20.1 s.
        Scenes.Run(19.9f);
        Assert.Equal(20, GameManager.Instance.ObstacleSpeed());
        Scenes.Run(.2f);
        // Compared to 4 decimal places, since 20 + .1 as a float isn't exactly 20.1.
        Assert.Equal(20.1f, GameManager.Instance.ObstacleSpeed(), 4);
    }

    [Fact]
    public void PickupsAndFarSideBuildingsComeStraightDownTheTrack()
    {
        StartGame();
        GameObject[] things =
        {
            Object.Instantiate(Scenes.CoinPrefab, new Vector3(-3, 2.5f, 0), Quaternion.identity),
            Object.Instantiate(Scenes.ObstaclePrefabs[6], new Vector3(3, 2, 0), Quaternion.identity),
            Object.Instantiate(Scenes.BuildingPrefabs[0], new Vector3(12, 5, 0), Quaternion.Euler(0, 180, 0))
        };
        Scenes.Run(1);
        // x is unchanged for all three, the half-turned building included, so it too moves only
        // along world z.
        Assert.Equal(new[] { -3f, 3, 12 }, things.Select(thing => thing.transform.position.x));
        Assert.All(things, thing => Assert.True(thing.transform.position.z < -15));
        Scenes.Run(1.5f);
        // 1.5 s later all three have been destroyed and swept out.
        Assert.Empty(things.Intersect(Engine.Objects));
    }
}
